/*
 * Runs FamilyUtility.OpenAndModifyFamilies over small family files written as XML, then opens the
 * saved files to check the result. Each test writes Door families into its own temporary folder.
 * It builds a job, a Families whose types and parameters carry action flags, and a library that
 * lists the same files by name and path. Apply saves the library XML and then runs the modify call
 * with a form handler that returns false. The cases cover renamed types and families, changed
 * values, added parameters, type catalogs and an upper-case extension, plus a catalog export that
 * is expected to refuse a category.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Ops002;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.FamilyUtilityTests
{
    /// <summary>
    /// Applying a saved modify job to the family files (FamilyUtility.OpenAndModifyFamilies) on
    /// stand-in family files: what the job records is found in the files afterwards.
    /// </summary>
    [Collection("ApplicationData")]
    public class ApplyJobTests
    {
        /// <summary>
        /// Builds a job parameter. Double storage maps to the length spec and any other storage to
        /// text, and the group is always Data. With no state given, the parameter gets a fresh
        /// default state, as the untouched family's parameter does below.
        /// </summary>
        private static ParameterData Parameter(string name, string value, StorageType storageType, ParamInfoForModifyState state = null) =>
            new ParameterData(name, value, false, false)
            {
                BuiltInStorageType = storageType,
                BuiltInParameterType = storageType == StorageType.Double ? SpecTypeId.Length : SpecTypeId.String.Text,
                BuiltInParamGroup = GroupTypeId.Data,
                ParameterGroup = "Data",
                Name = SBGlobalConstants.Family_Button_Editable,
                parameterState = state ?? new ParamInfoForModifyState()
            };

        /// <summary>
        /// Writes a Door family with one type 900 whose Width is 0.9 and Note is Oak. With
        /// typeCatalog, a .txt beside it holds a header and rows for types 900 and 1000, so the
        /// catalog has a type the family file lacks.
        /// </summary>
        private static string Door(string folder, string name, bool typeCatalog)
        {
            string path = Path.Combine(folder, name + ".rfa");
            File.WriteAllText(path, @"<RevitDocument Kind=""Family""><Category Id=""-2000023"" Name=""Doors"" />
  <Parameter Name=""Width"" StorageType=""Double"" />
  <Parameter Name=""Note"" StorageType=""String"" />
  <Type Name=""900""><Value Parameter=""Width"">0.9</Value><Value Parameter=""Note"">Oak</Value></Type>
</RevitDocument>");
            if (typeCatalog)
                File.WriteAllText(Path.ChangeExtension(path, ".txt"), ",Width##LENGTH##FEET,Note##OTHER##\r\n900,0.9,Oak\r\n1000,1.0,Ash\r\n");
            return path;
        }

        private static void Apply(Families job, Families library, string libraryPath)
        {
            // The library XML is written to disk before the modify call, which receives its path
            // twice.
            ApplicationData.SerializeXmlWithPath(library, libraryPath);
            Dialogs.Run(() => { FamilyUtility.OpenAndModifyFamilies(job, library, new UIApplication(new Application()), libraryPath, libraryPath); return 0; }, form => false);
        }

        [Fact]
        public void AppliedJob_ChangesAValue_RenamesAType_AddsAParameter_AndLeavesUntouchedFamiliesAsTheyWere()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fu_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string changedPath = Door(folder, "DoorA", false);
            string untouchedPath = Door(folder, "DoorB", false);
            // The untouched file's text is kept for an exact comparison afterwards.
            string untouched = File.ReadAllText(untouchedPath);

            // The type is renamed from 900 to 900 Wide through OldTypeName, Note gets a changed
            // value, and Finish is queued as a new parameter with FormulaAdd.
            oType type = new oType
            {
                Name = "900 Wide",
                TypeStatus = new FamilyAndTypeInfo { action = ActionStatus.RenameType, OldTypeName = new List<string> { "900" } },
                Parameters = new List<ParameterData>
                {
                    Parameter("Note", "Walnut", StorageType.String, new ParamInfoForModifyState { changedValue = true }),
                    Parameter("Finish", "", StorageType.String, new ParamInfoForModifyState { parameterStatus = ActionStatus.FormulaAdd })
                }
            };
            // DoorB's type repeats its current Note value with a default state, and its file is
            // expected to stay exactly as written.
            Families job = new Families
            {
                XmlInformation = new XmlInformation(),
                Family = new List<oFamily>
                {
                    new oFamily { FamilyName = "DoorA", Path = changedPath, Types = new List<oType> { type } },
                    new oFamily { FamilyName = "DoorB", Path = untouchedPath, Types = new List<oType> { new oType { Name = "900", Parameters = new List<ParameterData> { Parameter("Note", "Oak", StorageType.String) } } } }
                }
            };
            // The library lists the same two files by name and path only; the job's types are not
            // copied into it.
            Families library = new Families { XmlInformation = new XmlInformation(), Family = job.Family.Select(f => new oFamily { FamilyName = f.FamilyName, Path = f.Path, DateCreated = "2024-01-02" }).ToList() };
            string libraryPath = Path.Combine(folder, "Doors.xml");

            Apply(job, library, libraryPath);

            Document saved = new Application().OpenDocumentFile(changedPath);
            FamilyManager familyManager = saved.FamilyManager;
            // The rename is expected to replace the type rather than add one, so a single type is
            // checked.
            Autodesk.Revit.DB.FamilyType renamed = Assert.Single(familyManager.Types);
            Assert.Equal("900 Wide", renamed.Name);
            Assert.Equal("Walnut", renamed.AsString(familyManager.get_Parameter("Note")));
            Assert.NotNull(familyManager.get_Parameter("Finish"));
            Assert.Equal(untouched, File.ReadAllText(untouchedPath));
            // The library keeps the changed family (with its date of creation) and the untouched one.
            Families written = FamiliesUtils.OpenFamiliesLibraryFromPath(libraryPath, false);
            Assert.Equal(new[] { "DoorA", "DoorB" }, written.Family.Select(f => f.FamilyName).OrderBy(n => n));
            Assert.Equal("900 Wide", written.Family.Single(f => f.FamilyName == "DoorA").Types.Single().Name);
        }

        [Fact]
        public void AppliedJob_OnAFamilyWithATypeCatalog_WritesTheCatalogWithTheChangedValue()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fu_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // DoorC's catalog has types 900 and 1000, while the family file itself only has 900.
            // The job changes Note on 1000, which exists only in the catalog.
            string path = Door(folder, "DoorC", true);
            oFamily family = new oFamily
            {
                FamilyName = "DoorC",
                Path = path,
                Types = new List<oType>
                {
                    new oType { Name = "1000", Parameters = new List<ParameterData> { Parameter("Note", "Teak", StorageType.String, new ParamInfoForModifyState { changedValue = true }) } }
                }
            };
            Families job = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { family } };
            Families library = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { new oFamily { FamilyName = "DoorC", Path = path } } };

            Apply(job, library, Path.Combine(folder, "Doors.xml"));

            string[] catalog = File.ReadAllLines(Path.ChangeExtension(path, ".txt"));
            // Width 1.0 may be written as 1 or 1.0, so lines are normalised before looking for the
            // 1000 row with Teak. The 900 row is expected to keep Oak.
            Assert.Contains("1000,1,Teak", catalog.Select(l => l.Replace("1.0", "1")));
            Assert.Contains(catalog, l => l.StartsWith("900,") && l.EndsWith(",Oak"));
        }

        [Fact]
        public void AppliedJob_RenamingAFamily_StillAppliesItsQueuedValueChange()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fu_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string oldPath = Door(folder, "DoorA", false);
            // The family is renamed from DoorA to DoorR through OldFamilyName, with a Note change
            // queued on the same job entry. The old file is expected to be gone and DoorR.rfa to
            // hold the new value.
            oFamily family = new oFamily
            {
                FamilyName = "DoorR",
                Path = oldPath,
                FamilyStatus = new FamilyAndTypeInfo { action = ActionStatus.Rename, OldFamilyName = new List<string> { "DoorA" } },
                Types = new List<oType> { new oType { Name = "900", Parameters = new List<ParameterData> { Parameter("Note", "Walnut", StorageType.String, new ParamInfoForModifyState { changedValue = true }) } } }
            };
            Families job = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { family } };
            // The library still lists the family under its old name and old path.
            Families library = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { new oFamily { FamilyName = "DoorA", Path = oldPath } } };

            Apply(job, library, Path.Combine(folder, "Doors.xml"));

            Assert.False(File.Exists(oldPath));
            Document saved = new Application().OpenDocumentFile(Path.Combine(folder, "DoorR.rfa"));
            Assert.Equal("Walnut", Assert.Single(saved.FamilyManager.Types).AsString(saved.FamilyManager.get_Parameter("Note")));
        }

        [Fact]
        public void AppliedJob_OnAFamilyFileWithAnUpperCaseExtension_ChangesTheFileAndKeepsIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fu_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // ChangeExtension only builds the .RFA name; the Move below renames the file on disk.
            string path = Path.ChangeExtension(Door(folder, "DoorU", false), ".RFA");
            File.Move(Path.Combine(folder, "DoorU.rfa"), path);
            oFamily family = new oFamily
            {
                FamilyName = "DoorU",
                Path = path,
                Types = new List<oType> { new oType { Name = "900", Parameters = new List<ParameterData> { Parameter("Note", "Walnut", StorageType.String, new ParamInfoForModifyState { changedValue = true }) } } }
            };
            Families job = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { family } };
            Families library = new Families { XmlInformation = new XmlInformation(), Family = new List<oFamily> { new oFamily { FamilyName = "DoorU", Path = path } } };

            Apply(job, library, Path.Combine(folder, "Doors.xml"));

            Document saved = new Application().OpenDocumentFile(path);
            Assert.Equal("Walnut", Assert.Single(saved.FamilyManager.Types).AsString(saved.FamilyManager.get_Parameter("Note")));
        }

        [Fact]
        public void ExportToTypeCatalog_RefusesAFamilyOfACategoryThatTakesNoCatalog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fu_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Tag.rfa");
            // A single-type family in the Tags category. The catalog export is expected to fail
            // for it and write no .txt beside it.
            File.WriteAllText(path, @"<RevitDocument Kind=""Family""><Category Id=""-2005008"" Name=""Tags"" />
  <Parameter Name=""Width"" StorageType=""Double"" /><Type Name=""Small""><Value Parameter=""Width"">2.5</Value></Type>
</RevitDocument>");
            UIApplication uiApp = new UIApplication(new Application());
            // Start takes only the application, so the family is opened and made active before the
            // command runs.
            uiApp.OpenAndActivateDocument(path);

            Assert.Equal(Result.Failed, new CommandExportFamilyToTypeCatalog().Start(uiApp));
            Assert.False(File.Exists(Path.ChangeExtension(path, ".txt")));
        }
    }
}
