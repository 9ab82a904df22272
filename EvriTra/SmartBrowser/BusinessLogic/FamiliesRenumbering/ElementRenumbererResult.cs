/*
 * Wraps a list of marked items of any element type, supplied through the constructor.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class ElementRenumbererResult<T>
    {
        public List<T> MarkedItems { get; set; }

        public ElementRenumbererResult(List<T> markedItems)
        {
            MarkedItems = markedItems;
        }
    }
}
