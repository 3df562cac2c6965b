/*
 * Keeps a group of NGUI toggle tabs under this object mutually exclusive and slides a marker to
 * the chosen one. Start collects every TabItem child, inactive ones included, and puts their
 * toggles in one group keyed by this component's instance ID. It also links each item back to this
 * Tab and takes the checked one as current. When an item's toggle turns on it sets currentItem,
 * which notifies listeners and tweens the marker. SelectTab and the next/previous helpers work by
 * switching a toggle on.
 */
using System;

using UnityEngine;

using Beltelio;

[ExecuteInEditMode]
public class Tab : MonoBehaviour
{
	public UITable itemContainerTable;
	public Transform tabItemRoot;
	private TabItem[] tabItems;
	public Action<TabItem> onStateChange;

	private Holoville.HOTween.Tweener tweener;
	public GameObject targetFinder;
	[HideInInspector]
	private TabItem _currentItem;
	/// <summary>
	/// The setter notifies and tweens on every assignment, even of the same item. Any running tween
	/// is completed first, so two tweens never drive the marker at once.
	/// </summary>
	public TabItem currentItem
	{
		get
		{
			return _currentItem;
		}
		set
		{
			_currentItem = value;

			if (onStateChange != null)
				onStateChange(_currentItem);

			if (targetFinder != null)
			{
				if (tweener != null)
				{
					tweener.Complete();
				}
				Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab);
				// The target is the item's local position plus the root's, the same sum Start uses
				// to place the marker without a tween.
				tweener = Holoville.HOTween.HOTween.To(targetFinder.transform, 0.5f,
					new Holoville.HOTween.TweenParms().
						Prop("localPosition", currentItem.transform.localPosition + tabItemRoot.transform.localPosition).
						Ease(Holoville.HOTween.EaseType.EaseInOutExpo)
					);
			}
		}
	}

	public int currentItemIndex
	{
		get
		{
			// Returns -1 both before Start has run and when no item is current.
			return tabItems != null ? Array.IndexOf(tabItems, _currentItem) : -1;
		}
	}

	void Awake()
	{
		if (tabItemRoot == null)
		{
			tabItemRoot = itemContainerTable.transform;
		}
	}

	/// <summary>
	/// 指定したインデックス番目のタブを表示し、そのタブを切り替え、イベントを試行する
	/// 
	/// 失敗することもある(存在しないインデックスを指定した場合にスルー)
	/// </summary>
	/// <param name="index">Index.</param>
	public void SelectTab(int index)
	{
		// Start is called when no item is current, so tabItems exists before the bounds check. An
		// index out of range is ignored.
		if (_currentItem == null)
		{
			// 未初期化は初期化してしまって強制的に状態取得する
			Start();
		}

		if (0 <= index && index < tabItems.Length)
		{
			// スイッチ自体に状態を持っているので、このタブ自体の状態は持っていません

			// すべてのタブのスイッチを見直す
			for (int i = 0; i < tabItems.Length; i++)
			{
				tabItems[i].startsOn = (i == index);
			}

			// 要求されたタブを切り替える
			tabItems[index].Select();
		}
	}

	/// <summary>
	/// 次の階層へ遷移(末尾だったら交代しない)
	/// </summary>
	public void SelectNextTab()
	{
		MoveTab(1);
	}

	/// <summary>
	/// 前の階層へ(先頭だったら交代しない)
	/// </summary>
	public void SelectPrevTab()
	{
		MoveTab(-1);
	}

	void MoveTab(int moveVal)
	{
		if (_currentItem == null)
		{
			return;
		}
		// Example: with three tabs and the last one current, +1 gives index 3, which fails the
		// bounds check, so the ends do not wrap.
		var index = Array.IndexOf(tabItems, _currentItem) + moveVal;
		if (0 <= index && index < tabItems.Length)
		{
			tabItems[index].Select();
		}
	}

	// Use this for initialization
	public void Start()
	{
		tabItems = GetComponentsInChildren<TabItem>(true);

		foreach (var tabItem in tabItems)
		{
			//ぐるぐる回してグループに追加してやるよ
			tabItem.checkbox.group = GetInstanceID();

			if (tabItem.sizeBase != null)
			{
				tabItem.sizeBase.targetTable = this.itemContainerTable;
			}

			// 繋げてやる
			tabItem.tab = this;

			//チェック済みはcurrentにしてやるよ
			if (tabItem.checkbox.value)
			{
				_currentItem = tabItem;
				if (targetFinder != null)
				{
					targetFinder.transform.localPosition = _currentItem.transform.localPosition + tabItemRoot.transform.localPosition;
				}
			}
		}
	}

	public void Update()
	{
		// エディタで編集されたら、直す
		if (!Application.isPlaying)
		{
			Start();
		}
	}
}
