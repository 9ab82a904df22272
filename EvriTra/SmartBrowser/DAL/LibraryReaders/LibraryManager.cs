/*
 * Keeps a family library in memory as one families object, whose Family list holds the library
 * entries and whose Tags list holds named tags that refer to families by FamilyName. Process shows
 * a cancellable progress window and then either reads each given file into a new entry or removes
 * the given entries, which are matched by Path. The tag methods add, unlink, delete and query tags
 * against that same object. UploadXmlData passes the object to AppDomainUtils with a path, then
 * recomputes each family's IsTagged and FamilyTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;
using EvriTra.ElementExtentions;
using EvriTra.ProgressBar;


namespace EvriTra.SmartBrowser.DAL.LibraryReaders
{
    public class LibraryManager
    {
        #region Properties
        /// <summary>
        /// DocH reads this same value; the constructor sets it, and ReadRfaFile takes its UiApp
        /// from here.
        /// </summary>
        public DocumentContainer _docH { get; set; }
        private IMessageDialogService _messageService;
		public DocumentContainer DocH
		{
			get { return _docH; }
			private set { _docH = value; }
		}

        /// <summary>
        /// Every method reads or edits this one object.
        /// </summary>
        public Families families = new Families();

        /// <summary>
        /// Non-zero only while RemoveTagFromAllFamilies has its confirmation dialog open, so a call
        /// made during that time shows nothing and does nothing.
        /// </summary>
        private int _windowCount;

		#endregion

		#region Constructors

		public LibraryManager(DocumentContainer docH, IMessageDialogService messageService)
        {
            _docH = docH;
            _messageService = messageService;
        }

		#endregion

		#region Methods

		/// <summary>
		/// Looks up the stored entry by Path rather than by reference, so a separate object with
		/// the same Path removes the stored instance.
		/// </summary>
		public void RemoveFamilyFromXml(oFamily family)
        {
            families.Family.Remove(FamilyToRemove(family));

        }

        /// <summary>
        /// Returns the first stored family with an equal Path, or null when none matches; later
        /// entries with that Path are left alone.
        /// </summary>
        public oFamily FamilyToRemove (oFamily family)
        {
            return  families.Family.FirstOrDefault(x => x.Path == family.Path);
        }

        /// <summary>
        /// Appends with no check on Path or FamilyName, so adding the same file twice gives two
        /// entries.
        /// </summary>
        public void AddFamilyToXml(oFamily family)
        {
                families.Family.Add(family);
        }

        /// <summary>
        /// A new FamilyUtility is built for each file from the document's UiApp, and the anotherDoc
        /// value it may set through ref is not used afterwards.
        /// </summary>
        public oFamily ReadRfaFile(string fileName)
        {
            FamilyUtility f = new FamilyUtility(_docH.UiApp);
            bool anotherDoc = false;
            return f.AnalizeFamily(fileName, ref anotherDoc, false, null, false, "", "", true, false, true);
        }

        public void SerializeXml(string xmlFullName)
        {
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(families, xmlFullName);
        }
        public void SerializeXmlWithPreservedDates(string xmlFullName)
        {
            AppDomainUtils.ApplicationData.SerializeXmlWithPreservedDates(families, xmlFullName);
        }
        /// <summary>
        /// The data is written first and the tag display fields are refreshed afterwards, so what
        /// is written holds the values from before the refresh.
        /// </summary>
        public void UploadXmlData(string xmlFullName)
        {
            // Serialize XML with preserved date properties
            SerializeXmlWithPreservedDates(xmlFullName);

            // Reload tags after XML upload
            ReloadTags();
        }

        /// <summary>
        /// Reloads tag associations and updates family tag display strings
        /// </summary>
        private void ReloadTags()
        {
            // For each family, IsTagged is true when any tag lists its FamilyName, and FamilyTags
            // joins the names of those tags, sorted, with newlines; for example, tags "Doors" and
            // "Arch" that both list "Door1" give "Arch" and then "Doors" on two lines.
            var tagsFamiliesXML = families.Tags;
            families.Family.ForEach(family =>
            {
                family.IsTagged = tagsFamiliesXML.SelectMany(s => s.FamilyNames.Select(s1 => s1.FamilyName)).Contains(family.FamilyName);

                family.FamilyTags = string.Join(Environment.NewLine, tagsFamiliesXML.Where(w =>w.FamilyNames.Any(w1 => w1.FamilyName.Equals(family.FamilyName)))
                    .Select(s => s.Name).ToList().OrderBy(o => o).ToArray());
            });
        }

        /// <summary>
        /// toAdd chooses the path: when true, every file name is read and oFamilies is ignored;
        /// when false, the given families are removed and fileNames is ignored.
        /// </summary>
        public void Process(string[] fileNames, ObservableCollection<oFamily> oFamilies, bool toAdd)
        {
            Progress.Show("Loading", true, false);
            Progress.ProgressMargue();
            Progress.ShowCancelButton();

            if (toAdd)
            {
                ProgressBarAdd(fileNames);
            }
            else
            {
                ProgressBarRemove(oFamilies);
            }

            // to be sure it's closed, since we manually stopped it via code we have to stop 
            if (Progress.IsShown)
            {
                // Reached after a loop ends or stops; checking IsShown keeps a window that a
                // cancelled loop already hid from being hidden a second time.
                Progress.Hide(true);
            }
        }

        public void ProgressBarAdd(string[] fileNames)
        {
			foreach (var firstFileName in fileNames)
            {
				if (!Progress.IsVisible)
				{
					Progress.BringToFront();
				}


				if (Progress.IsShown) Progress.SetComment("Adding - " + firstFileName);

                // Each file is read inside the loop, so a cancel takes effect only after the
                // current file has been read and added.
                AddFamilyToXml(ReadRfaFile(firstFileName));

                // Cancel is checked after each item; items already added stay in the library.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    Progress.Hide(true);
                    return;
                }

            }
        }

		public void ProgressBarRemove(ObservableCollection<oFamily> oFamilies)
        {
			foreach (var family in oFamilies)
			{
				if (!Progress.IsVisible)
				{
					Progress.BringToFront();
				}


				if (Progress.IsShown) Progress.SetComment("Removing - " + family.DisplayName);

				// Families not found by Path are skipped without error.
				if (FamilyToRemove(family) != null)
				{
					RemoveFamilyFromXml(family);
				}

				if (Progress.IsShown && Progress.WasTerminatedByUser)
				{
					Progress.Hide(true);
					return;
				}
			}
        }

        /// <summary>
        /// Gathers the FamilyNames of every tag whose Name equals tagName's Name, then keeps the
        /// library families in that set. A null tagName compares against null and so matches no tag
        /// that has a Name. The name set is rebuilt for each family.
        /// </summary>
        public List<oFamily> GetFamiliesByTag(oTag tagName)
        {
            return families.Family
                .Where(w => families.Tags
                        .Where(tw => tw.Name.Equals(tagName?.Name))
                        .SelectMany(s => s.FamilyNames
                            .Select(sfn => sfn.FamilyName).Distinct()).ToList()
                        .Contains(w.FamilyName)).ToList();
        }

        /// <summary>
        /// Filters only the passed list, with OR over the tags; for example, tags A{F1} and B{F2}
        /// with the input [F1, F3] give [F1].
        /// </summary>
        public List<oFamily> GetFilteredFamiliesByTags(List<oFamily> filteredFamilies, List<oTag> tagNames)
        {
            return filteredFamilies
                .Where(w => families.Tags
                        .Where(tw => tagNames.Select(s => s.Name).Contains(tw.Name))
                        .SelectMany(s => s.FamilyNames
                            .Select(sfn => sfn.FamilyName).Distinct()).ToList()
                        .Contains(w.FamilyName)).ToList();
        }

        /// <summary>
        /// Matches on FamilyName, not Path, and returns the first match or null.
        /// </summary>
        public oFamily GetFamily(oFamily family)
        {
            return families.Family.Find(x => x.FamilyName == family.FamilyName);
        }

        /// <summary>
        /// Creates the tag when no tag has exactly this Name, then adds each selected FamilyName
        /// that it does not already list, so repeating the call adds no duplicates.
        /// </summary>
        public void AddTagToFamily(ObservableCollection<oFamily> selectedFamilies, string tagName)
        {
            var tag = families.Tags.Find(w => w.Name.Equals(tagName));

            if (tag == null)
            {
                tag = new oTag()
                {
                    Name = tagName,
                    FamilyNames = new List<oTagFamily>()
                };
                families.Tags.Add(tag);
            }

            foreach (var selectedFamily in selectedFamilies)
            {
                if (!tag.FamilyNames.Select(s => s.FamilyName).Contains(selectedFamily.FamilyName))
                {
                    tag.FamilyNames.Add(new oTagFamily()
                    {
                        FamilyName = selectedFamily.FamilyName
                    });
                }
            }
        }

        public void RemoveTagFromFamily(ObservableCollection<oFamily> selectedFamilies, string tagNameToDelete)
        {
            var tag = new oTag();

            foreach (var selectedFamily in selectedFamilies)
            {
                // Each selected family is first resolved to the library entry with the same
                // FamilyName.
                var family = GetFamily(selectedFamily);
                tag.Name = tagNameToDelete;
                ForRemoveFamily(family, tag.Name);
            }
        }

        /// <summary>
        /// Removes only the link between the tag and this FamilyName; the tag itself stays, even
        /// with an empty list. When there is no link, Find gives null, Contains(null) is false, and
        /// nothing changes.
        /// </summary>
        public void ForRemoveFamily(oFamily family, string tagName)
        {
            var tagToRemove = families.Tags.Find(f => f.Name == tagName);

            if (tagToRemove != null)
            {
                var familyToRemove = tagToRemove.FamilyNames.Find(f => f.FamilyName == family.FamilyName);

                if (tagToRemove.FamilyNames.Contains(familyToRemove))
                {
                    tagToRemove.FamilyNames.Remove(familyToRemove);
                }
            }
        }

        public void RemoveTagFromAllFamilies(string tagNameToDelete)
        {

            if (_windowCount == 0)
            {
                _windowCount++;
                // Deletion happens only on OK, and only the first tag with that Name is removed;
                // the counter is reset afterwards whatever the answer.
                if (_messageService.ShowYesNoDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageAreYouSureToPermanentlyDeleteTagFromLibrary", ""), tagNameToDelete)) == MessageDialogResult.OK)
                {
                    var tagsToRemove = families.Tags.Where(w => w.Name.Equals(tagNameToDelete)).FirstOrDefault();
                    if (tagsToRemove != null)
                    {
                        families.Tags.Remove(tagsToRemove);
                    }
                }

                _windowCount = 0;
            }
        }

        /// <summary>
        /// Keeps a tag when at least one of its FamilyNames equals the FamilyName of a selected
        /// family, tested through an inner join.
        /// </summary>
        public List<oTag> GetSelectedFamiliesTags(ObservableCollection<oFamily> selectedFamilies, List<oTag> filteredTags)
        {
            filteredTags = new List<oTag>();
            families.Tags.ForEach(fe =>
            {
                if (fe.FamilyNames
                    .Join(
                        selectedFamilies,
                        j1 => j1.FamilyName,
                        j2 => j2.FamilyName,
                        (j1, j2) => j1
                    ).Any()
                   )
                    filteredTags.Add(fe);
            });

            return filteredTags;
        }

        /// <summary>
        /// The returned list is new, so adding to it or removing from it leaves families.Tags
        /// unchanged, though the tag objects are shared; it is empty when families or its Tags is
        /// null.
        /// </summary>
        public List<oTag> GetAllFamiliesTags()
        {
            var existingTags = new List<oTag>();

            if (families?.Tags != null)
            {
                existingTags.AddRange(families.Tags);
            }

            return existingTags;
        }

        /// <summary>
        /// Keeps the tags that list at least one FamilyName present in fams; fams is enumerated
        /// again for each tag entry.
        /// </summary>
        public List<oTag> GetAllFilteredFamiliesTags(IEnumerable<oFamily> fams)
        {
            var existingTags = families.Tags.Where(w => w.FamilyNames
                .Where(w1 => fams.Select(s1 => s1.FamilyName).Contains(w1.FamilyName)).Any());

            return existingTags.ToList();
        }

        /// <summary>
        /// Gives the same result as GetFamiliesByTag, but tag must not be null here because
        /// tag.Name is read directly.
        /// </summary>
        public List<oFamily> GetAllFamiliesByTag(oTag tag)
        {
            return families.Family
                .Where(w => families.Tags
                .Where(w1 => w1.Name.Equals(tag.Name) && w1.FamilyNames.Select(s => s.FamilyName).Contains(w.FamilyName)).Any()).ToList();
        }

        /// <summary>
        /// The complement of IsTagged as ReloadTags computes it: families whose FamilyName no tag
        /// lists.
        /// </summary>
        public List<oFamily> GetFamiliesWithoutTags()
        {
            return families.Family.Where(w => !families.Tags.SelectMany(s => s.FamilyNames).Where(w1 => w1.FamilyName.Equals(w.FamilyName)).Any()).ToList();
        }

        #endregion
    }
}
