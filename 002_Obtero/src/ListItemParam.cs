/*
 * Data passed to a list row: val is the row's payload and is the argument handed to onSelect on
 * click and to onLongSelect on long tap.
 */
using System;
using Obtero.Models.Data;
using UnityEngine;

public class ListItemParam
{
    public object val;
    public Action<object> onSelect;
    public Action<object> onLongSelect;

    public ListItemParam(){
    }

    public ListItemParam(object val, Action<object> onSelect, Action<object> onLongSelect = null)
    {
        this.val = val;
        this.onSelect = onSelect;
        this.onLongSelect = onLongSelect;
    }
}
