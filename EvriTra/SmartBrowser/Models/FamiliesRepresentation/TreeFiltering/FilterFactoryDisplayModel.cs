using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// A grouping level the tree organizer offers: its factory, its name, where it comes from and
    /// whether the user chose it.
    /// </summary>
    public class FilterFactoryDisplayModel : BindableBase
    {
        private bool _use;

        public FilterFactoryDisplayModel(string guid, string name, IFilterFactory<oFamily> factory, FilterSource source)
        {
            GUID = guid;
            Name = name;
            Factory = factory;
            Source = source;
        }

        public string GUID { get; }

        public string Name { get; }

        public IFilterFactory<oFamily> Factory { get; }

        public FilterSource Source { get; }

        public bool Use
        {
            get => _use;
            set => SetProperty(ref _use, value);
        }
    }
}
