/*
 * News row variant with its own heights, for example 280 instead of 260 with an image, and an
 * image offset mirrored to x = -15. When an item carries a label, the label replaces the name text
 * set by the base, and the name background takes the named caption color.
 */
using UnityEngine;
using Obtero;

public class TodayNewsSubjectListItem : NewsSubjectListItem
{
	protected override int _hasImageBGHeight { get { return 262; } }
	protected override int _noImageBGHeight  { get { return 96;  } }

	protected override int _hasImageWidgetHeight { get { return 280; } }
	protected override int _noImageWidgetHeight  { get { return 110; } }

	protected override Vector2 _imageFixSize { get { return new Vector2(440f, 140f); } }
	protected override Vector3 _imageOffset  { get { return new Vector3(-15f, -5f, 0f); } }

    public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		var param = (SubjectListItemParam)listItemParam;
		if (param != null)
		{
			var item = param.listItemData;
			if (!string.IsNullOrEmpty(item.label))
			{
				_name.text = item.label;
				_nameBackground.color = ColorSelector.GetColorByName("bg_subject_item_name_bg_caption");
			}
		}
	}
}
