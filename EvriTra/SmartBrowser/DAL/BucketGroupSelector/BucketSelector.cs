/*
 * View model for the list of bucket groups, each a label, query filter and id, that the browser
 * can switch between, and for the selected one. The constructor always adds the local group and
 * selects it. Site browsers also get the public group and subscribe to login and logout events.
 * Login appends a favorites group and one group per cloud workspace. Logout resets the selection
 * and trims the list back to its first two entries. IsView and IsLocal compare the selected
 * group's id.
 */
using EvriTra.Wpf.Extensions.Base;
using System.Collections.ObjectModel;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Events;
using System.Linq;
using Prism.Events;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Models;

namespace EvriTra.SmartBrowser.DAL.BucketGroupSelector
{
    public class BucketSelector : ViewModelBase
    {
        private SmartBrowserType _browserType = SmartBrowserType.MyFamilies;
        private ObservableCollection<BucketGroup> _groups = new ObservableCollection<BucketGroup>();
        private BucketGroup _selectedBucket;

        /// <summary>
        /// Custom property.
        /// </summary>
        public SmartBrowserType BrowserType
        {
            get { return _browserType; }
            set { SetProperty(ref _browserType, value); }
        }

        /// <summary>
        /// Custom property.
        /// </summary>
        public ObservableCollection<BucketGroup> Groups
        {
            get { return _groups; }
            set { SetProperty(ref _groups, value); }
        }

        /// <summary>
        /// Custom property.
        /// </summary>
        public BucketGroup SelectedBucket
        {
            get { return _selectedBucket; }
            set { SetProperty(ref _selectedBucket, value); }
        }

        private WorkspaceClient _workspaceClient = WorkspaceClient.GetInstance();
        private IEventAggregator _eventAggregator;

        public BucketSelector(SmartBrowserType browserType, IEventAggregator eventAggregator)
        {
            _browserType = browserType;
            _eventAggregator = eventAggregator;

            _groups.Add(new BucketGroup(SmartBrowserMui.GetString("labelLocalLibraries", WorkspaceConstants.LocalWorkspaceLabel),
                WorkspaceConstants.LocalWorkspaceFilter, WorkspaceConstants.LocalWorkspaceId));
            // Selecting straight after the first add gives IsView and IsLocal a selection to read
            // from construction on.
            SetLocalFirst();

            if (_browserType == SmartBrowserType.Site)
            {
                _groups.Add(new BucketGroup(SmartBrowserMui.GetString("labelPublicLibraries", WorkspaceConstants.PublicLibrariesLabel),
                    WorkspaceConstants.PublicLibrariesFilter, WorkspaceConstants.PublicLibrariesId));


                // Only Site browsers subscribe, so for other types the list keeps just the local
                // group and the logout trim never runs through this path.
                _eventAggregator.GetEvent<OnLoginEvent<Common.Cloud.Models.User>>().Subscribe(PostLogin);
                _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(RemoveWorkspacesOnLogout);
            }
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        private void PostLogin(Common.Cloud.Models.User user)
        {
            _groups.Add(new BucketGroup(WorkspaceConstants.FavoriteWorkspaceLabel,
                WorkspaceConstants.FavoriteWorkspaceFilter, WorkspaceConstants.FavoriteWorkspaceId));
          
            var workspaces = Common.Cloud.Utilities.BucketUtility.GetWorkspaces();

            foreach (var workspace in workspaces)
            {
                // Each workspace's query is "workspace=" followed by its id, and the id doubles as
                // the group id.
                _groups.Add(new BucketGroup(workspace.name, "workspace=" + workspace._id, workspace._id));
            }
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public void RemoveWorkspacesOnLogout()
        {
            // The selection moves to the local group before trimming, so the selected item is not
            // one of the groups about to be removed.
            SetLocalFirst();

            // Indices 0 and 1 hold the local and public groups. For example, with favorites and
            // three workspaces Count is 6, indices 5 down to 2 are removed, and two remain.
            // Walking backwards keeps the indices that are still to be removed valid.
            for (int i = _groups.Count - 1; i >= 2; i--)
            {
                _groups.RemoveAt(i);
            }
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public void SetLocalFirst()
        {
            // FirstOrDefault yields null on an empty list, and IsView and IsLocal dereference
            // SelectedBucket without a check.
            SelectedBucket = Groups.FirstOrDefault();
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public bool IsView(string view)
        {
            // Plain string equality against the selected group's id, so the comparison is ordinal
            // and case-sensitive.
            return view == SelectedBucket.id;
        }

        /// <summary>
        /// Custom property.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                return SelectedBucket.id == WorkspaceConstants.LocalWorkspaceId;
            }
        }
    }
}
