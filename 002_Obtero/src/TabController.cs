/*
 * Drives TabItemBase tabs by index. Each tab is given this controller, its index and the trigger,
 * and reports taps through OnClickTab. ChangeTab moves the selector with a tween, may update every
 * tab's look through ChangeTabView, and sends callFunction with the index to a receiver.
 * completeFunction is sent when the selector tween ends. While IsEnable is false, taps, ChangeTab
 * and ChangeTabView do nothing, and currentTab is -1 when nothing is selected.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Beltelio;

public class TabController : MonoBehaviour
{
	[SerializeField]
	protected List<TabItemBase> tabs;

	//---- 状態の受け取り先設定 ----
	[SerializeField]
	protected GameObject objectReceiverMessage;
	[SerializeField]
	protected string callFunction; // Tabのインデックスを渡す
	[SerializeField]
	protected string completeFunction; // Tabのインデックスを渡す

	[SerializeField]
	private TabTrigger trigger;
	[SerializeField]
	protected UIPanel refeshPanel;
	[SerializeField]
	private GameObject selector;
	[SerializeField]
	protected bool ignoreIfSameTabClick = true;
	[SerializeField]
	private bool autoChangeView = true;// オートでtabのUpdateStateを呼ばれるよ

	//tweenParam
	[SerializeField]
	[Range(0, float.MaxValue)]
	private float selectorTweenTime = 0.3f;
	[SerializeField]
	private EaseType selectorEaseType = EaseType.EaseInOutSine;

	protected int currentTab = -1;

	bool isEnable = true;

	protected virtual void Awake()
	{
		// 各Tabにこのコンポーネントを参照渡しで
		for (int i = 0; i < tabs.Count; i++)
		{
			// A tab's index is its position in the list at this time; Add continues numbering from
			// the current count.
			tabs[i].Init(this, i, trigger);
		}
		
	}
	public void Add(TabItemBase item)
	{
		item.Init(this, tabs.Count, trigger);
		tabs.Add(item);
	}
	/// <summary>Adds a label tab named after each name, in order, where a scene file held them under this controller.</summary>
	public void AddLabelTabs(params string[] names)
	{
		// as its prefab had: each tab carries a collider, so it takes taps
		foreach (string name in names) { GameObject t = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("TabItemLabel")); t.name = name; t.AddComponent<BoxCollider>(); Add(t.GetComponent<TabItemLabel>()); }
	}
	public void Clear()
	{
		// Drops the tabs without touching their objects or the selector, so tabs added afterwards
		// start again from index 0.
		currentTab = -1;
		tabs.Clear();
	}

	/// <summary>
	/// Tabがタップされたときによばれます
	/// </summary>
	/// <param name="tabIndex"></param>
	public void OnClickTab(int tabIndex)
	{
		if (!isEnable) return;

		ChangeTab(tabIndex);
	}

	public void ChangeTab(int tab)
	{
		// Disable中は動かさない
		if (!isEnable || (tab == currentTab && ignoreIfSameTabClick)) return;

		// With autoChangeView off, ChangeTab leaves currentTab and the tabs' looks unchanged; only
		// ChangeTabView updates them.
		MoveSelectorToSelected(tab);

		

		if (autoChangeView)
		{
			// Tabのステータス更新
			ChangeTabView(tab, false);
		}
			
		// タブの状態のコールバック私
		if (objectReceiverMessage != null && !string.IsNullOrEmpty(callFunction) && Application.isPlaying)
		{
			// The receiver gets the index before the selector tween has finished; completeFunction
			// reports the end separately.
			objectReceiverMessage.SendMessage(callFunction, tab, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Selectorをタップされたタブの位置にセレクターを移動
	/// </summary>
	/// <param name="tabIndex"></param>
	public void MoveSelectorToSelected(int tabIndex)
	{
		// seletorがnull場合Selectorがなく、selectorの位置設定を行わない
		if (selector == null)
		{
			return;
		}
		// セレクターの移動
        TabItemBase item = GetTab(tabIndex);
        if (item == null)
		{
			// An index with no tab hides the selector instead of moving it.
			selector.gameObject.SetActive(false);
		}
		else
		{
			Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab);
			selector.gameObject.SetActive(true);
            Vector3 aimPos = item.transform.localPosition;

			// Completing any running selector tween first snaps it to its last target, so rapid
			// taps start each tween from a settled position.
			HOTween.Complete(selector.transform);
			// Outside play mode, or when the selector is inactive in the hierarchy, it jumps into
			// place and completeFunction is not sent.
			if (selector.activeInHierarchy && Application.isPlaying)
			{
				HOTween.To(selector.transform, selectorTweenTime
					, new TweenParms()
						.Prop("localPosition", aimPos)
						.Ease(selectorEaseType)
						.OnComplete(() =>
						{
							// タブの状態のコールバック私
							if (objectReceiverMessage != null && !string.IsNullOrEmpty(completeFunction) && Application.isPlaying)
							{
								objectReceiverMessage.SendMessage(completeFunction, tabIndex, SendMessageOptions.DontRequireReceiver);
							}
						})
					);
			}
			else
			{
				selector.transform.localPosition = aimPos;
			}
		}
	}

	public void UnSelectAll()
	{
		ChangeTabView(-1, true);
	}

	public void ChangeTabView(int tab, bool isSet = true)
	{
        if (!isEnable)
        {
            return;
        }

        // Any index out of range, negative or too large, becomes -1, which deselects every tab.
        if (tab < 0 || tab >= tabs.Count)
        {
            tab = -1;
        }

        // ステータスの切り替え
        currentTab = tab;
        for (int i = 0; i < tabs.Count; i++)
        {
            tabs[i].Select(i == tab);
        }

        // With isSet the selector jumps without a tween. The tab's world position is converted
        // into the selector parent's space, and the selector keeps its own y.
        if (isSet)
        {
            TabItemBase tabItemBase = GetTab(currentTab);
            if (selector != null && tabItemBase != null)
            {
                Vector3 aimPos = tabItemBase.transform.position;
                aimPos = selector.transform.parent.InverseTransformPoint(aimPos);
                aimPos.y = selector.transform.localPosition.y;
                selector.transform.localPosition = aimPos;
            }
        }

		if (refeshPanel != null)
		{
			refeshPanel.Refresh();
		}
	}

    public void RefreshUIPanel()
    {
        if (refeshPanel != null)
        {
            refeshPanel.Refresh();
        }
    }

	/// <summary>
	/// Replaces only the receiver and callFunction; completeFunction stays as serialized.
	/// </summary>
	public void SetReceiver(GameObject receiver, string message)
	{
		this.objectReceiverMessage = receiver;
		this.callFunction = message;
	}

	public bool IsEnable
	{
		get { return isEnable; }
		set { isEnable = value; }
	}

	/// <summary>
	/// 現在選択中のタブを取得
	/// </summary>
	public int CurrentTab
	{
		get
		{
			return currentTab;
		}
	}
	public Vector3 CurrentTabPosition
	{
		get
		{
            return currentTab >= 0 && currentTab < tabs.Count ?
                tabs[currentTab].transform.localPosition : Vector3.zero;
		}
	}

	public bool IgnoreIfSameTabClick
	{
		get { return ignoreIfSameTabClick; }
	}

	//
	//		Tab系関数
	//
	public TabItemBase GetTab(int index)
	{
		// Returns null for a missing list or any index outside 0..Count-1, so callers can pass -1.
		return tabs != null && tabs.Count > index && index >= 0 ? tabs[index] : null;
	}

	public int tabsCount
	{
		get
		{
			return tabs.Count;
		}
	}

	public GameObject Selector
	{
		get
		{
			return selector;
		}
	}
}
