using System.Windows;
using System.Windows.Controls;

namespace EvriTra.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Asks for one text value: a caption (labelValue), the value box (tbValue) and OK/Cancel.
    /// ShowDialog gives true on OK, and UserValue then holds the trimmed text.
    /// </summary>
    public class GetValue : Window
    {
        public Label labelValue;
        public TextBox tbValue;
        private readonly bool _selectValueOnLoad;

        public GetValue()
            : this(false)
        {
        }

        public GetValue(bool selectValueOnLoad)
        {
            _selectValueOnLoad = selectValueOnLoad;
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            labelValue = new Label();
            tbValue = new TextBox { Margin = new Thickness(5) };
            Button buttonOK = new Button { Content = Ac.Mui.Localization.GetString("buttonOK"), IsDefault = true, Width = 80, Margin = new Thickness(5) };
            Button buttonCancel = new Button { Content = Ac.Mui.Localization.GetString("buttonCancel"), IsCancel = true, Width = 80, Margin = new Thickness(5) };
            buttonOK.Click += (s, e) => DialogResult = true;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(buttonOK);
            buttons.Children.Add(buttonCancel);
            StackPanel panel = new StackPanel();
            panel.Children.Add(labelValue);
            panel.Children.Add(tbValue);
            panel.Children.Add(buttons);
            Content = panel;
            Loaded += GetValue_Loaded;
        }

        public string UserValue
        {
            get { return tbValue.Text.Trim(); }
        }

        private void GetValue_Loaded(object sender, RoutedEventArgs e)
        {
            tbValue.Focus();
            if (_selectValueOnLoad)
            {
                tbValue.SelectAll();
            }
        }
    }
}
