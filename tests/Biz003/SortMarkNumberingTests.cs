/*
 * Tests how sort marks are worked out for the types of a family library and then written back.
 * Each test builds a configuration from the static parameter definitions and numbering parts, and
 * runs LibraryFamiliesRenumberer over a library of two door families held in memory. Two tests
 * then pass the result on: MarkSetter writes it into a grid, and SortMarkFamiliesNumberer writes
 * it into a family file and its type catalog. The `_messages` field collects what the code under
 * test tells the user. xUnit makes a new instance for each test, so every test starts with no
 * messages.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using EvriTra.Common.DTO;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.CommonControls.Filtering.Implementations.Persistance;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;
using EvriTra.SmartBrowser.Tests.Dal;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// Sort and Mark: the marks part 003's renumberer calculates for the types of a library.
    /// </summary>
    public class SortMarkNumberingTests
    {
        /// <summary>
        /// Definitions of the parameters used by the tests. Floor is the only one stored as an
        /// Integer; the others are stored as String.
        /// </summary>
        internal static readonly ParameterData Width = new ParameterData("Width", StorageType.String, null, null, null, BuiltInParameter.INVALID, "", false, false, "", false);
        private static readonly ParameterData Level = new ParameterData("Level", StorageType.String, null, null, null, BuiltInParameter.INVALID, "", false, false, "", false);
        private static readonly ParameterData Floor = new ParameterData("Floor", StorageType.Integer, null, null, null, BuiltInParameter.INVALID, "", false, false, "", false);
        internal static readonly ParameterData Mark = new ParameterData("Type Mark", StorageType.String, null, null, null, BuiltInParameter.INVALID, "", false, false, "", false);

        /// <summary>
        /// Records the messages shown to the user, so a test can assert what was said. The refusal
        /// test expects it to be empty until everything has been filtered out.
        /// </summary>
        private readonly AnsweringDialogs _messages = new AnsweringDialogs();

        /// <summary>
        /// Floor defaults to "1", so only B 900 has floor 2. That difference is what separates A
        /// 900 from B 900 in the floor-part tests.
        /// </summary>
        private static oType Type(string name, string width, string level, string floor = "1") => new oType
        {
            Name = name,
            Parameters = { Value(Width, width), Value(Level, level), Value(Floor, floor) },
        };

        /// <summary>
        /// Makes a value for the given definition and carries its storage type over. This way, a
        /// type's Floor value stays an Integer parameter like its definition.
        /// </summary>
        private static ParameterData Value(ParameterData parameter, string value) =>
            new ParameterData(parameter.ParameterName, value, false, false) { BuiltInStorageType = parameter.BuiltInStorageType };

        /// <summary>
        /// Four types, with widths 900, 800, 900 and 1000 and levels L1, L1, L2 and L1. Every test
        /// below traces its expected marks from these values, so changing them changes all the
        /// expected results.
        /// </summary>
        internal static List<oFamily> Library() => new List<oFamily>
        {
            new oFamily { FamilyName = "Door A", Path = @"C:\Library\Door A.rfa", Types = { Type("A 900", "900", "L1"), Type("A 800", "800", "L1") } },
            new oFamily { FamilyName = "Door B", Path = @"C:\Library\Door B.rfa", Types = { Type("B 900", "900", "L2", "2"), Type("B 1000", "1000", "L1") } },
        };

        /// <summary>
        /// A part that takes its value from the calculated sort-mark number and not from a stored
        /// parameter. Spaces is the width the number is padded to: with spaces 3, the number 2
        /// becomes "002".
        /// </summary>
        internal static NumberingPart<ParameterData> SortNumber(string prefix = "", int spaces = 0, int startNr = 1, bool letters = false) =>
            new NumberingPart<ParameterData>(AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData(), true)
            { Prefix = prefix, Spaces = spaces, StartNr = startNr, Letters = letters };

        /// <summary>
        /// Sorts by Width and numbers by Width too, so types of equal width get the same number.
        /// The mark is written to "Type Mark".
        /// </summary>
        internal static SBSortMarkConfiguration Configuration(params NumberingPart<ParameterData>[] parts) => new SBSortMarkConfiguration
        {
            MarkParameter = Mark,
            ParamsSortBy = new List<ParameterData> { Width },
            ParamsNumberBy = new List<ParameterData> { Width },
            SortMarkParts = parts.ToList(),
        };

        /// <summary>
        /// Returns type name mapped to mark, or null when the renumberer refuses. ToDictionary
        /// needs the type names to be unique, which holds in Library().
        /// </summary>
        private Dictionary<string, string> Marks(SBSortMarkConfiguration configuration, List<oFamily> library = null, List<IFilterBy<oType, ParameterData, object>> filters = null)
        {
            // This DocumentContainer has no UIApplication; renumbering a library only reads the
            // oFamily objects passed in.
            var renumberer = new LibraryFamiliesRenumberer(new DocumentContainer(), _messages, new SilentProgress());
            var result = renumberer.RenumberElements(configuration, library ?? Library(), filters ?? new List<IFilterBy<oType, ParameterData, object>>());
            return result?.MarkedItems.ToDictionary(x => x.Element.Name, x => x.CalculatedMark);
        }

        [Fact]
        public void RenumberElements_NumbersTheLibraryTypesInSortOrder()
        {
            var renumberer = new LibraryFamiliesRenumberer(new DocumentContainer(), _messages, new SilentProgress());

            var result = renumberer.RenumberElements(Configuration(SortNumber("D-", spaces: 3)), Library(), new List<IFilterBy<oType, ParameterData, object>>());

            // Sorted by width (as numbers within the text); equal widths share one number.
            Assert.Equal(new[] { "A 800", "A 900", "B 900", "B 1000" }, result.MarkedItems.Select(x => x.Element.Name));
            // The widths sorted are 800, 900, 900 and 1000. The two 900s share number 2, and the
            // next number is 3 rather than 4.
            Assert.Equal(new[] { 1, 2, 2, 3 }, result.MarkedItems.Select(x => x.Number));
            // The numbers 1, 2, 2 and 3 are padded to three digits and prefixed with "D-".
            Assert.Equal(new[] { "D-001", "D-002", "D-002", "D-003" }, result.MarkedItems.Select(x => x.CalculatedMark));
            // Each type knows its family, so the marks can be written into its file.
            Assert.Equal(@"C:\Library\Door B.rfa", result.MarkedItems[3].Element.Family.Path);
        }

        [Fact]
        public void Numbering_RestartsInEachGroupAndFollowsTheDirection()
        {
            // Grouped by Level: group L1 holds A 800, A 900 and B 1000, numbered 1, 2 and 3. Group
            // L2 holds only B 900, so it starts again at 1.
            var configuration = Configuration(SortNumber());
            configuration.ParamsGroupBy = new List<ParameterData> { Level };
            Assert.Equal(new Dictionary<string, string> { { "A 800", "1" }, { "A 900", "2" }, { "B 1000", "3" }, { "B 900", "1" } }, Marks(configuration));

            // In descending order, group L1 becomes B 1000, A 900 and A 800, numbered 1, 2 and 3.
            // B 900 is still 1 in its own group.
            configuration.SortDirection = ListSortDirection.Descending;
            Assert.Equal(new Dictionary<string, string> { { "B 1000", "1" }, { "B 900", "1" }, { "A 900", "2" }, { "A 800", "3" } }, Marks(configuration));
        }

        [Fact]
        public void Numbering_WithoutNumberByParameters_GivesEveryTypeOfAGroupOneNumber()
        {
            var configuration = Configuration(SortNumber());
            // With nothing to number by, no type differs from another, so there is a single number
            // for the whole library.
            configuration.ParamsNumberBy = null;

            Assert.All(Marks(configuration).Values, mark => Assert.Equal("1", mark));
        }

        [Fact]
        public void Mark_JoinsThePartsWithTheirPrefixSuffixAndFormat()
        {
            // Floor part starting at 10: the test expects floor 1 to give "/F10" and floor 2 to
            // give "/F11".
            var floorPart = new NumberingPart<ParameterData>(Floor) { Prefix = "/F", StartNr = 10 };
            var widthPart = new NumberingPart<ParameterData>(Width) { Prefix = "(", Suffix = ")" };

            // A 900 has sort number 2, floor 1 and width 900. Its parts are joined without a
            // separator into "D-002", "/F10" and "(900)".
            Assert.Equal("D-002/F10(900)", Marks(Configuration(SortNumber("D-", spaces: 3), floorPart, widthPart))["A 900"]);
            Assert.Equal("D-002/F11(900)", Marks(Configuration(SortNumber("D-", spaces: 3), floorPart, widthPart))["B 900"]);
            // Letters: 1 is A, 26 is Z, 27 is AA; padding and start number win over letters.
            Assert.Equal("C", Marks(Configuration(SortNumber(letters: true)))["B 1000"]);
            // B 1000 is the third number. Counted from 10, that makes 12, and two digits need no
            // padding. Letters is ignored.
            Assert.Equal("12", Marks(Configuration(SortNumber(startNr: 10, letters: true, spaces: 2)))["B 1000"]);
        }

        [Fact]
        public void Mark_SkipsAPartWithNoValueWithItsPrefixAndSuffix()
        {
            var library = Library();
            // Replaces A 900's Floor with an empty value instead of only removing it. This tests
            // an empty value, not a missing parameter.
            library[0].Types[0].Parameters.RemoveAll(p => p.ParameterName == "Floor");
            library[0].Types[0].Parameters.Add(Value(Floor, ""));
            var floorPart = new NumberingPart<ParameterData>(Floor) { Prefix = "-F" };

            // The floor part has no value, so its "-F" prefix is dropped as well, leaving only the
            // sort number 2.
            Assert.Equal("2", Marks(Configuration(SortNumber(), floorPart), library)["A 900"]);
            Assert.Equal("2-F2", Marks(Configuration(SortNumber(), floorPart), library)["B 900"]);
        }

        [Fact]
        public void Renumbering_IsRefusedWithoutTypesOrMarkParameter_AndWithEverythingFilteredOut()
        {
            // With an empty library, or with no mark parameter, the result is null. No message is
            // shown in either case.
            Assert.Null(Marks(Configuration(SortNumber()), new List<oFamily>()));
            var withoutMarkParameter = Configuration(SortNumber());
            withoutMarkParameter.MarkParameter = null;
            Assert.Null(Marks(withoutMarkParameter));
            Assert.Empty(_messages.Messages);

            // A filter row (Width equals 700) that no type meets: the user is told, nothing is marked.
            var filters = new AvailableTypeFiltersByParameterDataProvider(new DocumentContainer()).Provide(new[] { Width });
            // The filter that the provider made for Width. Its criteria are picked by name below.
            var widthFilter = filters.Single(f => f.Guid == Width.ParameterGUID);
            var configuration = Configuration(SortNumber());
            // Writes into slot 0 of FilterRules.Filters, which must already exist in a new
            // configuration.
            configuration.FilterRules.Filters[0] = new PersistedFilterWithBooleanOperation
            {
                FilterGuid = widthFilter.Guid,
                CriteriaGuid = widthFilter.Criterias.First(c => c.Name == "Equals").Guid,
                CriteriaValue = "700",
            };
            // A filter that no type meets gives null and exactly one message.
            Assert.Null(Marks(configuration, filters: filters));
            Assert.Equal(new[] { "All elements were filtered out" }, _messages.Messages);

            // Or-joined second row (Width equals 800): only that type is numbered.
            configuration.FilterRules.Filters[1] = new PersistedFilterWithBooleanOperation
            {
                FilterGuid = widthFilter.Guid,
                CriteriaGuid = configuration.FilterRules.Filters[0].CriteriaGuid,
                CriteriaValue = "800",
                BooleanOperation = FilterBooleanOperation.Or,
            };
            // A second row joined by Or matches A 800. It is the only type left, so it is numbered
            // 1.
            Assert.Equal(new Dictionary<string, string> { { "A 800", "1" } }, Marks(configuration, filters: filters));
        }
    
        [Fact]
        public void MarkSetter_WritesTheMarksIntoTheMarkColumnOfTheTypesRows()
        {
            var library = Library();
            // Stops the grid from adding its empty new-row placeholder. Without this, the Rows
            // check below would see a fifth row.
            var grid = new System.Windows.Forms.DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(Revit.SmartBrowser.SBGlobalConstants.ColumnName_AGAoType, "");
            grid.Columns.Add(Mark.ParameterName, Mark.ParameterName);
            foreach (var type in library.SelectMany(f => f.Types))
            {
                // The first cell holds the oType object itself, in the column MarkSetter looks
                // types up by. Every mark starts as "old".
                grid.Rows.Add(type, "old");
            }
            var marks = new LibraryFamiliesRenumberer(new DocumentContainer(), _messages, new SilentProgress())
                .RenumberElements(Configuration(SortNumber("D")), library, new List<IFilterBy<oType, ParameterData, object>>());

            var result = new MarkSetter { DataGridView = grid, ProgressDialogService = new SilentProgress() }.WriteCalculatedMarks(Mark, marks);

            // The rows are in library order: A 900, A 800, B 900 and B 1000. Their marks are D2,
            // D1, D2 and D3, and each old value is replaced.
            Assert.Equal(new[] { "D2", "D1", "D2", "D3" }, grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells[Mark.ParameterName].Value));
            Assert.Equal(new[] { "Door A", "Door B" }, result.RenumberedFamilies.Select(f => f.Family.FamilyName));
            Assert.True(result.AnyValid());
            // Both types of each family are reported as written successfully.
            Assert.Equal(new[] { 2, 2 }, result.RenumberedFamilies.Select(f => f.RenumberedTypes.Count(t => t.Success && t.Type != null)));
        }

        [Fact]
        public void FamiliesNumberer_WritesTheMarksIntoTheFamilyFile_AndWritesItsTypeCatalogAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sortmark_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Door C.rfa");
            // A family file with only one type, C 900. C 800 exists only in the type catalog
            // beside it.
            File.WriteAllText(path, "<RevitDocument Kind=\"Family\"><Category Id=\"-2000023\" Name=\"Doors\" /><Parameter Name=\"Width\" StorageType=\"String\" />"
                + "<Parameter Name=\"Type Mark\" StorageType=\"String\" /><Type Name=\"C 900\"><Value Parameter=\"Width\">900</Value></Type></RevitDocument>");
            string catalog = Path.ChangeExtension(path, ".txt");
            // A catalog with a header row and an empty Type Mark column. Its name is the family's
            // path with the extension changed to .txt.
            File.WriteAllText(catalog, ",Width##OTHER##,Type Mark##OTHER##\r\nC 900,900,\r\nC 800,800,\r\n");
            var library = new List<oFamily> { new oFamily { FamilyName = "Door C", Path = path, Types = { Type("C 900", "900", "L1"), Type("C 800", "800", "L1") } } };
            var marks = new LibraryFamiliesRenumberer(new DocumentContainer(), _messages, new SilentProgress())
                .RenumberElements(Configuration(SortNumber("D")), library, new List<IFilterBy<oType, ParameterData, object>>());

            var numberer = new SortMarkFamiliesNumberer(new DocumentContainer(new Autodesk.Revit.UI.UIApplication(new Autodesk.Revit.ApplicationServices.Application())), null, null, _messages, new SilentProgress());
            // WriteCalculatedMarks is not public, so the test calls it through reflection.
            typeof(SortMarkFamiliesNumberer).GetMethod("WriteCalculatedMarks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(numberer, new object[] { Mark, marks });

            // Sorting the lines checks their content and ignores the order they were written in. C
            // 800 is D1 and C 900 is D2, matching their widths of 800 and 900.
            Assert.Equal(new[] { "C 800,800,D1", "C 900,900,D2" }, File.ReadAllLines(catalog).Skip(1).OrderBy(l => l));
            Directory.Delete(folder, true);
        }
    }
}
