/*
 * A tab button that makes sure an NGUI UIToggle is present, marks tab 0 as starting active, and
 * raises its own events from NGUI's OnClick and OnPress messages. The click event carries this
 * tab's index, and the press event carries the press state.
 */
using UnityEngine;

public class AssetBundleTabItem : MonoBehaviour
{
    public delegate void OnClickTabDelegate(int tabIndex);
    public delegate void OnPressTabDelegate(bool isPress);

    public int tabIndex;

	UIToggle _toggle;
    [System.NonSerialized]
    public int toggleGroup = 1;
    public event OnClickTabDelegate onClickTab;
    public event OnPressTabDelegate onPressTab;

	public void Init()
	{
		_toggle = GetComponent<UIToggle>();
		// Group, tween setting and active sprite are set only on a toggle added here. An existing
		// toggle keeps its own configuration.
		if (_toggle == null) 
		{
			_toggle = gameObject.AddComponent<UIToggle>();
			_toggle.group = toggleGroup;
			_toggle.instantTween = false;
			_toggle.activeSprite = GetComponent<UIWidget>();
		}
        // Set on both paths, so only the tab with index 0 starts selected.
        _toggle.startsActive = (tabIndex == 0);
        this.gameObject.SetActive(true);
	}

    public void SetTab()
    {
        if (_toggle != null)
        {
            _toggle.value = true;
        }
    }

    void OnClick()
    {
        if (onClickTab != null)
        {
            onClickTab(tabIndex);
        }
    }

    void OnPress(bool isPress)
    {
        if (onPressTab != null)
        {
            onPressTab(isPress);
        }
    }
}
