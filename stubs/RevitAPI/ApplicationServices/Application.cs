// Stand-in for the host's RevitAPI (Autodesk.Revit.ApplicationServices.Application): the session that
// opens documents. Opening reads nothing of the file yet: the document keeps its path and kind.
namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public class Application
    {
        public string VersionNumber { get; set; } = "2024";

        public Document OpenDocumentFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The file does not exist.", fileName);
            return new Document
            {
                PathName = Path.GetFullPath(fileName),
                Title = Path.GetFileNameWithoutExtension(fileName),
                IsFamilyDocument = string.Equals(Path.GetExtension(fileName), ".rfa", StringComparison.OrdinalIgnoreCase),
            };
        }
    }
}
