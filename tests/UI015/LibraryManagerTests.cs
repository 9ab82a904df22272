using System.Reflection;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.ProgressBar;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Tests.Common016;
using EvriTra.SmartBrowser.Tests.Dal;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.UI015
{
    /// <summary>
    /// The library manager of the pane the start registered: its view models as the options window
    /// shows them, driven through their commands.
    /// </summary>
    [Collection("ApplicationData")]
    public class LibraryManagerTests : IDisposable
    {
        private readonly string _config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public void Dispose() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);

        /// <summary>The manager of a new user: the add-in's settings folder (under XDG_CONFIG_HOME) is the library's.</summary>
        internal static OptionsMainViewModel Manager(TestLibrary library)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", library.SettingsDir);
            var options = (OptionsMainViewModel)typeof(SmartBrowserMainViewModel)
                .GetField("_localVm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Pane.Open(library.Host));
            options.ViewLoaded();
            return options;
        }

        private static void Create(OptionsMainViewModel options, TestLibrary library, string name)
        {
            ((OptionSelectionViewModel)options.SideOptionsVm).CreateNewLibView.Execute(null);
            options.StorageLibraryLocationText = library.Root;
            options.StorageLibraryNameText = name;
            ((CreateNewLibViewModel)options.SideOptionsVm).NextCommand.Execute(null);
            options.FamiliesLocationText = library.FamiliesDir;
            options.ExtraFilesLocationText = library.ExtraDir;
            ((ConfigureLibraryViewModel)options.SideOptionsVm).NextCommand.Execute(null);
            ((AdditionalInformationViewModel)options.SideOptionsVm).CreateCommand.Execute(null);
            options.BackToMain();
        }

        [Fact]
        public void Libraries_AreCreatedFromAFolderOfFamiliesListedAndRemoved()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.AddFamily(@"Doors\Door B.rfa", "Doors", -2000023, ("1000 x 2100", 1.0, "Ash"));
                library.AddFamily(@"Windows\Window C.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.AddFamily(@"Furniture\Table D.rfa", "Furniture", -2000080, ("1600 x 800", 1.6, "Oak"));
                var options = Manager(library);

                Create(options, library, "Studio");
                Create(options, library, "Second");

                options.ViewLoaded();
                var listed = options.Settings.AvailableLibraries;
                Assert.Equal(new[] { "Studio", "Second" }, listed.Select(l => l.StorageName));
                Assert.All(listed, l => Assert.Equal(4, l.NumbOfElements));
                Assert.True(File.Exists(Path.Combine(library.Root, "Studio.xml")));
                Assert.Contains("Table D", File.ReadAllText(Path.Combine(library.Root, "Second.xml")));

                // The active library (the last created) is managed and removed from the list; the user answers Yes.
                options.MessageService = library.Dialogs;
                ((OptionSelectionViewModel)options.SideOptionsVm).ManageSelectedView.Execute(null);
                options.RemoveLibraryFromList.Execute(null);
                options.ViewLoaded();
                Assert.Equal(new[] { "Studio" }, options.Settings.AvailableLibraries.Select(l => l.StorageName));
            }
        }
    }

    /// <summary>A library of the stand-in cloud server added from the library manager of a signed-in user.</summary>
    [Collection(nameof(CloudServerFixture))]
    public class CloudLibraryManagerTests : IDisposable
    {
        private readonly string _config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly CloudServerFixture _cloud;

        public CloudLibraryManagerTests(CloudServerFixture cloud)
        {
            _cloud = cloud;
        }

        public void Dispose()
        {
            ApiClient.GetInstance().Buckets().Delete(CloudDownloadTests.Studio);
            ApiClient.GetInstance().Logout();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);
        }

        [Fact]
        public void CloudLibrary_IsDownloadedAndAddedToTheSettings()
        {
            _cloud.SignIn();
            using (var source = new TestLibrary())
            using (var library = new TestLibrary())
            {
                source.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                source.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                source.Read(ReaderMode.ReadLibrary);
                CloudDownloadTests.PutBucket(_cloud, source);
                var options = LibraryManagerTests.Manager(library);
                ((OptionSelectionViewModel)options.SideOptionsVm).LoadExistingLibView.Execute(null);
                ((LibrarySelectionForLoadViewModel)options.NavigationVm).ConnectCloudFromCloudCommand.Execute(null);
                var download = (LoadExistingCloudLibraryViewModel)options.SideOptionsVm;
                download.SelectedBucket = download.Buckets.Single(b => b.name == "Studio");
                download.StorageDirectory = library.FamiliesDir;

                // The Load command's work, without the progress window it opens first: under Mono a window
                // is shown and hidden only from the thread that made it, and the work runs on a worker
                // thread, which makes its own window (and leaves it, closed here).
                Progress.Hide(true);
                ((Task)typeof(LoadExistingCloudLibraryViewModel).GetMethod("ConnectToCloud", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(download, new object[] { null })).Wait();
                Progress.Hide(true);

                options.ViewLoaded();
                var added = Assert.Single(options.Settings.AvailableLibraries);
                Assert.Equal(("Studio", CloudDownloadTests.Studio, 2), (added.StorageName, added.ID, added.NumbOfElements));

                // Its information fills the location and families texts; a group with no library
                // then leaves no active library and no locations.
                options.IsCloud = true;
                options.GetLibraryInformation(new XmlInformationProviderArgs(added.StorageLocation));
                Assert.Equal((added.StorageDirectory, library.FamiliesDir), (options.StorageLibraryLocationText, options.FamiliesLocationText));
                options.ActiveCloudLocation = added;
                options.StorageCloudNameText = "Other";
                options.SelectedCloudLibraryLocations = new GroupedLibraryLocationViewModel("Empty", new List<LibraryLocation>());
                Assert.Null(options.ActiveCloudLocation);
                Assert.Empty(options.FamiliesLocations);
            }
        }
    }
}
