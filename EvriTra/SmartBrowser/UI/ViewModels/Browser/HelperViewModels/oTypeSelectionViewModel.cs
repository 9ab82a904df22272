/*
 * Wraps an oType with a selectable flag, exposing its name, family name and family path as
 * read-only values and storing the flag through SetProperty.
 */
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Wpf.Extensions.Base;
using System;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels
{
    public class oTypeSelectionViewModel : BindableBase
    {
        private oType _type;
        private bool _isSelected;

        public oType Type => _type;

        public bool IsSelected { 
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Yields null when the constructor was given a null type.
        /// </summary>
        public string Name => _type?.Name;

        public string FamilyName => _type?.Family.FamilyName;

        public string FamilyPath => _type?.Family.Path;

        /// <summary>
        /// Stores the type as given, and IsSelected starts as false.
        /// </summary>
        public oTypeSelectionViewModel(oType type)
        {
            _type = type;
        }
    }
}
