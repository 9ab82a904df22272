/*
 * Round-trips a library through XmlSerializer and checks what survives: family fields, type
 * parameters with their Revit storage type, spec and unit ids, family parameters and tags. After
 * the read, types are linked back to their family and looked up through a parameter. A second test
 * checks the order of the elements written for each family and under the root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Models.ExtensionMethods;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class LibraryXmlTests
    {
        private static Families Library()
        {
            // A shared length parameter stored as a double. ParameterApiValue holds the number
            // 2.953, apart from the display value "900".
            var width = new ParameterData("Width", StorageType.Double, new ForgeTypeId("autodesk.spec.aec:length-2.0.0"), SpecTypeId.Length, UnitTypeId.Millimeters,
                BuiltInParameter.INVALID, "900", false, true, "7A7C1E0B-0000-4000-8000-000000000001", false)
            { ParameterApiValue = 2.953 };
            var family = new oFamily
            {
                RootFolder = @"C:\Lib",
                FamilyName = "Door A",
                Category = "Doors",
                CategoryID = -2000023,
                DateModified = "2024-03-05 14:07",
                Path = @"C:\Lib\Doors\Door A.rfa",
                PNGPath = @"C:\Lib\Doors\Door A.png",
                SystemFamily = false,
                Types = new List<oType> { new oType { Name = "900", Parameters = new List<ParameterData> { width } } },
                FamilyParameters = new List<ParameterData> { new ParameterData("Manufacturer", "ACME", false, false) }
            };
            return new Families
            {
                XmlInformation = new XmlInformation { Version = "3.0", CompanyName = "ACME", ShortDescription = "Doors" },
                Family = new List<oFamily> { family },
                Tags = new List<oTag> { new oTag { Name = "Fire", FamilyNames = new List<oTagFamily> { new oTagFamily { FamilyName = "Door A" } } } }
            };
        }

        private static string Write(Families library)
        {
            // A StringWriter keeps the serialized library as text, which both tests parse again.
            var writer = new StringWriter();
            new XmlSerializer(typeof(Families)).Serialize(writer, library);
            return writer.ToString();
        }

        [Fact]
        public void Library_WrittenToXmlAndReadBack_KeepsFamiliesTypesParametersAndTags()
        {
            var read = (Families)new XmlSerializer(typeof(Families)).Deserialize(new StringReader(Write(Library())));

            Assert.Equal("3.0", read.XmlInformation.Version);
            Assert.False(read.XmlInformation.IsEmpty());
            var family = Assert.Single(read.Family);
            Assert.Equal("Door A", family.FamilyName);
            Assert.Equal(-2000023, family.CategoryID);
            Assert.Equal("ACME", Assert.Single(family.FamilyParameters).ParameterValue);
            var width = Assert.Single(Assert.Single(family.Types).Parameters);
            Assert.Equal(StorageType.Double, width.BuiltInStorageType);
            Assert.Equal(SpecTypeId.Length, width.BuiltInParameterType);
            Assert.Equal(UnitTypeId.Millimeters, width.UnitTypeByDisplayUnitType);
            Assert.Equal(2.953, width.ParameterApiValue);
            Assert.True(width.isShared);
            Assert.Equal("Door A", Assert.Single(Assert.Single(read.Tags).FamilyNames).FamilyName);

            // After reading, the types are tied back to their family, and a type's value is found
            // by the same parameter as the library lists it; a number as the host's value.
            family.AssignFamilyForTypes();
            family.AssignFamilyPathForTypes();
            var type = family.Types[0];
            Assert.Same(family, type.Family);
            Assert.Equal(family.Path, type.FamilyPath);
            // The GUID is given in lower case while the library's is upper case, so the lookup
            // must not depend on GUID case.
            var sameParameter = new ParameterData { ParameterName = "Width", Guid = "7a7c1e0b-0000-4000-8000-000000000001" };
            // The indexer yields the stored API number 2.953, not the display text "900".
            Assert.Equal(2.953, sameParameter[type]);
            // A parameter the type does not have gives null.
            Assert.Null(new ParameterData { ParameterName = "Height" }[type]);
        }

        [Fact]
        public void EveryFamilyWritesTheElementsTheForwardOnlyReadersRead_InTheirOrder()
        {
            var library = Library();
            // A family with only a name must still write every element the readers expect.
            library.Family.Add(new oFamily { FamilyName = "Bare" });
            var root = XDocument.Parse(Write(library)).Root;

            var readOrder = new[] { "RootFolder", "FamilyName", "DateModified", "Path", "PNGPath", "DWFXPath", "SystemFamily" };
            foreach (var familyElement in root.Elements("Family"))
            {
                // Filtering to the known names allows other elements between them, but all seven
                // must be present in this order, even for Bare.
                Assert.Equal(readOrder, familyElement.Elements().Select(e => e.Name.LocalName).Where(readOrder.Contains));
            }
            // The root holds the description first, then each family, then the tags under
            // FamilyTags.
            Assert.Equal(new[] { "XmlInformation", "Family", "Family", "FamilyTags" }, root.Elements().Select(e => e.Name.LocalName));
            // Eight description elements, not counting ID and StorageName.
            Assert.Equal(8, root.Element("XmlInformation").Elements().Count(e => e.Name.LocalName != "ID" && e.Name.LocalName != "StorageName"));
        }
    }
}
