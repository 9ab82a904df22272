/*
 * Groups library locations by their storage directory for display, giving one entry per distinct
 * directory that holds its libraries.
 */
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class GroupedLibraryLocationViewModel
	{
		public string StorageLocation { get; set; }
		public List<LibraryLocation> Libraries { get; set; }

		public GroupedLibraryLocationViewModel(string storageLocation, List<LibraryLocation> libraries)
		{
			StorageLocation = storageLocation;
			Libraries = libraries;
		}

		#region Construct
		public static List<GroupedLibraryLocationViewModel> Construct(List<LibraryLocation> libraries)
		{
			// For example, libraries A and B in "X" and C in "Y" give two entries, X with [A, B]
			// and Y with [C]. Groups follow the order of each directory's first appearance, and
			// empty input yields an empty list.
			var groupedItems = libraries.GroupBy(x => x.StorageDirectory);
			var newItems = new List<GroupedLibraryLocationViewModel>();
			foreach (var item in groupedItems)
			{
				newItems.Add(new GroupedLibraryLocationViewModel(item.Key, item.ToList()));
			}

			return newItems;
		} 
		#endregion
	}
}
