using System.Collections.Generic;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    /// <summary>
    /// A list box entry: the text shown and the object it stands for.
    /// </summary>
    public class MyListBoxItem
    {
        public MyListBoxItem(string text, object key)
        {
            Text = text;
            Key = key;
        }

        public string Text { get; set; }

        public object Key { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class MyListBoxItems : List<MyListBoxItem>
    {
        public void ToListBoxItems(ListBox.ObjectCollection items)
        {
            foreach (MyListBoxItem item in this)
            {
                items.Add(item);
            }
        }
    }
}
