/*
 * Holds the result of one read as a ReadStatus and an optional message, both set once; the
 * constructor never assigns LibraryFamilies.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
   public class RfaReaderResult
    {
        public ReadStatus State { get; private set; }

        public Families LibraryFamilies { get; private set; }

        public string Message { get; private set; }

        public RfaReaderResult(ReadStatus state, string message = null)
        {
            State = state;
            Message = message;
        }

    }
}
