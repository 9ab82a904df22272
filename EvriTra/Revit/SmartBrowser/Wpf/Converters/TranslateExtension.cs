/*
 * Supplies localized strings to WPF in two ways. As a XAML markup extension, it looks up a fixed
 * Key, optionally with a DefaultValue, and appends Postfix. As a one-way value converter, it uses
 * the bound value itself as the lookup key.
 */
using Ac.Mui;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvriTra.Revit.SmartBrowser.Wpf.Converters
{
    public class TranslateExtension : MarkupExtension, IValueConverter
    {
        private string _key;
        private string _postfix = "";
        private string _defaultValue;

        public TranslateExtension()
        {
        }

        public TranslateExtension(string key, string defaultValue)
        {
            _key = key; _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key { get => _key; set => _key = value; }

        [ConstructorArgument("postfix")]
        public string Postfix { get => _postfix; set => _postfix = value; }

        [ConstructorArgument("defaultValue")]
        public string DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        /// <summary>
        /// A non-null DefaultValue picks the two-argument lookup, so the default goes along with
        /// the key; otherwise the key is looked up alone. Postfix is appended in both cases.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        => _defaultValue != null ? (Localization.GetString(_key, _defaultValue) + _postfix) : Localization.GetString(_key) + _postfix;

        /// <summary>
        /// Both value and parameter must be non-null, because ToString is called on each; parameter
        /// serves as the default text for the lookup.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => Localization.GetString(value.ToString(), parameter.ToString());



        /// <summary>
        /// Converting back always throws, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
