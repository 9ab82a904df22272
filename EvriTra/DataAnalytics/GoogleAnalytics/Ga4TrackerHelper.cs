/*
 * Tracks user interaction with WPF windows and dockable panes and reports it as named analytics
 * events. One tracker per window or pane id is kept in a static concurrent dictionary. On every
 * layout pass a tracker walks its control's visual tree and subscribes to buttons, toggle buttons
 * and combo boxes it has not seen before. When one fires, the handler builds an event name from
 * the control and its logical parents and context text from window title, selected list item,
 * selected tabs and enclosing header, cleans both with FormatName, and passes them to
 * Ga4Helper.SendSuccessEventToGa. Window trackers dispose themselves shortly after the window
 * closes; pane trackers have no such hook.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Primitives = System.Windows.Controls.Primitives;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

public partial class Ga4TrackerHelper : IDisposable {
    /// <summary>
    /// Keyed by the window object itself or by a pane id string; Dispose removes entries from a
    /// delayed continuation, not only from the UI thread.
    /// </summary>
    private static readonly ConcurrentDictionary<object, Ga4TrackerHelper> _windowTrackers = new();

    /// <summary>
    /// Starts as this tracker and is switched by GetActiveWindow to the tracker of whichever
    /// registered window is active; context lookups read that tracker's window and element
    /// snapshot.
    /// </summary>
    private Ga4TrackerHelper _activeGa4Tracker;
    private ContentControl _window;
    /// <summary>
    /// Controls already subscribed, so repeated layout passes never attach a second handler to the
    /// same control.
    /// </summary>
    private HashSet<FrameworkElement> _trackedElements;
    /// <summary>
    /// Every FrameworkElement in the control's visual tree as of the last layout pass; it is empty
    /// until the first pass runs.
    /// </summary>
    private List<FrameworkElement> _windowElements;
    /// <summary>
    /// When true, OwnerInfo is appended to the context text of each event.
    /// </summary>
    private bool _addOwner;

    /// <summary>
    /// The dictionary key: the window for windows, the pane id for panes.
    /// </summary>
    public object WindowKey { get; private set; }

    /// <summary>
    /// Static and shared by all trackers: each handler overwrites it, and SendEvent and Dispose
    /// reset it to empty.
    /// </summary>
    public static string AdditionalInfo { get; set; } = "None";
    public static string OwnerInfo { get; set; } = "";

    /// <summary>
    /// Leaves every field null and registers nothing.
    /// </summary>
    public Ga4TrackerHelper() {
    }

    public Ga4TrackerHelper(ContentControl window, bool addOwner) {
        _window = window;
        _trackedElements = [];
        _windowElements = [];
        _addOwner = addOwner;
        WindowKey = window;
        // A new tracker points at itself until GetActiveWindow finds another registered window.
        _activeGa4Tracker = this;
    }

    /// <summary>
    /// At most one tracker per window: a repeat call for a registered window does nothing, so the
    /// first addOwner value stays.
    /// </summary>
    public static void AttachGATrakcingToWindow(ContentControl window, bool addOwner = false) {
        if (!_windowTrackers.ContainsKey(window)) {
            var newGATracker = new Ga4TrackerHelper(window, addOwner);
            _windowTrackers[window] = newGATracker;
            if (window != null) {
                newGATracker.AttachElementTracking();
            }

            // Has effect only when the control is a Window.
            newGATracker.DisposeGAHelperOnWindowClose();
        }
    }

    /// <summary>
    /// Keyed by paneId rather than by the content, so the same content under two ids gets two
    /// trackers; the entry stays until Dispose is called.
    /// </summary>
    public static void AttachGATrakcingToDockablePane(string paneId, ContentControl content, bool addOwner = false) {
        if (!_windowTrackers.ContainsKey(paneId)) {
            var newGATracker = new Ga4TrackerHelper(content, addOwner);
            // Replaces the key set by the constructor so that Dispose removes the paneId entry.
            newGATracker.WindowKey = paneId;
            _windowTrackers[paneId] = newGATracker;
            if (content != null) {
                newGATracker.AttachElementTracking();
            }
        }
    }

    /// <summary>
    /// LayoutUpdated fires after each layout pass, so controls created later, for example when a
    /// template is applied or a tab is opened, are picked up on a later pass.
    /// </summary>
    private void AttachElementTracking() {
        _activeGa4Tracker._window.LayoutUpdated += (sender, e) => {
            // Rebuilt in full on every pass, a whole-tree walk each time.
            _windowElements = FindElements<FrameworkElement>(_window).ToList();
            foreach (var element in _windowElements) {
                try {
                    if (!_trackedElements.Contains(element)) {
                        if (element is Button) {
                            _trackedElements.Add(element);
                            (element as Button).Click += GATrackButtonClick;
                        }
                        else if (element is Primitives.ToggleButton) {
                            // CheckBox and RadioButton derive from ToggleButton and land in this
                            // branch.
                            _trackedElements.Add(element);
                            (element as Primitives.ToggleButton).Click += GATrackToggleButtonChecked;
                        }
                        else if (element is ComboBox) {
                            _trackedElements.Add(element);
                            (element as ComboBox).SelectionChanged += GATrackComboBoxSelection;
                        }
                    }
                }
                catch {
                    // An exception on one element skips it and the walk goes on with the rest.
                    continue;
                }
            }
        };
    }

    private void DisposeGAHelperOnWindowClose() {
        if (_activeGa4Tracker._window is Window) {
            (_activeGa4Tracker._window as Window).Closed += (sender, e) => {
                // Dispose runs on a continuation about 100 ms after Closed, not inside the Closed
                // handler.
                Task.Delay(100).ContinueWith(_ => {
                    Dispose();
                });
            };
        }
    }

    public void GATrackButtonClick(object sender, RoutedEventArgs e) {
        GetActiveWindow();
        var button = sender as Button;
        var sourceWindowTitle = GetSourceWindowTitle(button);
        var sourceListTitle = GetSourceListTitle(button);
        var sourceTabTitle = GetSourceTabTitle(button);
        // The parent chain is joined without separators, so only its last dotted segment survives.
        // For example Button → StackPanel → a root whose DataContext text is "MyApp.SettingsVM"
        // gives "...StackPanelMyApp.SettingsVM", then "SettingsVM", then "Settings" once "VM" is
        // removed; with "SaveBtn" the event is "SettingsSaveBtn".
        var sourceParent = FormatParentName(GetSourceParent(sender) ?? "");
        var sourceParentHeader = GetSourceParentHeader(button);
        var buttonName = FormatButtonName(button);
        var eventName = $"{sourceParent}{buttonName}";
        eventName = FormatName(eventName);
        // Parts are concatenated with no separator: window title, selected list item, selected tab
        // headers, nearest header.
        AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";
        if (_activeGa4Tracker._addOwner) {
            AdditionalInfo += OwnerInfo;
        }
        AdditionalInfo = FormatName(AdditionalInfo);
        // Context that is empty after cleaning is reported as "None".
        AdditionalInfo = string.IsNullOrEmpty(AdditionalInfo) ? "None" : AdditionalInfo;
        SendEvent(eventName, AdditionalInfo);
    }

    public void GATrackToggleButtonChecked(object sender, RoutedEventArgs e) {
        GetActiveWindow();
        // Toggle buttons inside a ComboBox template are skipped; selections there are reported by
        // the combo box handler.
        if ((sender as FrameworkElement).TemplatedParent is ComboBox) {
            return;
        }

        var toggleButton = sender as Primitives.ToggleButton;
        var sourceWindowTitle = GetSourceWindowTitle(toggleButton);
        var sourceListTitle = GetSourceListTitle(toggleButton);
        var sourceTabTitle = GetSourceTabTitle(toggleButton);
        var sourceParent = FormatParentName(GetSourceParent(sender) ?? "");
        var sourceParentHeader = GetSourceParentHeader(toggleButton);
        var toggleButtonName = FormatToggleButtonName(toggleButton);
        var eventName = $"{sourceParent}{toggleButtonName}";
        eventName = FormatName(eventName);
        AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";
        // Reads this tracker's own flag, while the button and combo box handlers read the flag of
        // _activeGa4Tracker.
        if (_addOwner) {
            AdditionalInfo += OwnerInfo;
        }
        AdditionalInfo = FormatName(AdditionalInfo);
        AdditionalInfo = string.IsNullOrEmpty(AdditionalInfo) ? "None" : AdditionalInfo;
        SendEvent(eventName, AdditionalInfo);
    }

    public void GATrackComboBoxSelection(object sender, RoutedEventArgs e) {
        GetActiveWindow();
        var comboBox = sender as ComboBox;
        // Only selections made while the drop-down is open are reported; changes made while it is
        // closed, such as from code, send nothing.
        if (comboBox.IsDropDownOpen) {
            var sourceWindowTitle = GetSourceWindowTitle(comboBox);
            var sourceListTitle = GetSourceListTitle(comboBox);
            var sourceTabTitle = GetSourceTabTitle(comboBox);
            var sourceParentHeader = GetSourceParentHeader(comboBox);
            var comboBoxName = FormatComboBoxName(comboBox);
            var comboBoxValue = GetComboBoxSelectedValue(comboBox);
            // For example a box named "ThemeComboBox" with selected value "Dark" gives
            // "ThemeCoBxDark".
            var eventName = $"{comboBoxName}{comboBoxValue}";
            eventName = FormatName(eventName);
            AdditionalInfo = $"{sourceWindowTitle}{sourceListTitle}{sourceTabTitle}{sourceParentHeader}";
            if (_activeGa4Tracker._addOwner) {
                AdditionalInfo += OwnerInfo;
            }
            AdditionalInfo = FormatName(AdditionalInfo);
            AdditionalInfo = string.IsNullOrEmpty(AdditionalInfo) ? "None" : AdditionalInfo;
            SendEvent(eventName, AdditionalInfo);
        }
    }

    private string GetSourceWindowTitle(FrameworkElement element) {
        var windowTitle = string.Empty;

        if (_activeGa4Tracker._window != null) {
            // Uses the title of the Window that FindVisualParent returns for the element.
            windowTitle = FindVisualParent<System.Windows.Window>(element)?.Title ?? string.Empty;
        }

        return windowTitle;
    }

    private string GetSourceTabTitle(FrameworkElement element) {
        string tabTitle = string.Empty;
        if (_activeGa4Tracker._window != null) {
            // Every selected TabItem in the active window's snapshot counts, not only those above
            // the element. The snapshot is in depth-first order, so the reverse loop puts inner
            // tabs first: outer "Settings" with inner "General" gives "GeneralSettings".
            var tabItems = FindElementsInActiveWindow<TabItem>().Where(x => x.IsSelected).ToList();
            for (int i = tabItems.Count - 1; i >= 0; i--) {
                // A non-empty string header is used as is; otherwise the header object's
                // DisplayName property is used, or nothing.
                if (tabItems[i]?.Header is string && tabItems[i]?.Header.ToString() != "") {
                    tabTitle += tabItems[i]?.Header;
                }
                else {
                    tabTitle += GetPropertyValue<string>(tabItems[i]?.Header, "DisplayName") ?? string.Empty;
                }
            }
        }

        return tabTitle;
    }

    private string GetSourceListTitle(FrameworkElement element) {
        var listTitle = string.Empty;
        if (_activeGa4Tracker._window != null) {
            // The first selected ListViewItem anywhere in the active window; its content's Name
            // property is the title.
            var selected = FindElementsInActiveWindow<ListViewItem>()
                .FirstOrDefault(x => x.IsSelected);
            listTitle = GetPropertyValue<string>(selected?.Content, "Name") ?? string.Empty;
        }

        return listTitle;
    }

    /// <summary>
    /// Walks up logical parents, prefixing each element's full type name to the result from its
    /// parent.
    /// </summary>
    private string GetSourceParent(object element, int parentLevel = 0) {
        var parentName = $"{element?.GetType()}";
        if (element is FrameworkElement frameworkElement) {
            if (frameworkElement.Parent != null) {
                parentName += $"{GetSourceParent(frameworkElement.Parent, parentLevel + 1)}";
            }
            else if (frameworkElement.DataContext != null) {
                // At the top of the logical tree, the element's type name is replaced by its
                // DataContext text.
                parentName = frameworkElement.DataContext.ToString();
            }
        }

        return parentName;
    }

    private string GetSourceParentHeader(FrameworkElement element) {
        string headerName = string.Empty;
        // Header of the nearest HeaderedContentControl ancestor, such as a GroupBox, Expander or
        // TabItem.
        var parentWithHeaderAndContent = FindVisualParent<HeaderedContentControl>(element);
        if (parentWithHeaderAndContent is not null) {
            headerName = parentWithHeaderAndContent.Header?.ToString() ?? string.Empty;
        }

        return headerName;
    }

    public static string FormatButtonName(Button button) {
        // Content "Save File" gives "SaveFileBtn", and a name "okButton" gives "okBtn". With
        // neither, the text of the first Label or TextBlock inside is used. "Btn" is added only if
        // missing.
        string eventName = button.Content is string ? (button.Content as string) + "Btn" : button.Name;
        if (string.IsNullOrEmpty(eventName)) {
            eventName = GetChildText(button);
        }
        eventName = eventName.Replace(" ", "");
        eventName = eventName.Replace("Button", "Btn");
        eventName = eventName.Replace("button", "Btn");
        if (!eventName.Contains("Btn")) {
            eventName += "Btn";
        }
        return eventName;
    }

    private string FormatToggleButtonName(Primitives.ToggleButton toggleButton) {
        string eventName = toggleButton.Content is string ? toggleButton.Content as string : toggleButton.Name;
        eventName = eventName.Replace(" ", "");
        if (eventName == null || eventName == "") {
            // An empty name falls back to the DataContext's Name property.
            eventName = GetPropertyValue<string>(toggleButton.DataContext, "Name") ?? string.Empty;
        }
        if (toggleButton is CheckBox) {
            eventName = eventName.Replace("CheckBox", "Chk");
            eventName = eventName.Replace("checkBox", "Chk");
            if (!eventName.Contains("Chk")) {
                eventName += "Chk";
            }
            // An unchecked box turns "Chk" into "UnChk", for example "ShowGridChk" becomes
            // "ShowGridUnChk"; a null IsChecked state keeps "Chk".
            if (toggleButton.IsChecked == false) {
                eventName = eventName.Replace("Chk", "UnChk");
            }
        }
        else {
            // Non-CheckBox toggles, such as a RadioButton, always get the "Tgl" suffix.
            eventName += "Tgl";
        }
        return eventName;
    }

    private string FormatComboBoxName(ComboBox comboBox) {
        // Uses only the control's Name: "themeComboBox" gives "themeCoBx", and an unnamed box
        // gives just "CoBx".
        string eventName = comboBox.Name;
        eventName = eventName.Replace(" ", "");
        eventName = eventName.Replace("ComboBox", "CoBx");
        eventName = eventName.Replace("comboBox", "CoBx");
        if (!eventName.Contains("CoBx")) {
            eventName += "CoBx";
        }
        return eventName;
    }

    /// <summary>
    /// Tries the properties in a fixed order and keeps the first non-empty string, then falls back
    /// to the item's ToString. With no selection, ToString throws, the exception is caught, and no
    /// value is returned.
    /// </summary>
    private string GetComboBoxSelectedValue(ComboBox comboBox) {
        var selectedValue = "";
        var selected = comboBox.SelectedItem;
        selectedValue = GetPropertyValue<string>(selected, "Name");
        if (string.IsNullOrEmpty(selectedValue)) {
            selectedValue = GetPropertyValue<string>(selected, "DisplayName");
        }
        if (string.IsNullOrEmpty(selectedValue)) {
            selectedValue = GetPropertyValue<string>(selected, "ConfigurationName");
        }
        if (string.IsNullOrEmpty(selectedValue)) {
            selectedValue = GetPropertyValue<string>(selected, "Description");
        }
        if (string.IsNullOrEmpty(selectedValue)) {
            selectedValue = GetPropertyValue<string>(selected, "Value");
        }
        if (string.IsNullOrEmpty(selectedValue)) {
            selectedValue = GetPropertyValue<string>(selected, "ValueKPROP");
        }
        if (string.IsNullOrEmpty(selectedValue)) {
            try {
                return selected.ToString();

            }
            catch { }
        }
        return selectedValue;
    }

    public static string FormatParentName(string parent) {
        // Keeps the text after the last dot: "MyApp.Views.MainView" gives "MainView", then "Main".
        return FormatName(parent.Split('.').LastOrDefault() ?? "");
    }

    /// <summary>
    /// Fixed fragments go first, then a regex removes "View" unless followed by "s", then "VM",
    /// punctuation, whitespace and "command". For example "Main_View (1)" becomes "Main_ (1)" and
    /// then "Main1".
    /// </summary>
    public static string FormatName(string name) {
        return Regex.Replace(name
            .Replace("TreeViewNodeProvider", "")
            .Replace("DisplayNameKey", "")
            .Replace("CustomConnectionBase", "")
            .Replace("RuleParameterExtended", "")
            .Replace("NameIRuleParameterProviderExtended", "")
            .Replace("ScrollerWINDOWWIDTH", "")
            .Replace("String", "")
            .Replace("TextNotes", "")
            .Replace("VConnectionsrule", ""), "View(?!s)", "") //Remove "View" from parent names not "Views"
            .Replace("VM", "")
            .Replace("__", "")
            .Replace("_", "")
            .Replace("-", "")
            .Replace("[", "")
            .Replace("]", "")
            .Replace("(", "")
            .Replace(")", "")
            .Replace("/", "")
            .Replace("|", "")
            .Replace(" ", "")
            .Replace("  ", "")
            .Replace("\n", "")
            .Replace("\r", "")
            .Replace("$", "")
            .Replace("command", "")
            .Replace("Command", "");
    }

    /// <summary>
    /// "cSaveCommand" becomes "cSave", loses its leading lowercase "c" to give "Save", and ends as
    /// "SaveCmd".
    /// </summary>
    public static string FormatCommandName(string name) {
        name = FormatName(name);
        if (name.StartsWith("c")) {
            name = name[1..];
        }

        if (!name.EndsWith("Cmd")) {
            name += "Cmd";
        }

        return name;
    }

    private void SendEvent(string eventName, string additionalInfo) {
        Ga4Helper.SendSuccessEventToGa(eventName, additionalInfo);
        // Clears the shared context so that the next event starts empty.
        AdditionalInfo = "";
    }

    /// <summary>
    /// Calls Ga4Helper.SendEvents before clearing fields. The dictionary entry is removed last,
    /// which works because Dispose(bool) leaves WindowKey set.
    /// </summary>
    public void Dispose() {
        Ga4Helper.SendEvents();
        Dispose(true);
        GC.SuppressFinalize(this);
        _ = _windowTrackers.Remove(WindowKey, out _);
    }


    protected virtual void Dispose(bool disposing) {
        if (disposing) {
            // Clears the fields of this tracker.
            _window = null;
            _trackedElements = null;

            // AdditionalInfo is static, so this resets it for every tracker.
            AdditionalInfo = "";
        }
    }

    /// <summary>
    /// Reads a public instance property by name through reflection.
    /// </summary>
    private static T GetPropertyValue<T>(object obj, string propName) {
        // A null object or a missing property gives the type's default value; a property whose
        // value is not a T also gives the type's default value.
        return obj?.GetType().GetProperty(propName)?.GetValue(obj, null) is T value ? value : default;
    }

    /// <summary>
    /// Lazy, depth-first, parent before children: each child is yielded before its own descendants.
    /// </summary>
    private IEnumerable<T> FindElements<T>(DependencyObject parent) where T : DependencyObject {
        if (parent == null) {
            yield break;
        }

        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T typedChild) {
                yield return typedChild;
            }

            foreach (var foundChild in FindElements<T>(child)) {
                yield return foundChild;
            }
        }
    }

    /// <summary>
    /// Reads the active tracker's last layout snapshot, not a fresh walk.
    /// </summary>
    private IEnumerable<T> FindElementsInActiveWindow<T>() {
        return _activeGa4Tracker._windowElements.OfType<T>();
    }

    /// <summary>
    /// Returns the text of the first Label or TextBlock found depth-first, or empty if none is
    /// found.
    /// </summary>
    private static string GetChildText(FrameworkElement parent) {
        if (parent == null) {
            return string.Empty;
        }

        foreach (var child in FindVisualChildren<FrameworkElement>(parent)) {
            if (child is Label label) {
                return label.Content?.ToString() ?? string.Empty;
            }
            if (child is TextBlock textBlockChild) {
                return textBlockChild.Text ?? string.Empty;
            }
        }

        return string.Empty;
    }

    private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject {
        if (parent == null) {
            yield break; // Exit if the parent is null
        }
        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount; i++) {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T typedChild) {
                yield return typedChild;
            }
            foreach (var item in FindVisualChildren<T>(child)) {
                yield return item;
            }
        }
    }

    /// <summary>
    /// Switches only when the active window is itself a registered key. Pane trackers use string
    /// keys and never match, so inside a pane the previous active tracker stays.
    /// </summary>
    private void GetActiveWindow() {
        var application = System.Windows.Application.Current;
        var activeWindow = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
        // Keys are compared with object ==, which is reference equality.
        if (activeWindow is not null && _windowTrackers.Keys.Any(key => key == activeWindow)) {
            _activeGa4Tracker = _windowTrackers[activeWindow];
        }
    }
}
