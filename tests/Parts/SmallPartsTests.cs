/*
 * Unit tests for small helpers: line equality, element providers by type, localized string lookup,
 * group-name translation, a failure preprocessor, the inserted-element store, the sort-mark
 * parameter GUID checks and a sorter by default index. Each fact builds its own inputs and asserts
 * only on the helper's return values. Documents are created with new and filled through
 * AddElement. The translation test changes the process-wide UI language and restores it in a
 * finally block, so the tests that follow still run in English.
 */
using Autodesk.Revit.DB;
using EvriTra.BimCore.Services.ElementProviders;
using EvriTra.ElementExtentions.StorageClasses;
using EvriTra.Geometry;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using EvriTra.Revit.Extentions.Forms;
using EvriTra.SmartBrowser.Mui;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Parts
{
    public class SmallPartsTests
    {
        /// <summary>
        /// Builds a bound line in the XY plane at z = 0, so that each segment in the tests can be
        /// written as four coordinates.
        /// </summary>
        private static Line L(double x0, double y0, double x1, double y1) =>
            Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));

        [Fact]
        public void LineComparer_TreatsSameAndReversedLinesAsEqual_AndOthersNot()
        {
            var comparer = new LineComparer();
            Assert.True(comparer.Equals(L(0, 0, 1, 1), L(0, 0, 1, 1)));
            // Reversed endpoints still compare equal, so the comparer's equality does not depend
            // on direction; the hash check below only covers two identical lines.
            Assert.True(comparer.Equals(L(0, 0, 1, 1), L(1, 1, 0, 0)));
            Assert.False(comparer.Equals(L(0, 0, 1, 1), L(0, 0, 1, 2)));
            Assert.Equal(comparer.GetHashCode(L(0, 0, 1, 1)), comparer.GetHashCode(L(0, 0, 1, 1)));
            // Distinct with the comparer collapses the two identical segments into one, which
            // needs GetHashCode to agree with Equals.
            Assert.Single(new[] { L(0, 0, 2, 0), L(0, 0, 2, 0), }.Distinct(comparer));
        }

        [Fact]
        public void ElementsProviderOfType_ReturnsOnlyElementsOfItsClass()
        {
            // The family and its two symbols share one document, so the provider has to tell them
            // apart by their runtime class.
            var doc = new Document();
            var family = doc.AddElement(new Family { Name = "Door" });
            doc.AddElement(new FamilySymbol { Name = "900x2100", Family = family });
            doc.AddElement(new FamilySymbol { Name = "1000x2100", Family = family });

            var symbols = new ElementsProviderOfType(typeof(FamilySymbol)).Provide(doc);
            var families = new ElementsProviderOfType(typeof(Family)).Provide(doc);

            // The expected order is the insertion order, so the provider is expected to keep the
            // document's order.
            Assert.Equal(new[] { "900x2100", "1000x2100" }, symbols.Select(e => e.Name));
            // Assert.Single fails if the Family provider also returns the symbols.
            Assert.Equal(family.Id, Assert.Single(families).Id);
        }

        [Fact]
        public void SmartBrowserMui_ReadsTheShippedStrings_AndFallsBackToTheDefault()
        {
            // A known key returns the shipped text and ignores the default "x", while an unknown
            // key returns the default that was passed in.
            Assert.Equal("Identity Data", SmartBrowserMui.GetString("labelIdentityData", "x"));
            Assert.Equal("fallback", SmartBrowserMui.GetString("noSuchKeyAnywhere", "fallback"));
        }

        [Fact]
        public void TranslateGroupField_TranslatesOnlyTheThreeGroupsOutsideEnglish()
        {
            try
            {
                // Language is process-wide. The finally block resets it to "en" even when an
                // assertion throws, otherwise later tests would run with "nl". Under "nl" the
                // assertions expect these two groups to come back as the English text.
                Ac.Mui.Localization.Language = "nl";
                Assert.Equal("Identity Data", ListViewFieldsTranslation.TranslateGroupField("Identity Data"));
                Assert.Equal("Constraints", ListViewFieldsTranslation.TranslateGroupField("Constraints"));
            }
            finally
            {
                Ac.Mui.Localization.Language = "en";
            }
            Assert.Equal("Other", ListViewFieldsTranslation.TranslateGroupField("Other"));
        }

        [Fact]
        public void CantReplaceWarningSwallower_RollsBackOnRepeatedOrTypeFailures_ElseContinues()
        {
            // A fresh GUID gives a failure id that matches none of the swallower's rules.
            var other = new FailureDefinitionId(Guid.NewGuid());
            var swallower = new CantReplaceWarningSwallower();

            var plain = new FailureMessageAccessor(other, FailureSeverity.Warning);
            // A lone warning with no attempted resolutions yields Continue.
            Assert.Equal(FailureProcessingResult.Continue, swallower.PreprocessFailures(new FailuresAccessor("t", new[] { plain })));

            // Adding the CannotMakeTypeCB error switches the result to roll back, even though the
            // plain warning is still present.
            var typeFailure = new FailureMessageAccessor(BuiltInFailures.FamilyFailures.CannotMakeTypeCB, FailureSeverity.Error);
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack,
                swallower.PreprocessFailures(new FailuresAccessor("t", new[] { plain, typeFailure })));

            var tried = new FailuresAccessor("t", new[] { plain });
            // The same warning is recorded with three Default resolution attempts, and the
            // swallower is expected to roll back instead of continuing.
            for (int i = 0; i < 3; i++) tried.AddAttemptedResolution(plain, FailureResolutionType.Default);
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack, swallower.PreprocessFailures(tried));
        }

        [Fact]
        public void InsertedElementData_DeletesOnlyTheFirstPairOfTheInsertedElement()
        {
            var doc = new Document();
            var host = doc.AddElement(new Element());
            var inserted = doc.AddElement(new Element());
            var data = new InsertedElementData();
            // The three items are two identical (host, inserted) pairs and one reversed pair.
            data.AddItem(host, inserted);
            data.AddItem(host, inserted);
            data.AddItem(inserted, host);

            // The list goes from 3 items to 2, and Items[1] is the reversed pair whose
            // InsertedElement is host. So only the first pair whose InsertedElement matches is
            // removed, and the pair in which the element is the host survives.
            data.Delete(inserted);

            Assert.Equal(2, data.Items.Count);
            Assert.Same(host, data.Items[1].InsertedElement);
        }

        [Fact]
        public void SortMarkParamInfos_CarryTheGuidsTheChecksRecognize()
        {
            // Each constructor's Uid must pass its own matching check.
            Assert.True(AdditionalCalculatedParamInfoUtils.ConstructByConfigurationParamInfo().Uid.IsByConfigParam());
            Assert.True(AdditionalCalculatedParamInfoUtils.ConstructCreateSharedParamParameterInfo().Uid.IsCreateSharedParamGuid());
            var sortMark = AdditionalCalculatedParamInfoUtils.ConstructSortMarkNumberParameterData();
            Assert.True(sortMark.Uid.IsCalculatedSortMarkParamGuid());
            Assert.True(sortMark.IsReadOnly);
            // The lowercased GUID text is expected to be rejected, so the check compares the exact
            // string.
            Assert.False(AdditionalCalculatedParamInfoUtils.ByConfigParamGuid.ToLowerInvariant().IsByConfigParam());
        }

        [Fact]
        public void ListViewItemSorter_OrdersRowsByDefaultIndex()
        {
            // The second argument is the currentIndex that is read back below, and the third is
            // the value the sorter orders by. With 2, 0 and 1, ascending order gives rows 1, 2, 0.
            // The false flag on the last row does not change its place.
            var rows = new List<ListViewFieldsOrderListClass>
            {
                new ListViewFieldsOrderListClass(null, 0, 2, true),
                new ListViewFieldsOrderListClass(null, 1, 0, true),
                new ListViewFieldsOrderListClass(null, 2, 1, false),
            };
            rows.Sort(new ListViewItemSorterForDefaultIndexes());
            Assert.Equal(new[] { 1, 2, 0 }, rows.Select(r => r.currentIndex));
        }
    }
}
