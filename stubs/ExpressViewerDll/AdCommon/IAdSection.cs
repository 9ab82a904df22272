// Stand-in for the DWF viewer's AdCommon interop: one section (sheet or model view) of a document.
namespace AdCommon
{
    public interface IAdSection
    {
        string Title { get; }
    }

    internal class AdSection : IAdSection
    {
        public AdSection(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public override string ToString() => Title;
    }
}
