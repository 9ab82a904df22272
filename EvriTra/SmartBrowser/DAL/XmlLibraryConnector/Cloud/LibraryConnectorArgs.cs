/*
 * Names the bucket to download and the folder path to download it to.
 */
namespace EvriTra.SmartBrowser.DAL.XmlLibraryConnector.Cloud
{
    public class LibraryConnectorArgs
    {
        public string BucketId { get; set; }
        public string OutputPath { get; set; }
    }
}
