/*
 * A list of FormValueItem that can be built implicitly from a string dictionary and copied item by
 * item.
 */
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components.FormValue;

public class FormValueList : List<FormValueItem>
{
    /// <summary>
    /// A null dictionary gives an empty list rather than null. Items follow the dictionary's
    /// enumeration order.
    /// </summary>
    public static implicit operator FormValueList(Dictionary<string, string> dictionary)
    {
        var list = new FormValueList();

        if (dictionary != null)
        {
            foreach (var kvp in dictionary)
            {
                list.Add(new FormValueItem(kvp.Key, kvp.Value));
            }
        }

        return list;
    }

    /// <summary>
    /// Builds a new list of item.Clone() results, so adding or removing entries in the copy leaves
    /// this list unchanged.
    /// </summary>
    public FormValueList Clone()
    {
        var clone = new FormValueList();

        foreach (var item in this)
        {
            clone.Add(item.Clone());
        }

        return clone;
    }
}
