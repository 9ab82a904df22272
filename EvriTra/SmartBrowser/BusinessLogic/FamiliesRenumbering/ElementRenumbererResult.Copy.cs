/*
 * Wraps a list of T as MarkedItems; the constructor stores the caller's list reference itself, not
 * a copy.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;

public class ElementRenumbererResult<T>
{
    #region properties

    public List<T> MarkedItems { get; set; }

    #endregion

    #region constructors

    public ElementRenumbererResult(List<T> markedItems)
    {
        MarkedItems = markedItems;
    }

    #endregion
}
