// Stand-in for the host's file formats: the parts of a family or project file beside its family
// model (see FamilyFile.cs) — the document's units, its categories' sub-categories and its other
// elements:
//
//   <Units><Format Spec="autodesk.spec.aec:length-2.0.0" Unit="autodesk.unit.unit:millimeters-1.0.1" /></Units>
//   <CategoryStyle Category="-2000151" Name="Generic Models" LinePattern="lp1" Visible="true" />
//   <SubCategory Key="s1" Parent="-2000023" Name="Frame" LinePattern="lp1" Visible="true"
//                LineWeight="3" CutLineWeight="5" Color="255,0,0" Material="m1" />
//   <Element Class="View3D" Key="v1" Name="{3D}" Printable="true" />
//   <Element Class="FillPatternElement" Key="fp1" Name="Diagonal" />
//   <Element Class="Material" Key="m1" Name="Oak" Appearance="a1" Structural="" Thermal="" />
//   <Element Class="FamilySymbol" Key="fs1" Name="Handle" Family="f1" Category="-2000151" CategoryType="Model" />
//   <Element Class="Family" Key="f1" Name="Handle" Category="-2000151" Editable="true">
//     <RevitDocument ...>  optional: the nested family's own content, for EditFamily
//   </Element>
//   <Element Class="FamilyInstance" Key="i1" Symbol="fs1">
//     <Param BuiltIn="FAMILY_ELEM_SUBCATEGORY" Ref="s1" />   a parameter referring to an element (by key)
//   </Element>
//
// Class names a class of Autodesk.Revit.DB; Key is the element's name within the file, by which
// other entries refer to it (written back as the element's id). Type="key" gives an element's type.
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    internal static class FamilyFileElements
    {
        public static void Read(Document document, XElement root)
        {
            var units = root.Element("Units");
            if (units != null)
            {
                foreach (var format in units.Elements("Format"))
                    document.Units.Formats[(string)format.Attribute("Spec") ?? ""] = (string)format.Attribute("Unit") ?? "";
            }

            var keys = new Dictionary<string, ElementId>();
            var categories = document.Settings.Categories;
            if (document.OwnerFamily?.FamilyCategory != null && categories.get_Item(document.OwnerFamily.FamilyCategory.BuiltInCategory) == null)
                categories.List.Add(document.OwnerFamily.FamilyCategory);

            // Elements first, so that categories, sub-categories and elements can refer to any of them.
            var entries = root.Elements("Element").ToList();
            var elements = new List<Element>();
            foreach (var entry in entries)
            {
                var type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + (string)entry.Attribute("Class"));
                if (type == null || !typeof(Element).IsAssignableFrom(type))
                    throw new InvalidOperationException($"Unknown element class '{(string)entry.Attribute("Class")}'.");
                var element = (Element)Activator.CreateInstance(type, true);
                element.Name = (string)entry.Attribute("Name") ?? "";
                document.AddElement(element);
                elements.Add(element);
                if (entry.Attribute("Key") != null)
                    keys[(string)entry.Attribute("Key")] = element.Id;
            }

            foreach (var entry in root.Elements("CategoryStyle").Concat(root.Elements("SubCategory")))
            {
                var parent = CategoryOf(categories, (long?)entry.Attribute(entry.Name == "SubCategory" ? "Parent" : "Category") ?? -1, entry.Name == "SubCategory" ? null : (string)entry.Attribute("Name"));
                var category = parent;
                if (entry.Name == "SubCategory")
                {
                    category = new Category(document.NewId(), (string)entry.Attribute("Name") ?? "", parent);
                    parent.SubCategoryList.Add(category);
                    if (entry.Attribute("Key") != null)
                        keys[(string)entry.Attribute("Key")] = category.Id;
                }
                category.IsVisibleInUI = (bool?)entry.Attribute("Visible") ?? true;
                category.LinePatternId = Reference(keys, entry, "LinePattern");
                if (entry.Attribute("LineWeight") != null) category.LineWeights[GraphicsStyleType.Projection] = (int)entry.Attribute("LineWeight");
                if (entry.Attribute("CutLineWeight") != null) category.LineWeights[GraphicsStyleType.Cut] = (int)entry.Attribute("CutLineWeight");
                var color = ((string)entry.Attribute("Color") ?? "0,0,0").Split(',').Select(byte.Parse).ToArray();
                category.LineColor = new Color(color[0], color[1], color[2]);
                category.Material = document.GetElement(Reference(keys, entry, "Material")) as Material;
            }

            for (int i = 0; i < entries.Count; i++)
            {
                var entry = entries[i];
                var element = elements[i];
                element.TypeId = Reference(keys, entry, "Type");
                if (entry.Attribute("Category") != null)
                {
                    element.Category = new Category((BuiltInCategory)(long)entry.Attribute("Category"), (string)entry.Attribute("CategoryName") ?? "")
                    {
                        CategoryType = (CategoryType)Enum.Parse(typeof(CategoryType), (string)entry.Attribute("CategoryType") ?? "Model"),
                    };
                }
                foreach (var param in entry.Elements("Param"))
                {
                    var builtIn = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), (string)param.Attribute("BuiltIn"));
                    element.BuiltInParameters[builtIn] = param.Attribute("Ref") != null
                        ? new Parameter(builtIn, StorageType.ElementId, Reference(keys, param, "Ref"))
                        : new Parameter(builtIn, StorageType.String, (string)param.Attribute("Value") ?? "");
                }
                switch (element)
                {
                    case View view:
                        view.CanBePrinted = (bool?)entry.Attribute("Printable") ?? true;
                        break;
                    case Material material:
                        material.AppearanceAssetId = Reference(keys, entry, "Appearance");
                        material.StructuralAssetId = Reference(keys, entry, "Structural");
                        material.ThermalAssetId = Reference(keys, entry, "Thermal");
                        break;
                    case Family family:
                        family.FamilyCategory = family.Category;
                        family.IsEditable = (bool?)entry.Attribute("Editable") ?? true;
                        family.Content = entry.Element("RevitDocument");
                        break;
                    case FamilySymbol symbol:
                        symbol.Family = document.GetElement(Reference(keys, entry, "Family")) as Family;
                        break;
                    case FamilyInstance instance:
                        instance.Symbol = document.GetElement(Reference(keys, entry, "Symbol")) as FamilySymbol;
                        instance.Category = instance.Category ?? instance.Symbol?.Category;
                        break;
                }
            }
        }

        public static IEnumerable<XElement> Write(Document document)
        {
            if (document.Units.Formats.Count > 0)
            {
                yield return new XElement("Units", document.Units.Formats.Select(f =>
                    new XElement("Format", new XAttribute("Spec", f.Key), new XAttribute("Unit", f.Value))));
            }

            foreach (var category in document.Settings.Categories)
            {
                yield return new XElement("CategoryStyle",
                    new XAttribute("Category", category.Id.Value),
                    new XAttribute("Name", category.Name ?? ""),
                    Attribute("LinePattern", category.LinePatternId),
                    new XAttribute("Visible", category.IsVisibleInUI));
                foreach (var subCategory in category.SubCategories)
                {
                    yield return new XElement("SubCategory",
                        new XAttribute("Key", subCategory.Id.Value),
                        new XAttribute("Parent", category.Id.Value),
                        new XAttribute("Name", subCategory.Name ?? ""),
                        Attribute("LinePattern", subCategory.LinePatternId),
                        new XAttribute("Visible", subCategory.IsVisibleInUI),
                        subCategory.GetLineWeight(GraphicsStyleType.Projection) is int weight ? new XAttribute("LineWeight", weight) : null,
                        subCategory.GetLineWeight(GraphicsStyleType.Cut) is int cutWeight ? new XAttribute("CutLineWeight", cutWeight) : null,
                        new XAttribute("Color", $"{subCategory.LineColor.Red},{subCategory.LineColor.Green},{subCategory.LineColor.Blue}"),
                        Attribute("Material", subCategory.Material?.Id));
                }
            }

            // Plain element types are the project's own <ElementType> entries (FamilyFile.cs).
            foreach (var element in document.Elements.Where(e => e.GetType() != typeof(ElementType)).OrderBy(e => e.Id.Value))
            {
                yield return new XElement("Element",
                    new XAttribute("Class", element.GetType().Name),
                    new XAttribute("Key", element.Id.Value),
                    new XAttribute("Name", element.Name ?? ""),
                    Attribute("Type", element.TypeId),
                    element.Category == null ? null : new XAttribute("Category", element.Category.Id.Value),
                    element.Category == null ? null : new XAttribute("CategoryName", element.Category.Name ?? ""),
                    element.Category == null ? null : new XAttribute("CategoryType", element.Category.CategoryType),
                    element is View view ? new XAttribute("Printable", view.CanBePrinted) : null,
                    element is Material material ? new[] { Attribute("Appearance", material.AppearanceAssetId), Attribute("Structural", material.StructuralAssetId), Attribute("Thermal", material.ThermalAssetId) } : null,
                    element is Family family ? new object[] { new XAttribute("Editable", family.IsEditable), family.Content } : null,
                    element is FamilySymbol symbol ? Attribute("Family", symbol.Family?.Id) : null,
                    element is FamilyInstance instance ? Attribute("Symbol", instance.Symbol?.Id) : null,
                    element.BuiltInParameters.Values.Select(p => new XElement("Param",
                        new XAttribute("BuiltIn", ((InternalDefinition)p.Definition).BuiltInParameter),
                        p.StorageType == StorageType.ElementId ? new XAttribute("Ref", p.AsElementId().Value) : new XAttribute("Value", p.AsString() ?? ""))));
            }
        }

        private static Category CategoryOf(Categories categories, long builtInCategory, string name)
        {
            var category = categories.get_Item((BuiltInCategory)builtInCategory);
            if (category == null)
            {
                category = new Category((BuiltInCategory)builtInCategory, name ?? ((BuiltInCategory)builtInCategory).ToString());
                categories.List.Add(category);
            }
            return category;
        }

        private static ElementId Reference(Dictionary<string, ElementId> keys, XElement entry, string attribute)
        {
            var key = (string)entry.Attribute(attribute);
            return key != null && keys.TryGetValue(key, out var id) ? id : ElementId.InvalidElementId;
        }

        private static XAttribute Attribute(string name, ElementId id) =>
            id == null || id == ElementId.InvalidElementId ? null : new XAttribute(name, id.Value);
    }
}
