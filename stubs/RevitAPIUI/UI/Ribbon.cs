// Stand-in for the host's RevitAPIUI: ribbon panels and the buttons in them. Each item keeps what it
// was created from (name, text, command class, contextual help), so the host example can print it.
namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType { Url, ChmFile, ContextId }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }

        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name)
        {
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }

        // The images are held as objects, so the class loads where WPF is absent.
        private object _image;
        private object _largeImage;
        public System.Windows.Media.ImageSource Image { get => (System.Windows.Media.ImageSource)_image; set => _image = value; }
        public System.Windows.Media.ImageSource LargeImage { get => (System.Windows.Media.ImageSource)_largeImage; set => _largeImage = value; }
        internal object ImageObject => _image;
        internal object LargeImageObject => _largeImage;
    }

    public class PulldownButtonData : RibbonItemData
    {
        public PulldownButtonData(string name, string text) : base(name)
        {
            Text = text;
        }
    }

    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            ContextualHelp = data.ContextualHelp;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
        public ContextualHelp GetContextualHelp() => ContextualHelp;
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(RibbonItemData data) : base(data)
        {
            if (data is PushButtonData push)
            {
                _image = push.ImageObject;
                _largeImage = push.LargeImageObject;
            }
        }

        // The images are held as objects, so the class loads where WPF is absent.
        private object _image;
        private object _largeImage;
        public System.Windows.Media.ImageSource Image { get => (System.Windows.Media.ImageSource)_image; set => _image = value; }
        public System.Windows.Media.ImageSource LargeImage { get => (System.Windows.Media.ImageSource)_largeImage; set => _largeImage = value; }

        /// <summary>Stand-in only: whether the button shows an image (read without WPF).</summary>
        public bool HasImage => _image != null;
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }

    public class PulldownButton : RibbonButton
    {
        private readonly List<PushButton> _items = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data) : base(data) { }

        /// <summary>Stand-in only: a drop-down made before its panel exists, placed later by RibbonPanel.AddItem.</summary>
        public PulldownButton(string name, string text) : this(new PulldownButtonData(name, text)) { }

        /// <summary>Stand-in only: how many separators were added.</summary>
        public int SeparatorCount { get; private set; }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            _items.Add(button);
            return button;
        }

        public void AddSeparator() => SeparatorCount++;

        public IList<PushButton> GetItems() => _items.ToList();
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
            Title = name;
        }

        public string Name { get; }
        public string Title { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        /// <summary>Stand-in only: the tab the panel was created on.</summary>
        public string TabName { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = itemData switch
            {
                PushButtonData push => new PushButton(push),
                PulldownButtonData pulldown => new PulldownButton(pulldown),
                _ => throw new ArgumentException("Unsupported item data.", nameof(itemData)),
            };
            _items.Add(item);
            return item;
        }

        /// <summary>Stand-in only: places an item made beforehand (see PulldownButton).</summary>
        public RibbonItem AddItem(RibbonItem item)
        {
            if (_items.Any(existing => existing.Name == item.Name))
                throw new ArgumentException("An item with this name is already on the panel.", nameof(item));
            _items.Add(item);
            return item;
        }

        public void AddSeparator() { }

        /// <summary>Items added after this go to the panel's slide-out.</summary>
        public void AddSlideOut()
        {
            if (SlideOutStart >= 0)
                throw new InvalidOperationException("The panel has a slide-out already.");
            SlideOutStart = _items.Count;
        }

        /// <summary>Stand-in only: the index of the first item in the slide-out; -1 while there is none.</summary>
        public int SlideOutStart { get; private set; } = -1;

        /// <summary>Stand-in only: the items stacked in one column, by their first item.</summary>
        public List<IList<RibbonItem>> StackedItems { get; } = new List<IList<RibbonItem>>();

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStacked(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStacked(item1, item2, item3);

        private IList<RibbonItem> AddStacked(params RibbonItemData[] items)
        {
            var stacked = items.Select(AddItem).ToList();
            StackedItems.Add(stacked);
            return stacked;
        }

        public IList<RibbonItem> GetItems() => _items.ToList();
    }
}
