/*
 * Empty ListItemBase subclass with no behavior beyond its base.
 */
using UnityEngine;

public class ProgressOffsetListItem : ListItemBase
{
}
