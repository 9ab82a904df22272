/*
 * Builds a throwaway library on disk together with the objects needed to read it with the
 * browser's readers. The constructor lays out the temporary folders and points the add-in's
 * settings folder at one of them, so repository tests write there. AddFamily writes family files
 * as XML, Read runs the library reader over them to produce the library XML at XmlPath, and
 * LoadLibrary loads that XML back as Families. AnsweringDialogs, SilentProgress and
 * NoXmlInformationProvider let the readers run with nobody present: every dialog gets Yes,
 * progress calls do nothing, and the information provider throws if called. Dispose removes the
 * whole root folder.
 */
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.RfaReaders;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// A library in a temporary folder: a families folder with stand-in family files
    /// (the Revit stand-in's XML form), a folder for previews, the library XML path, and the
    /// settings folder the add-in writes to. Also the host session and the part 004 readers
    /// wired as the browser wires them, with dialogs and progress answered by the test.
    /// </summary>
    internal sealed class TestLibrary : IDisposable
    {
        public TestLibrary()
        {
            // A GUID in the folder name keeps each instance's files apart from any other test's.
            Root = Path.Combine(Path.GetTempPath(), "dal-" + Guid.NewGuid().ToString("N"));
            FamiliesDir = Path.Combine(Root, "Families");
            ExtraDir = Path.Combine(Root, "Previews");
            SettingsDir = Path.Combine(Root, "Settings");
            XmlPath = Path.Combine(Root, "Library.xml");
            Directory.CreateDirectory(FamiliesDir);
            Directory.CreateDirectory(ExtraDir);
            // Each new TestLibrary re-points the settings folder, which is why the test classes
            // that use it share one xUnit collection.
            UseSettingsFolder();

            Host = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            DocH = new DocumentContainer(Host);
            Dialogs = new AnsweringDialogs();
        }

        public string Root { get; }
        public string FamiliesDir { get; }
        public string ExtraDir { get; }
        public string SettingsDir { get; }
        public string XmlPath { get; }
        public UIApplication Host { get; }
        public DocumentContainer DocH { get; }
        public AnsweringDialogs Dialogs { get; }

        /// <summary>The add-in's settings folder (the product folder given to InitAppDomain) is this library's.</summary>
        public void UseSettingsFolder() => ConfigAppDomain.InitAppDomain("en", SettingsDir, "", "");

        /// <summary>
        /// Describes the library as the repositories and the reader see it: the XML path plus one
        /// families folder and one previews folder. Each call returns a new object with new lists.
        /// </summary>
        public LibraryLocation Location() => new LibraryLocation(XmlPath)
        {
            FamiliesLocations = new List<string> { FamiliesDir },
            ExtraFilesLocations = new List<string> { ExtraDir },
        };

        /// <summary>
        /// Each tuple becomes a Type element with Width and Material values. Width is written with
        /// the invariant culture so 0.9 stays 0.9 under a comma-decimal culture. Width is declared
        /// a type parameter and Material an instance parameter. Backslashes in the relative path
        /// become the platform separator, missing subfolders are created, and the full path is
        /// returned.
        /// </summary>
        public string AddFamily(string relativePath, string categoryName, long categoryId, params (string Type, double Width, string Material)[] types)
        {
            var path = Path.Combine(FamiliesDir, relativePath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var typeElements = string.Concat(types.Select(t =>
                $"<Type Name=\"{t.Type}\"><Value Parameter=\"Width\">{t.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)}</Value>" +
                $"<Value Parameter=\"Material\">{t.Material}</Value></Type>"));
            File.WriteAllText(path,
                $"<RevitDocument Kind=\"Family\"><Category Id=\"{categoryId}\" Name=\"{categoryName}\" />" +
                "<Parameter Name=\"Width\" StorageType=\"Double\" Instance=\"false\" />" +
                "<Parameter Name=\"Material\" StorageType=\"String\" Instance=\"true\" />" +
                typeElements + "</RevitDocument>");
            return path;
        }

        /// <summary>Moves the file's last write time on, as a later save of the file does.</summary>
        public static void Touch(string path, int minutes) =>
            File.SetLastWriteTime(path, File.GetLastWriteTime(path).AddMinutes(minutes));

        /// <summary>
        /// A new reader is built on each call. The family reader and the synchronizer share one
        /// repository factory, one LibraryManager and one progress object, and the same dialogs
        /// answer for all of them.
        /// </summary>
        public LibraryReader Reader()
        {
            var repositoryFactory = new FamiliesXmlLibraryRepositoryFactory();
            var libraryManager = new LibraryManager(DocH, Dialogs);
            var progress = new SilentProgress();
            return new LibraryReader(DocH, new NoXmlInformationProvider(),
                new RfaFamilyReader(DocH, Dialogs, progress, repositoryFactory, libraryManager),
                new RfaFamilySynchronizer(DocH, Dialogs, progress, repositoryFactory, libraryManager),
                Dialogs);
        }

        /// <summary>
        /// The mode chooses what the reader does; these tests use ReadLibrary to create the library
        /// XML. Status defaults to UpToDate, and the XML version comes from SBGlobalConstants.
        /// </summary>
        public RfaReaderResult Read(ReaderMode mode, LibraryStatus status = LibraryStatus.UpToDate) =>
            Reader().Provide(new LibraryReaderArgs(mode, Location(), FamiliesDir, ExtraDir,
                new BrowserLibrariesConfiguration(), status,
                new XmlInformation { Version = EvriTra.Revit.SmartBrowser.SBGlobalConstants.XML_Version, DateCreated = "2026-01-05 9:30" }));

        /// <summary>
        /// Loads the library XML through a repository built for Location(), so it sees whatever the
        /// last Read wrote there.
        /// </summary>
        public Families LoadLibrary() => new FamiliesXmlLibraryRepositoryFactory().Construct(Location()).Load();

        public void Dispose()
        {
            // Cleanup failures are ignored, so a file still held open does not turn a passing test
            // into a failed one.
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    /// <summary>The user answers every question with Yes and reads every message.</summary>
    internal sealed class AnsweringDialogs : IMessageDialogService
    {
        /// <summary>
        /// Every dialog text is recorded here in the order shown, so a test can check which
        /// messages appeared.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult messageType = MessageDialogResult.Ok) => Answer(text);
        public MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Ok) => Answer(text);
        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes) => Answer(text);
        public MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes) => Answer(text);
        public MessageDialogResult ShowOkApplyToAllDialog(string title, string text, MessageDialogResult messageType, string applyToAllKey, int messageId) => Answer(text);

        /// <summary>
        /// Yes is returned even for Ok and Ok-Cancel dialogs, so those callers receive Yes rather
        /// than Ok.
        /// </summary>
        private MessageDialogResult Answer(string text)
        {
            Messages.Add(text);
            return MessageDialogResult.Yes;
        }
    }

    /// <summary>A progress window nobody sees or cancels.</summary>
    internal sealed class SilentProgress : IProgressReportService
    {
        public void Show(string message = null, bool isMarquee = false, IWin32Window owner = null) { }
        public void Hide(bool canceledByUser = false) { }
        public void BringToFront() { }
        public void ProgressMarque() { }
        public void ProgressInit(int count) { }
        public void ProgressNext() { }
        public void SetComment(string comment) { }
        public void ShowCancelButton() { }
        /// <summary>
        /// Reporting the window as not shown and not cancelled lets any caller that polls these run
        /// through to the end.
        /// </summary>
        public bool IsShown() => false;
        public bool WasTerminatedByUser() => false;
    }

    /// <summary>The library information comes with the read; the information form is never asked.</summary>
    internal sealed class NoXmlInformationProvider : IXmlInformationProvider
    {
        public XmlInformation Provide(XmlInformationProviderArgs args) => throw new InvalidOperationException("not asked");
    }
}
