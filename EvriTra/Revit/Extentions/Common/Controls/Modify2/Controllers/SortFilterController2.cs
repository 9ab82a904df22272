using System;
using System.IO;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Saves and loads a browser's sort and row filters as XML files under AppSubFolder of the
    /// application data folder (a category is a sub-folder of it).
    /// </summary>
    public class SortFilterController2
    {
        public string AppSubFolder;

        /// <summary>
        /// True while the browser's row filter comes from a selection in its tree rather than from
        /// the user's filter; such a filter is not saved.
        /// </summary>
        public bool FromSelection;

        public SortFilterController2(string appSubFolder)
        {
            AppSubFolder = appSubFolder;
        }

        public void SetRowFilter(object sender, EventArgs e)
        {
            FromSelection = true;
        }

        private string GetPath(string category, string serializationName)
        {
            string folder = Path.Combine(ApplicationData.FolderPath, AppSubFolder ?? string.Empty, category ?? string.Empty);
            return Path.Combine(folder, serializationName);
        }

        public SortFilterSerialization2 Deserialize(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), path) as SortFilterSerialization2;
        }

        public SortFilterSerialization2 Deserialize(string category, string serializationName)
        {
            return Deserialize(GetPath(category, serializationName));
        }

        public void Serialize(string path, BidBrowserModify2 bidBrowser)
        {
            bidBrowser.CollectUiData();
            SortFilterSerialization2 sortFilterSerialization2 = new SortFilterSerialization2
            {
                Sort = bidBrowser.Sort,
                RowFilter = FromSelection ? string.Empty : bidBrowser.RowFilter,
                RowFilterGrid = bidBrowser.RowFilterGrid
            };
            ApplicationData.SerializeXmlWithPath(sortFilterSerialization2, path);
        }

        public void Serialize(string category, string serializationName, BidBrowserModify2 bidBrowser)
        {
            Serialize(GetPath(category, serializationName), bidBrowser);
        }

        public void Delete(string category, string configurationName)
        {
            string path = GetPath(category, configurationName + ".xml");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void Rename(string category, string configurationNameFrom, string configurationNameTo)
        {
            string from = GetPath(category, configurationNameFrom + ".xml");
            string to = GetPath(category, configurationNameTo + ".xml");
            if (File.Exists(from) && !File.Exists(to))
            {
                File.Move(from, to);
            }
        }
    }
}
