/*
 * Set-phrases panel: it lists the user's saved phrases in a four-per-page grid and uses
 * SendMessage to pass a tapped phrase's text to OnSubmitMessage on a parent footer object. A
 * header button toggles every grid item between Send and Edit mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

public class TimelineFooterViewSetPhrases : TimelineFooterViewBase
{
	[SerializeField]
	private TimelineGridPager _gridPager;
	[SerializeField]
	private UILabel _headerLabel;
	[SerializeField]
	private UISprite _headerButtonLabel;

	private TimelineGridItemSetPhrases.Mode _mode;
	private List<TimelineGridItemBase.GridItemParam> _dataList = new List<TimelineGridItemBase.GridItemParam>();

	public override void Awake()
	{
		base.Awake();
		// The pager shows four phrases a page, as the scene file filled it.
		_gridPager.Held(4, Resources.Load<TimelineGridItemSetPhrases>("TimelineGridItemSetPhrases"));
		// as the scene file wired: the header, and a picked phrase to the footer's submit
		WireTaps("OnClickHeaderButton");
		objectReceiverMessage = GetComponentInParent<GameTimelineFotter>().gameObject; callFunction = "OnSubmitMessage";
	}

	public override void Initialize()
	{
		base.Initialize();
		_mode = TimelineGridItemSetPhrases.Mode.Send;
		UpdateMode();

		// Appends one parameter per saved phrase, each one routing taps to OnClickItem.
		List<UserPhraseLargeData> userPhrases = MyUserData.Instance.userPhrases;

		foreach (var item in userPhrases)
		{
			var param = new TimelineGridItemSetPhrases.GridItemSetPhrasesParam(item.id, item.phrase, OnClickItem);
			_dataList.Add(param);
		}

	}

	public override void SlideIn(SetupCallback callback)
	{
		UpdateMode();
		// The callback runs only after the pager has been filled with the phrase data.
		_gridPager.Setup(() =>
		{
			base.SlideIn(callback);
		}, _dataList, true);
	}

	public void OnClickItem(TimelineGridItemBase item)
	{
		var setPhrasesItem = (TimelineGridItemSetPhrases)item;
		if (setPhrasesItem != null)
		{
			var text = setPhrasesItem.setPhrasesParam.text;
			// Null or empty phrases send nothing.
			if (text != null && text.Length > 0)
			{
				SendMessageWithValue<string>(text);
			}
		}

	}

	private void OnClickHeaderButton()
	{
		// Tapping the header flips between Send and Edit, then reapplies the mode.
		switch (_mode)
		{
			case TimelineGridItemSetPhrases.Mode.Send:
				_mode = TimelineGridItemSetPhrases.Mode.Edit;
				break;
			case TimelineGridItemSetPhrases.Mode.Edit:
				_mode = TimelineGridItemSetPhrases.Mode.Send;
				break;
		}
		UpdateMode();
	}

	private void UpdateMode()
	{
		// Applies the mode to each grid item, then sets the header sprite and label to match.
		foreach (var item in _gridPager.items)
		{
			var setPhrasesItem = (TimelineGridItemSetPhrases)item;
			setPhrasesItem.mode = _mode;
		}

		_headerButtonLabel.spriteName = _mode.GetHeaderButtonLabelSpriteName();
		_headerButtonLabel.MakePixelPerfect();
		_headerLabel.text = _mode.GetHeaderLabel();
	}

}
