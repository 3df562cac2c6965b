/*
 * Pushes configured hex colors and label texts onto the TabItemLabel tabs of a TabController on
 * the same object. TabSetting runs when nowSetting is ticked, in the editor too, or when
 * SetTabLabelTexts is called. Tabs without a TabItemLabel are skipped, and a tab past the end of
 * the text list keeps its text.
 */
using UnityEngine;

using Beltelio;
using Beltelio.Util;

[ExecuteInEditMode]
public class TabControllerLabelSupporter : MonoBehaviour
{
	public bool nowSetting;

	[SerializeField]
	private string _activeLabelColor = string.Empty;
	[SerializeField]
	private string _activeLabelEffectColor = string.Empty;
	[SerializeField]
	private string _deactiveLabelColor = string.Empty;
	[SerializeField]
	private string _deactiveLabelEffectColor = string.Empty;
	[SerializeField]
	private string[] _tabLabelTexts = new string[0];

	private void TabSetting()
	{
		TabController tabController = gameObject.GetComponent<TabController>();
		if (tabController == null)
		{
			return;
		}

		for (int i = 0; i < tabController.tabsCount; i++)
		{
			TabItemLabel itemLabel = tabController.GetTab(i).GetComponent<TabItemLabel>();
			if (itemLabel != null)
			{
				itemLabel.activeLabelColor = ColorUtil.HexToColor(_activeLabelColor);
				itemLabel.deactiveLabelColor = ColorUtil.HexToColor(_deactiveLabelColor);
				itemLabel.activeLabelEffectColor = ColorUtil.HexToColor(_activeLabelEffectColor);
				itemLabel.deactiveLabelEffectColor = ColorUtil.HexToColor(_deactiveLabelEffectColor);

				if (i < _tabLabelTexts.Length) itemLabel.label.text = _tabLabelTexts[i];
			}
		}
	}

	public void SetTabLabelTexts(string[] tabLabelTexts)
	{
		// The stored array keeps its length: extra incoming texts are dropped and missing ones
		// become empty. For example, a three-slot array given two names ends with an empty third
		// label.
		for (int i = 0; i < _tabLabelTexts.Length; i++)
		{
			string tabText = (i < tabLabelTexts.Length) ? tabLabelTexts[i] : string.Empty;

			_tabLabelTexts[i] = tabText;
		}

		TabSetting();
	}

	void Update()
	{
		if (nowSetting)
		{
			TabSetting();
			// Reset after one pass, so each tick of the flag applies the setting once.
			nowSetting = false;
		}
	}
}
