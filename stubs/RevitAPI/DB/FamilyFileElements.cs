// Stand-in for the host's file formats: the parts of a family or project file beside its family
// model (see FamilyFile.cs) — the document's units and its other elements:
//
//   <Units><Format Spec="autodesk.spec.aec:length-2.0.0" Unit="autodesk.unit.unit:millimeters-1.0.1" /></Units>
//   <Element Class="View3D" Key="v1" Name="{3D}" Printable="true" />
//
// Class names a class of Autodesk.Revit.DB; Key is the element's name within the file, by which
// other elements refer to it (written back as the element's id).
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

            foreach (var entry in root.Elements("Element"))
            {
                var type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + (string)entry.Attribute("Class"));
                if (type == null || !typeof(Element).IsAssignableFrom(type))
                    throw new InvalidOperationException($"Unknown element class '{(string)entry.Attribute("Class")}'.");
                var element = (Element)Activator.CreateInstance(type, true);
                element.Name = (string)entry.Attribute("Name") ?? "";
                if (element is View view)
                    view.CanBePrinted = (bool?)entry.Attribute("Printable") ?? true;
                document.AddElement(element);
            }
        }

        public static IEnumerable<XElement> Write(Document document)
        {
            if (document.Units.Formats.Count > 0)
            {
                yield return new XElement("Units", document.Units.Formats.Select(f =>
                    new XElement("Format", new XAttribute("Spec", f.Key), new XAttribute("Unit", f.Value))));
            }

            // Plain element types are the project's own <ElementType> entries (FamilyFile.cs).
            foreach (var element in document.Elements.Where(e => e.GetType() != typeof(ElementType)).OrderBy(e => e.Id.Value))
            {
                yield return new XElement("Element",
                    new XAttribute("Class", element.GetType().Name),
                    new XAttribute("Key", element.Id.Value),
                    new XAttribute("Name", element.Name ?? ""),
                    element is View view ? new XAttribute("Printable", view.CanBePrinted) : null);
            }
        }
    }
}
