/*
 * Tests FamilyCleaner.CleanFamily on a family document written as XML text, Chair, which
 * OpenDocumentFile loads. Each test writes the family into a new random temp folder and runs the
 * clean inside Dialogs.Run. Dialogs.Run closes every window the clean shows and records its title.
 * The test then reopens the saved file and checks which elements, sub-categories and files remain.
 */
using System.IO;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Ops002
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other.
    /// </summary>
    [Collection("Ops002 windows")]
    public class PurgeTests
    {
        /// <summary>
        /// The family holds pairs of used and unused items. Dash is used by the category style,
        /// while Dot is unused. Diagonal is used by the filled region type Hatch, while Cross is
        /// unused. Oak is used by the Seat extrusion, while Steel is unused. Hatch is used by
        /// Region, while Solid is unused. The sub-category Seat is used, while Unused is not. The
        /// Handle symbol is placed by instance i1, while Bolt is never placed. Inside Handle, Brass
        /// is used by Grip, while Chrome and Screw are unused. Keys inside the nested document are
        /// its own, so m1, f1 and e1 repeat.
        /// </summary>
        private const string Chair = @"<RevitDocument Kind=""Family"" Name=""Chair"">
  <Category Id=""-2000080"" Name=""Furniture"" />
  <CategoryStyle Category=""-2000080"" Name=""Furniture"" LinePattern=""lp1"" />
  <SubCategory Key=""s1"" Parent=""-2000080"" Name=""Seat"" />
  <SubCategory Key=""s2"" Parent=""-2000080"" Name=""Unused"" />
  <Element Class=""LinePatternElement"" Key=""lp1"" Name=""Dash"" />
  <Element Class=""LinePatternElement"" Key=""lp2"" Name=""Dot"" />
  <Element Class=""FillPatternElement"" Key=""fp1"" Name=""Diagonal"" />
  <Element Class=""FillPatternElement"" Key=""fp2"" Name=""Cross"" />
  <Element Class=""AppearanceAssetElement"" Key=""a1"" Name=""Oak look"" />
  <Element Class=""AppearanceAssetElement"" Key=""a2"" Name=""Steel look"" />
  <Element Class=""Material"" Key=""m1"" Name=""Oak"" Appearance=""a1"" />
  <Element Class=""Material"" Key=""m2"" Name=""Steel"" Appearance=""a2"" />
  <Element Class=""FilledRegionType"" Key=""frt1"" Name=""Hatch""><Param BuiltIn=""COVER_SURF_FG_PATTERN_ID"" Ref=""fp1"" /></Element>
  <Element Class=""FilledRegionType"" Key=""frt2"" Name=""Solid"" />
  <Element Class=""FilledRegion"" Key=""fr1"" Name=""Region"" Type=""frt1"" />
  <Element Class=""Family"" Key=""f1"" Name=""Handle"" Category=""-2000151"">
    <RevitDocument Name=""Handle""><Category Id=""-2000151"" Name=""Generic Models"" />
      <Element Class=""Material"" Key=""m1"" Name=""Brass"" />
      <Element Class=""Material"" Key=""m2"" Name=""Chrome"" />
      <Element Class=""Family"" Key=""f1"" Name=""Screw"" Category=""-2000151"" />
      <Element Class=""FamilySymbol"" Key=""fs1"" Name=""Screw"" Family=""f1"" Category=""-2000151"" />
      <Element Class=""Element"" Key=""e1"" Name=""Grip""><Param BuiltIn=""STRUCTURAL_MATERIAL_PARAM"" Ref=""m1"" /></Element>
    </RevitDocument>
  </Element>
  <Element Class=""FamilySymbol"" Key=""fs1"" Name=""Handle"" Family=""f1"" Category=""-2000151"" />
  <Element Class=""Family"" Key=""f2"" Name=""Bolt"" Category=""-2000151"" />
  <Element Class=""FamilySymbol"" Key=""fs2"" Name=""Bolt"" Family=""f2"" Category=""-2000151"" />
  <Element Class=""FamilySymbol"" Key=""fs3"" Name=""Tag"" Family=""f2"" Category=""-2000150"" CategoryType=""Annotation"" />
  <Element Class=""FamilyInstance"" Key=""i1"" Name=""Handle"" Symbol=""fs1"" />
  <Element Class=""Element"" Key=""e1"" Name=""Seat extrusion"">
    <Param BuiltIn=""FAMILY_ELEM_SUBCATEGORY"" Ref=""s1"" />
    <Param BuiltIn=""STRUCTURAL_MATERIAL_PARAM"" Ref=""m1"" />
  </Element>
</RevitDocument>";

        /// <summary>
        /// Creates the folder if needed and writes the family as Chair.rfa, returning the path.
        /// </summary>
        private static string WriteFamily(string folder)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Chair.rfa");
            File.WriteAllText(path, Chair);
            return path;
        }

        /// <summary>
        /// Opens the saved file anew and lists every element's name plus each sub-category as
        /// "sub:" and its name.
        /// </summary>
        private static string[] Remaining(string path)
        {
            Document document = new Application().OpenDocumentFile(path);
            var names = new FilteredElementCollector(document).ToElements().Select(e => e.Name)
                .Concat(document.Settings.Categories.SelectMany(c => c.SubCategories).Select(c => "sub:" + c.Name));
            // Ordinal order puts capitals first, so "Tag" (T, 0x54) sorts before "sub:Seat" (s,
            // 0x73).
            return names.OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void CleanFamily_RemovesWhatNothingUsesAndSwapsTheCleanedFileOverTheOriginal()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string path = WriteFamily(folder);
            var settings = new PurgeSettingsXML { NestedFamilies = true, FillPatterns = true, LinePatterns = true, Materials = true, SubCategories = true, DeleteUnusedItems = true };

            var closed = new List<string>();
            // The answer returns false for every form, so each window is closed and its title
            // recorded; an empty list means the clean showed no window at all.
            Dialogs.Run(() => { new FamilyCleaner().CleanFamily(new UIApplication(new Application()), null, path, settings, true); return 0; }, form => false, closed);

            Assert.Empty(closed);

            // Gone: the unused line and fill patterns (Dot, Cross), material and its asset (Steel),
            // filled region type (Solid), family symbol (Bolt) and sub-category. The annotation
            // symbol Tag stays (annotation symbols were not asked for), and so does its family.
            Assert.Equal(new[] { "Bolt", "Dash", "Diagonal", "Handle", "Handle", "Handle", "Hatch", "Oak", "Oak look", "Region", "Seat extrusion", "Tag", "sub:Seat" }, Remaining(path));
            // With the last argument true, no second file is left in the folder.
            Assert.Equal(new[] { "Chair.rfa" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CleanFamily_InsideNestedFamilies_LoadsThePurgedNestedFamilyBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string path = WriteFamily(folder);
            var settings = new PurgeSettingsXML { NestedFamilies = true, Materials = true, DeleteUnusedItems = true, PurgeInsideNestedFamilies = true };

            Dialogs.Run(() => { new FamilyCleaner().CleanFamily(new UIApplication(new Application()), null, path, settings, true); return 0; }, form => false);

            // The handle's unused material (Chrome) and family symbol (Screw) are gone from the saved chair.
            Document chair = new Application().OpenDocumentFile(path);
            // EditFamily below opens the nested Handle family's own document, whose elements are
            // then listed.
            Family handle = new FilteredElementCollector(chair).OfClass(typeof(Family)).Cast<Family>().Single(f => f.Name == "Handle");
            // Only Brass and Grip remain, so both Screw entries are gone from the nested family.
            Assert.Equal(new[] { "Brass", "Grip" }, new FilteredElementCollector(chair.EditFamily(handle)).ToElements().Select(e => e.Name).OrderBy(n => n));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CleanFamily_ThatFailsBeforeItsTransaction_ReportsTheFailure()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Plain.rfa");
            // A family without a category: the line pattern purge cannot read the family's category.
            File.WriteAllText(path, @"<RevitDocument Kind=""Family"" Name=""Plain"" />");
            var settings = new PurgeSettingsXML { LinePatterns = true, DeleteUnusedItems = true };

            var closed = new List<string>();
            Dialogs.Run(() => { new FamilyCleaner().CleanFamily(new UIApplication(new Application()), null, path, settings, true); return 0; }, form => false, closed);

            // Exactly one window, the failure report, was shown and closed.
            Assert.Single(closed);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CleanFamily_WithoutUnusedCheck_DeletesEveryPatternAndSubCategory_AndKeepsTheOriginalBeside()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string path = WriteFamily(folder);
            // Only fill patterns and sub-categories are asked for, and the last argument of the
            // clean is false.
            var settings = new PurgeSettingsXML { FillPatterns = true, SubCategories = true };

            Dialogs.Run(() => { new FamilyCleaner().CleanFamily(new UIApplication(new Application()), null, path, settings, false); return 0; }, form => false);

            string[] remaining = Remaining(path);
            // Diagonal is deleted although Hatch uses it, so in this mode use is not checked.
            Assert.DoesNotContain("Diagonal", remaining);
            Assert.DoesNotContain("Cross", remaining);
            Assert.DoesNotContain("sub:Seat", remaining);
            // Steel stays because materials were not asked for.
            Assert.Contains("Steel", remaining);
            // The original is kept beside the cleaned file under the first free number, "Chair
            // (1).rfa".
            Assert.Equal(new[] { "Chair (1).rfa", "Chair.rfa" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));

            // Cleaned again, the first backup stays and the original goes beside it under the next number.
            var closed = new List<string>();
            Dialogs.Run(() => { new FamilyCleaner().CleanFamily(new UIApplication(new Application()), null, path, settings, false); return 0; }, form => false, closed);
            Assert.Empty(closed);
            // The next free number is 2, so "Chair (1).rfa" is left as it was.
            Assert.Equal(new[] { "Chair (1).rfa", "Chair (2).rfa", "Chair.rfa" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Directory.Delete(folder, true);
        }
    }
}
