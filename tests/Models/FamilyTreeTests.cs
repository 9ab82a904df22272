/*
 * Checks the family tree model. FilterableCollection groups families level by level, one level per
 * filter factory: category from the predefined repository, then version. It returns the families
 * under one or more node paths. FilterTreeSearcherFactory prunes the tree to the nodes matching a
 * text, with their ancestors and, for a matched node, everything below it.
 */
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Collections;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class FamilyTreeTests
    {
        private static oFamily Family(string name, string category, string version) =>
            new oFamily { FamilyName = name, Category = category, Version = version };

        /// <summary>
        /// The versions "10" and "2" are chosen so that a plain text sort and an alphanumeric sort
        /// would order them differently.
        /// </summary>
        private static readonly List<oFamily> Families = new List<oFamily>
        {
            Family("Window A", "Windows", "1"),
            Family("Door A", "Doors", "10"),
            Family("Door B", "Doors", "2"),
            Family("Door C", "Doors", "2"),
        };

        private static FilterableCollection<oFamily> GroupByCategoryThenVersion()
        {
            // The repository is given null; only the factory whose GUID is the category one is
            // taken from its predefined list.
            var predefined = new FilterFactoryDisplayModelRepository(null).Get();
            var byCategory = predefined.Single(f => f.GUID == FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID).Factory;
            var collection = new FilterableCollection<oFamily>();
            // The order of the factories sets the tree's levels: category roots, then version
            // children.
            collection.Filter(Families, new IFilterFactory<oFamily>[] { byCategory, new VersionFilterFactory() });
            return collection;
        }

        [Fact]
        public void Families_AreGroupedByEachLevel_AndANodeGivesTheFamiliesBelowIt()
        {
            var collection = GroupByCategoryThenVersion();

            var roots = collection.ToList();
            Assert.Equal(new[] { "Doors", "Windows" }, roots.Select(r => r.Filter.TextValue));
            // Siblings sort alphanumerically: version 2 before version 10.
            var doors = roots[0];
            Assert.Equal(new[] { "2", "10" }, doors.InnerFilters.Select(f => f.Filter.TextValue));

            // A path from the root down to a node selects every family below that node. Sorted
            // here because the order is not asserted.
            Assert.Equal(new[] { "Door A", "Door B", "Door C" }, collection.GetFiltered(doors.GetFromRoot()).Select(f => f.FamilyName).OrderBy(n => n));
            var doorsVersion2 = doors.InnerFilters[0];
            // GetFromRoot lists the filters from the root down to the node itself.
            Assert.Equal(new[] { "Doors", "2" }, doorsVersion2.GetFromRoot().Select(f => f.TextValue));
            Assert.Equal(new[] { "Door B", "Door C" }, collection.GetFiltered(doorsVersion2.GetFromRoot()).Select(f => f.FamilyName));
            // Two selected nodes give both their families.
            var paths = new List<IEnumerable<ITreeFilter<oFamily>>> { doorsVersion2.GetFromRoot(), roots[1].GetFromRoot() };
            // The two version 2 doors plus the single window make 3.
            Assert.Equal(3, collection.GetFiltered(paths).Count);
        }

        [Fact]
        public void TreeSearch_KeepsMatchingNodesWithAllBelowThem_AndOtherNodesOnlyForMatchesBelow()
        {
            var tree = GroupByCategoryThenVersion().ToList();
            var factory = new FilterTreeSearcherFactory<oFamily>();

            // "win" matches the Windows node itself, so its only version child is kept with it.
            var byCategory = factory.Construct("win").Search(tree).ToList();
            Assert.Equal(new[] { "Windows" }, byCategory.Select(n => n.Filter.TextValue));
            Assert.Single(byCategory[0].InnerFilters);

            // "10" matches only a version node. Its Doors parent stays and the sibling version 2
            // is dropped.
            var byVersion = factory.Construct("10").Search(tree).ToList();
            Assert.Equal(new[] { "Doors" }, byVersion.Select(n => n.Filter.TextValue));
            Assert.Equal(new[] { "10" }, byVersion[0].InnerFilters.Select(n => n.Filter.TextValue));

            Assert.Empty(factory.Construct("roof").Search(tree));
            // A blank search text keeps both roots.
            Assert.Equal(2, factory.Construct("  ").Search(tree).Count());
        }

        [Fact]
        public void AFamilyWithoutTheValue_IsGroupedUnderTheEmptyText()
        {
            var collection = new FilterableCollection<oFamily>();
            // The family with a null category is grouped under empty text, which sorts before
            // "Doors".
            collection.Filter(new[] { Family("Generic", null, null), Family("Door A", "Doors", "1") }, new IFilterFactory<oFamily>[] { new CategoryFilterFactory() });

            Assert.Equal(new[] { "", "Doors" }, collection.Select(n => n.Filter.TextValue));
        }
    }
}
