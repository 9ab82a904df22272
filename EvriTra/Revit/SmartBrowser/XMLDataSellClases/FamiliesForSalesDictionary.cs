/*
 * Holds a file's name, its path and a copy flag. The parameterless constructor leaves both strings
 * empty and copy false.
 */
namespace EvriTra.Revit.SmartBrowser.XMLDataSellClases
{
    public class FamiliesForSalesDictionary
    {
        public string fileName = string.Empty;
        public string filePath = string.Empty;
        public bool copy;
        
        public FamiliesForSalesDictionary()
        {
        }
        
        public FamiliesForSalesDictionary(string fileName, string filePath, bool copy)
        {
            this.fileName = fileName;
            this.filePath = filePath;
            this.copy = copy;
        }
    }
}
