// Stand-in for the host's RevitAPI (Autodesk.Revit.ApplicationServices.Application): opens
// documents from the stand-in's file form (DB/FamilyFile.cs) and keeps the open ones.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public readonly DocumentSet Documents = new DocumentSet();

        public string VersionNumber { get; set; } = "2024";
        public string LoginUserId { get; set; } = "";

        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        /// <summary>Opens a family or project file; an open document of the same path is returned as is.</summary>
        public Document OpenDocumentFile(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new System.IO.FileNotFoundException($"The file '{path}' does not exist.", path);

            path = System.IO.Path.GetFullPath(path);
            var open = Documents.FirstOrDefault(d => string.Equals(d.PathName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null) return open;

            var document = FamilyFile.Read(path);
            document.Application = this;
            Documents.Add(document);
            return document;
        }

        public IList<Document> GetOpenDocuments() => Documents.ToList();

        /// <summary>The journal of the session; the stand-in records none.</summary>
        public string RecordingJournalFilename { get; set; } = "";

        /// <summary>The shared-parameter file the session uses.</summary>
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>Opens SharedParametersFilename; null when it is not set or does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !System.IO.File.Exists(SharedParametersFilename))
                return null;
            return DefinitionFile.Read(SharedParametersFilename);
        }
    }

    /// <summary>The open documents of the session.</summary>
    public class DocumentSet : List<Document>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
