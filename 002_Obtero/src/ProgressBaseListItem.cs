/*
 * Empty ListItemBase subclass that serves as the shared base of the point and scorebook rows.
 */
using UnityEngine;

public class ProgressBaseListItem : ListItemBase
{
}
