/*
 * Describes a material by UID, name, id and source document path; Id defaults to -1 and the
 * strings to null.
 */
namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    public class MaterialInfo
    {
        public string UID { get; set; } = null;
        public string Name { get; set; } = null;
        public long Id = -1;
        public string DocumentFromPath { get; set; } = null;
    }
}
