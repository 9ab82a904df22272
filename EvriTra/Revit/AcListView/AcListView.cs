/*
 * A Windows Forms user control that wraps a ListView and rebuilds it from its own column and item
 * collections. Both collections call back into the control on every change: a column change
 * rebuilds the display, and an item change rebuilds it and then raises ItemCollectionChanged. Each
 * rebuild clears and refills the inner list, maps each visible column to an item's text or
 * sub-item, and gives each item's file a cached 64-pixel thumbnail. Inner items and column headers
 * carry the wrapper objects in their Tag, so selection and column clicks come back as the wrapper
 * types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Revit.AcListView
{
    /// <summary>
    /// How a column's values compare when the list is sorted by it.
    /// </summary>
    public enum ColumnType
    {
        Text,
        Number
    }

    /// <summary>
    /// The list's layouts: a table, large thumbnails, or tiles.
    /// </summary>
    public enum View
    {
        Details,
        Thumbcase,
        Tile
    }

    public class ColumnClickEventArgs : EventArgs
    {
        public ColumnClickEventArgs(AcListView.AcListViewColumnHeader column)
        {
            Column = column;
        }

        public AcListView.AcListViewColumnHeader Column { get; }
    }

    public class ItemCollectionChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One entry of the list: its text, the image file shown as its thumbnail and the values of
    /// the further columns.
    /// </summary>
    public class AcListViewItem
    {
        public AcListViewItem(string text, string fileName)
        {
            Text = text;
            // A null file name becomes empty, which GetImageIndex treats as no thumbnail.
            FileName = fileName ?? string.Empty;
        }

        public string Text { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Holds the values of columns 1 and up: column i shows SubItems[i - 1], and a short list
        /// leaves the remaining cells blank.
        /// </summary>
        public List<string> SubItems { get; } = new List<string>();
        public object Tag { get; set; }
    }

    /// <summary>
    /// A list of items with thumbnails, shown as a table, as large thumbnails or as tiles.
    /// Columns can be hidden; changes to the items raise ItemCollectionChanged.
    /// </summary>
    public class AcListView : UserControl
    {
        /// <summary>
        /// A column of the table view.
        /// </summary>
        public class AcListViewColumnHeader
        {
            private bool _visible = true;

            public AcListViewColumnHeader(ColumnType columnType, string text)
            {
                ColumnType = columnType;
                Text = text;
            }

            public ColumnType ColumnType { get; }
            public string Text { get; set; }
            public int Width { get; set; } = 150;
            /// <summary>
            /// Set when the header is added to a control's Columns; until then, changing Visible
            /// refreshes nothing.
            /// </summary>
            internal AcListView Owner { get; set; }

            public bool Visible
            {
                get { return _visible; }
                set
                {
                    _visible = value;
                    // Every assignment rebuilds the whole list, even when the value is unchanged.
                    Owner?.RefreshList();
                }
            }
        }

        public class ColumnHeaderCollection : Collection<AcListViewColumnHeader>
        {
            private readonly AcListView _owner;

            internal ColumnHeaderCollection(AcListView owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, AcListViewColumnHeader item)
            {
                // Links the header to this control so that later changes to Visible rebuild it.
                item.Owner = _owner;
                base.InsertItem(index, item);
                _owner.RefreshList();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.RefreshList();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                _owner.RefreshList();
            }
        }

        public class ItemCollection : Collection<AcListViewItem>
        {
            private readonly AcListView _owner;

            internal ItemCollection(AcListView owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, AcListViewItem item)
            {
                base.InsertItem(index, item);
                _owner.OnItemsChanged();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.OnItemsChanged();
            }

            protected override void SetItem(int index, AcListViewItem item)
            {
                base.SetItem(index, item);
                _owner.OnItemsChanged();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                _owner.OnItemsChanged();
            }

            /// <summary>
            /// Adds the items and raises one change.
            /// </summary>
            public void AddRange(IEnumerable<AcListViewItem> items)
            {
                foreach (var item in items)
                {
                    // Items is the inner list of Collection<T>, so adding to it skips InsertItem
                    // and its rebuild; adding 100 items gives one rebuild and one event instead of
                    // 100.
                    Items.Add(item);
                }
                _owner.OnItemsChanged();
            }
        }

        private readonly ListView _listView = new ListView();
        private readonly ImageList _thumbnails = new ImageList();
        /// <summary>
        /// Maps an image file name, compared without regard to case, to its thumbnail index, or to
        /// -1 when it could not be loaded, so each file is read at most once.
        /// </summary>
        private readonly Dictionary<string, int> _imageIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private View _view = View.Details;

        public AcListView()
        {
            Columns = new ColumnHeaderCollection(this);
            Items = new ItemCollection(this);

            _thumbnails.ColorDepth = ColorDepth.Depth32Bit;
            // The large and small image lists share this one, so Details rows show the same 64 by
            // 64 images as the icon layouts.
            _thumbnails.ImageSize = new Size(64, 64);
            _listView.Dock = DockStyle.Fill;
            _listView.FullRowSelect = true;
            _listView.HideSelection = false;
            _listView.LargeImageList = _thumbnails;
            _listView.SmallImageList = _thumbnails;
            _listView.View = System.Windows.Forms.View.Details;
            // Inner events are re-raised with this control as sender or through its own On
            // methods, so subscribers never see the inner ListView.
            _listView.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            _listView.ColumnClick += ListView_ColumnClick;
            _listView.DoubleClick += (s, e) => OnDoubleClick(e);
            _listView.MouseUp += (s, e) => OnMouseUp(e);
            _listView.LostFocus += (s, e) => OnLostFocus(e);
            Controls.Add(_listView);
        }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler<ColumnClickEventArgs> ColumnClick;
        public event EventHandler<ItemCollectionChangedEventArgs> ItemCollectionChanged;

        public ColumnHeaderCollection Columns { get; }
        public ItemCollection Items { get; }

        /// <summary>
        /// The selected items, in list order.
        /// </summary>
        public List<AcListViewItem> SelectedItems
        {
            get
            {
                // Each inner item's Tag holds the AcListViewItem that RefreshList built it from.
                return _listView.SelectedItems.Cast<ListViewItem>().Select(i => (AcListViewItem)i.Tag).ToList();
            }
        }

        public bool MultiSelect
        {
            get { return _listView.MultiSelect; }
            set { _listView.MultiSelect = value; }
        }

        /// <summary>
        /// Forwarded to the inner list, which covers the whole control, so the menu opens over the
        /// items.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _listView.ContextMenuStrip; }
            set { _listView.ContextMenuStrip = value; }
        }

        public View View
        {
            get { return _view; }
            set
            {
                _view = value;
                switch (value)
                {
                    case View.Thumbcase:
                        _listView.View = System.Windows.Forms.View.LargeIcon;
                        break;
                    case View.Tile:
                        _listView.View = System.Windows.Forms.View.Tile;
                        break;
                    // Details and any value outside the enum map to the table layout.
                    default:
                        _listView.View = System.Windows.Forms.View.Details;
                        break;
                }
            }
        }

        /// <summary>
        /// Selects the item, alone.
        /// </summary>
        public void SelectItem(AcListViewItem item)
        {
            foreach (ListViewItem listViewItem in _listView.Items)
            {
                // Compares by reference, so passing null or an item that is not in the list clears
                // the selection.
                listViewItem.Selected = listViewItem.Tag == item;
            }
        }

        private void ListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // e.Column counts only the visible inner columns; the Tag set in RefreshList maps it
            // back to the header, so hidden columns do not shift the result.
            var column = _listView.Columns[e.Column].Tag as AcListViewColumnHeader;
            if (column != null)
            {
                ColumnClick?.Invoke(this, new ColumnClickEventArgs(column));
            }
        }

        internal void OnItemsChanged()
        {
            // The rebuild comes first, so handlers of ItemCollectionChanged see the new contents.
            RefreshList();
            ItemCollectionChanged?.Invoke(this, new ItemCollectionChangedEventArgs());
        }

        /// <summary>
        /// Shows the visible columns and the items with their thumbnails.
        /// </summary>
        internal void RefreshList()
        {
            // Everything is cleared and rebuilt, so the inner list's selection is lost on each
            // change.
            _listView.BeginUpdate();
            _listView.Columns.Clear();
            var visibleColumns = new List<int>();
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Visible)
                {
                    // Column indexes are kept so each item can find its matching value; for
                    // example, with columns Name, Size and Date and Size hidden, visibleColumns is
                    // [0, 2].
                    var header = _listView.Columns.Add(Columns[i].Text, Columns[i].Width);
                    header.Tag = Columns[i];
                    visibleColumns.Add(i);
                }
            }

            _listView.Items.Clear();
            foreach (var item in Items)
            {
                var listViewItem = new ListViewItem(item.Text) { Tag = item, ImageIndex = GetImageIndex(item.FileName) };
                // Column 0 is the item's own Text in the first cell; with [0, 2], only SubItems[1]
                // is added as a second cell.
                foreach (var column in visibleColumns.Where(c => c > 0))
                {
                    listViewItem.SubItems.Add(column - 1 < item.SubItems.Count ? item.SubItems[column - 1] : string.Empty);
                }
                _listView.Items.Add(listViewItem);
            }
            _listView.EndUpdate();
        }

        private int GetImageIndex(string fileName)
        {
            // Checked on every call, before the cache, so a file removed after it was loaded gets
            // no image.
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
            {
                return -1;
            }
            if (!_imageIndexes.TryGetValue(fileName, out var index))
            {
                try
                {
                    // The source image is disposed once its scaled copy at ImageSize exists, so
                    // the file is not held open.
                    using (var image = Image.FromFile(fileName))
                    {
                        _thumbnails.Images.Add(new Bitmap(image, _thumbnails.ImageSize));
                    }
                    // The new image is the last one, so with 3 thumbnails already stored it gets
                    // index 3.
                    index = _thumbnails.Images.Count - 1;
                }
                catch
                {
                    // A file that fails to load is cached as -1 and is not retried on later
                    // rebuilds.
                    index = -1;
                }
                _imageIndexes[fileName] = index;
            }
            return index;
        }
    }
}
