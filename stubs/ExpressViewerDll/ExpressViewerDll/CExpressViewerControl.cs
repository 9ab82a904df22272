// Stand-in for the DWF viewer's ExpressViewerDll interop: the viewer behind the ActiveX control.
// It renders nothing: a document is a file path (or an address, which it does not fetch) with one
// section named after the file; the document type stays unknown (null).
using System.IO;
using AdCommon;

namespace ExpressViewerDll
{
    public class CExpressViewerControl : IAdECompositeViewer
    {
        private string _sourcePath = string.Empty;
        private AdCollection _sections = new AdCollection();

        /// <summary>Raised when the document, the section or a command changes what is shown.</summary>
        public event EventHandler Changed;

        public bool ToolbarVisible { get; set; } = true;

        public object Section { get; set; }

        public object Sections => _sections;

        public string SourcePath
        {
            get => _sourcePath;
            set
            {
                _sourcePath = value ?? string.Empty;
                _sections = new AdCollection();
                Section = null;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public object DocumentType => null;

        public string LastCommand { get; private set; }

        public void NavigateToUrl(string url) => SourcePath = url;

        /// <summary>Reads the document; a local file that does not exist fails as in the viewer.</summary>
        public void WaitForDocumentLoaded()
        {
            _sections = new AdCollection();
            if (_sourcePath.Length == 0)
                return;
            bool isAddress = _sourcePath.Contains("://");
            if (!isAddress && !File.Exists(_sourcePath))
                throw new FileNotFoundException("The document could not be opened.", _sourcePath);
            string name = _sourcePath.TrimEnd('/', '\\').Split('/', '\\').Last();
            _sections.Add(new AdSection(Path.GetFileNameWithoutExtension(name)));
            Section = _sections[0];
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void WaitForSectionLoaded()
        {
            // A section given by its title (as the viewer's callers pass it) is looked up.
            if (Section is string title)
                Section = _sections.Cast<IAdSection>().FirstOrDefault(s => s.Title == title);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void ExecuteCommand(string command)
        {
            LastCommand = command;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
