// Stand-in for the host's file formats (.rfa family files, .rvt/.rte project files and templates).
// The stand-in keeps a document in a plain XML file that runs and tests can write by hand:
//
//   <RevitDocument Kind="Family" Name="Door A">          Kind: Family or Project (default: by extension, .rfa is a family)
//     <Category Id="-2000023" Name="Doors" />            family category (BuiltInCategory value)
//     <Parameter Name="Width" StorageType="Double"       StorageType: String, Double, Integer, ElementId
//                Instance="false" Shared="false"         optional: Guid, Formula, BuiltIn (BuiltInParameter name)
//                Guid="" Formula="" />
//     <Type Name="900 x 2100">                           a family type and its values
//       <Value Parameter="Width">0.9</Value>             numbers in invariant form; ElementId as its number
//     </Type>
//     <ElementType Name="Generic 200" FamilyName="Basic Wall"   project only: element types
//                  CategoryId="-2000011" Category="Walls" />    (system families)
//   </RevitDocument>
//
// Name defaults to the file name; a family without a Type element gets one type named after it.
using System.Globalization;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    internal static class FamilyFile
    {
        public static Document Read(string path)
        {
            var root = XDocument.Load(path).Root;
            if (root == null || root.Name.LocalName != "RevitDocument")
                throw new InvalidOperationException($"'{path}' is not a document file.");

            var document = new Document
            {
                PathName = path,
                Title = System.IO.Path.GetFileNameWithoutExtension(path),
                IsFamilyDocument = root.Attribute("Kind") != null
                    ? (string)root.Attribute("Kind") == "Family"
                    : string.Equals(System.IO.Path.GetExtension(path), ".rfa", StringComparison.OrdinalIgnoreCase),
            };

            if (document.IsFamilyDocument)
            {
                ReadFamily(document, root);
                FamilyFileElements.Read(document, root);
            }
            else
            {
                foreach (var element in root.Elements("ElementType"))
                {
                    document.AddElement(new ElementType
                    {
                        Name = (string)element.Attribute("Name") ?? "",
                        FamilyName = (string)element.Attribute("FamilyName") ?? "",
                        Category = ReadCategory(element),
                    });
                }
                ProjectFamilies.Read(document, root);
                FamilyFileElements.Read(document, root);
            }
            return document;
        }

        public static void ReadFamily(Document document, XElement root)
        {
            var family = new Family { Name = (string)root.Attribute("Name") ?? document.Title };
            var categoryElement = root.Element("Category");
            family.FamilyCategory = categoryElement == null ? null : ReadCategory(categoryElement, "Id", "Name");
            family.Category = family.FamilyCategory;
            document.OwnerFamily = family;

            var manager = document.FamilyManager;
            foreach (var element in root.Elements("Parameter"))
            {
                var storageType = (StorageType)Enum.Parse(typeof(StorageType), (string)element.Attribute("StorageType") ?? "String");
                var parameter = new FamilyParameter((string)element.Attribute("Name"), storageType, (bool?)element.Attribute("Instance") ?? false)
                {
                    IsShared = (bool?)element.Attribute("Shared") ?? false,
                    Formula = (string)element.Attribute("Formula") ?? "",
                };
                if (Guid.TryParse((string)element.Attribute("Guid"), out var guid)) parameter.GUID = guid;
                if (Enum.TryParse((string)element.Attribute("BuiltIn"), out BuiltInParameter builtIn)) parameter.BuiltInParameter = builtIn;
                ((InternalDefinition)parameter.Definition).BuiltInParameter = parameter.BuiltInParameter;
                manager.ParameterList.Add(parameter);
            }

            var types = root.Elements("Type").ToList();
            if (types.Count == 0)
                manager.TypeList.Add(new FamilyType(family.Name));
            foreach (var element in types)
            {
                var type = new FamilyType((string)element.Attribute("Name") ?? "");
                foreach (var value in element.Elements("Value"))
                {
                    var parameter = manager.get_Parameter((string)value.Attribute("Parameter"));
                    if (parameter != null)
                        type.SetValue(parameter, ParseValue(parameter.StorageType, value.Value));
                }
                manager.TypeList.Add(type);
            }
        }

        public static void Write(Document document, string path)
        {
            var directory = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory)) System.IO.Directory.CreateDirectory(directory);
            new XDocument(ToXml(document)).Save(path);
        }

        public static XElement ToXml(Document document)
        {
            if (!document.IsFamilyDocument)
            {
                return new XElement("RevitDocument", new XAttribute("Kind", "Project"),
                    document.Elements.OfType<ElementType>().Select(t => new XElement("ElementType",
                        new XAttribute("Name", t.Name ?? ""),
                        new XAttribute("FamilyName", t.FamilyName ?? ""),
                        new XAttribute("CategoryId", t.Category?.Id.Value ?? -1),
                        new XAttribute("Category", t.Category?.Name ?? ""))),
                    FamilyFileElements.Write(document));
            }

            var manager = document.FamilyManager;
            var family = document.OwnerFamily;
            return new XElement("RevitDocument",
                new XAttribute("Kind", "Family"),
                new XAttribute("Name", family?.Name ?? document.Title),
                family?.FamilyCategory == null ? null : new XElement("Category",
                    new XAttribute("Id", family.FamilyCategory.Id.Value),
                    new XAttribute("Name", family.FamilyCategory.Name ?? "")),
                manager.ParameterList.Select(p => new XElement("Parameter",
                    new XAttribute("Name", p.Definition.Name),
                    new XAttribute("StorageType", p.StorageType),
                    new XAttribute("Instance", p.IsInstance),
                    new XAttribute("Shared", p.IsShared),
                    p.GUID == Guid.Empty ? null : new XAttribute("Guid", p.GUID),
                    string.IsNullOrEmpty(p.Formula) ? null : new XAttribute("Formula", p.Formula),
                    p.BuiltInParameter == BuiltInParameter.INVALID ? null : new XAttribute("BuiltIn", p.BuiltInParameter))),
                manager.TypeList.Select(t => new XElement("Type",
                    new XAttribute("Name", t.Name),
                    manager.ParameterList.Where(t.HasValue).Select(p => new XElement("Value",
                        new XAttribute("Parameter", p.Definition.Name),
                        FormatValue(t.GetValue(p)))))),
                FamilyFileElements.Write(document));
        }

        private static Category ReadCategory(XElement element, string idAttribute = "CategoryId", string nameAttribute = "Category")
        {
            var id = (long?)element.Attribute(idAttribute);
            return id == null ? null : new Category((BuiltInCategory)id.Value, (string)element.Attribute(nameAttribute) ?? "");
        }

        private static object ParseValue(StorageType storageType, string text)
        {
            switch (storageType)
            {
                case StorageType.Double: return double.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.ElementId: return new ElementId(long.Parse(text, CultureInfo.InvariantCulture));
                default: return text;
            }
        }

        private static string FormatValue(object value) =>
            value is ElementId id ? id.ToString()
            : value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture)
            : value?.ToString() ?? "";
    }
}
