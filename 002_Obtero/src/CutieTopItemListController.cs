/*
 * Drives the growth-item present panel on the cutie top screen. Show and Hide slide the header,
 * footer, item list and cutie roots and ask the CutieTopScene on the same object to refresh, so
 * Init must have cached that scene first. CoSetList copies the user's growth items, sorts them by
 * the sort saved in PlayerPrefs and fills the list; each row calls back OnSelectItem on tap and
 * OnLongTap on long tap. Selecting a row previews its level and gauge effects; Present checks
 * lower bounds for lowering items, then takes either the timed consume or the instant-complete
 * server call. After a successful call, a clear shield stays up until the consume animation ends
 * and the top scene has taken over. Cure items take a separate path through
 * OpenCureItemSelectDialog and OnCureCondition.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Guarantees the CutieTopScene that Init and the null fallbacks fetch with GetComponent.
/// </summary>
[RequireComponent(typeof(CutieTopScene))]
public class CutieTopItemListController : CutieSortableContoller
{
	/// <summary>
	/// Sort choices passed to the sort window through GetSortTypes; Name is not offered here but is
	/// used as the tie-breaking base sort.
	/// </summary>
	public static readonly SortType[] GrowthSortTypes =
	{
		SortType.Vitality,
		SortType.Intelligence,
		SortType.Charm,
		SortType.Love,
		SortType.Amount,
		SortType.WaitTime, //時間短い順
	};

#region Inspector
	[SerializeField] private GameObject _headerRoot;
	[SerializeField] private GameObject _footerRoot;
	[SerializeField] private GameObject _itemListRoot;
	[SerializeField] private GameObject _cutieRoot;
	[SerializeField] private ListContainer _itemListContainer;
	[SerializeField] private UILabel _headerLabel;
	[SerializeField] private GameObject _selectedLeftRoot;
	[SerializeField] private GameObject _selectedRightRoot;
	[SerializeField] private GameObject _parameterDiffs;
	[SerializeField] private CutieStatusPreviewItem[] _previews;
	[SerializeField] private UISprite _executeButtonSprite;
	[SerializeField] private UIAtlas _dialogButtonAtlas;
#endregion

	/// <summary>
	/// Worked value: y is 265, or 305 on a device with a safe area. Show moves the header here
	/// while the list is open, and Hide returns it to zero.
	/// </summary>
	private static readonly Vector3 _headerHidePosition = new Vector3(0, 265 + (CameraManager.hasSafeArea ? 40 : 0), 0f);
	private static readonly Vector3 _footerHidePosition = new Vector3(0, -480, 0);
	private static readonly Vector3 _itemListHidePosition = new Vector3(0, -680, 0);
	private static readonly Vector3 _cutieShowPoisition = new Vector3(0, 150, 0f);
	
	private static readonly Vector3 _selectedLeftHidePosition = new Vector3(-600, 0f, 0f);
	private static readonly Vector3 _selectedRightHidePosition = new Vector3(600, 0f, 0f);

	/// <summary>
	/// Cached in Init and cleared in Format; InstantComplete and OnCureCondition fetch it again if
	/// it is null.
	/// </summary>
	private CutieTopScene _topScene = null;

	private bool _isShow = false;

	public bool isShow { get { return _isShow; } }

	/// <summary>
	/// The entity last passed to OnSelectItem. Back, detail and present read this field, and
	/// DeselectItem clears it.
	/// </summary>
	CutieItemEntity _selectedItem = null;
	/// <summary>
	/// The row whose locked frame is shown, so that frame can be hidden when another row is picked
	/// or on deselect.
	/// </summary>
	CutieItemListItem _selectedListItem = null;

	public override void Awake()
	{
		base.Awake();
		// The scene file gave the list its item prefab and wired the present button.
		_itemListContainer.SetListItemPrefab(Resources.Load<CutieItemListItem>("CutieItemListItem"));
		UIButtonMessage present = _executeButtonSprite.gameObject.AddComponent<UIButtonMessage>(); present.target = gameObject; present.functionName = "OnTapPresent";
		WireTaps("OnTapBack", "OnTapDetail"); // as the scene file wired: the list's back and detail buttons
	}

	public override void Init()
	{
		base.Init();
		_topScene = gameObject.GetComponent<CutieTopScene>();
	}

	public override void Format()
	{
		_topScene = null;
		base.Format();
	}

	public void Show()
	{
		_headerLabel.text = Localization.instance.Get("cutie_present_default");

		TweenTo(_headerRoot, 0.2f, _headerHidePosition);
		TweenTo(_footerRoot, 0.2f, _footerHidePosition);

		TweenTo(_itemListRoot, 0.2f, Vector3.zero);

		_isShow = true;
		_topScene.UpdateViewItemList(isUpdateAvatarAnimation : true);

		TweenTo(_cutieRoot, 0.2f, _cutieShowPoisition);

		bool isPassed = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);
		if (!isPassed)
		{
			var cutieGrowthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
			var isEnabled = (cutieGrowthItemProgress == null || !cutieGrowthItemProgress.cutieGrowthItemId.HasValue);
			_topScene.tutorialArrow.SetActive(isEnabled);
		}
	}

	public void Hide(bool isUpdateAvatarAnimation = true)
	{
		TweenTo(_headerRoot, 0.2f, Vector3.zero);

		TweenTo(_footerRoot, 0.2f, Vector3.zero);
		TweenTo(_itemListRoot, 0.2f, _itemListHidePosition);
		_isShow = false;
		_topScene.UpdateViewItemList(isUpdateAvatarAnimation);

		TweenTo(_cutieRoot, 0.2f, Vector3.zero);

		bool isPassed = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);
		if (!isPassed)
		{
			var cutieGrowthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
			var isEnabled = (cutieGrowthItemProgress == null || !cutieGrowthItemProgress.cutieGrowthItemId.HasValue);
			_topScene.tutorialArrow.SetActive(isEnabled);
		}
	}

	/// <summary>
	/// Linear search comparing entity references; returns null when no current row holds this
	/// entity, for example after the list was rebuilt.
	/// </summary>
	CutieItemListItem GetListItem(CutieItemEntity cutieItem)
	{
		foreach (ListItemBase item in _itemListContainer.items)
		{
			CutieItemListItem listItem = (CutieItemListItem)item;
			
			if (listItem.cutieItemEntity == cutieItem)
			{
				return listItem;
			}
		}

		return null;
	}

	private void OnLongTap(object obj)
	{
		// The row param passes the entity as a plain object, so it is cast back here.
		CutieItemEntity cutieItem = (CutieItemEntity)obj;

		if (cutieItem != null)
		{
			OpenGrowthItemDialog(cutieItem);
		}
	}


	/// <summary>
	/// _selectedItem is set before the row lookup, so when no row is found or the same row is
	/// tapped again, only the field changes and the panel is left as it is.
	/// </summary>
	private void OnSelectItem(object obj)
	{
		_selectedItem = (CutieItemEntity)obj;

		CutieItemListItem listItem = GetListItem(_selectedItem);
		if (listItem != null && _selectedListItem != listItem)
		{
			if (_selectedListItem != null)
			{
				_selectedListItem.HideLockedFrame();
			}
			
			_selectedListItem = listItem;
			_selectedListItem.ShowLockedFrame();

			UserCutieGrowthItemData growthItem = (UserCutieGrowthItemData)_selectedItem;
			if (growthItem != null)
			{
				_headerLabel.text = string.Format(Localization.instance.Get("cutie_present_select"), growthItem.master.name);
				
				_parameterDiffs.gameObject.SetActive(true);
				UserCutieLargeData cutie = MyUserData.Instance.GetCurrentUserCutie();
				// Enum values come in declaration order, and idx pairs each ability with _previews
				// and the top scene's meters by position; abilities past either array's length are
				// skipped for that array.
				Array values = CutieAbilityType.GetValues(typeof(CutieAbilityType));
				
				int idx = 0;
				foreach (CutieAbilityType type in values)
				{
					// cutieの画面数値の反映
					if (idx < _previews.Length)
					{
						CutieStatusPreviewItem previewItem = _previews[idx];
						int gaugeEffect = growthItem.master.GetGaugeEffect(type);
						int levelEffect = growthItem.master.GetLevelEffect(type);

						// Worked case: with ability value 10, an upper bound of 10 and a level
						// effect of +1, the preview shows 0,0. A level effect of -1 at the same
						// cap is still shown.
						if( cutie.GetAbilityValue(type) >= cutie.GetUpperAbility(type) && levelEffect >= 0 )
						{
							//Lvが上限に達していてかつプラス効果の場合,効果をゼロにする
							previewItem.SetValue(0, 0);
						}
						else
						{
							previewItem.SetValue(levelEffect, gaugeEffect);
						}
					}
					// cutieの画面のゲージの反映
					if (idx < _topScene.meters.Length)
					{
						// Clears the previous item's preview before drawing this one, so preview
						// effects never add up across selections.
						_topScene.meters[idx].ResetPreview();
						_topScene.meters[idx].Preview(cutie, growthItem.master.GetLevelEffect(type), growthItem.master.GetGaugeEffect(type));
					}

					idx++;
				}

				_executeButtonSprite.spriteName = "btn_present";
				_executeButtonSprite.MakePixelPerfect();

				TweenTo(_selectedLeftRoot, 0.2f, Vector3.zero);
				TweenTo(_selectedRightRoot, 0.2f, Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Reverses everything OnSelectItem set up: locked frame, side panels, header text, meter
	/// previews and preview numbers.
	/// </summary>
	private void DeselectItem()
	{
		_selectedItem = null;

		if (_selectedListItem != null)
		{
			_selectedListItem.HideLockedFrame();
		}
		_selectedListItem = null;


		TweenTo(_selectedLeftRoot, 0.2f, _selectedLeftHidePosition);
		TweenTo(_selectedRightRoot, 0.2f, _selectedRightHidePosition);

		_headerLabel.text = Localization.instance.Get("cutie_present_default");

		foreach (CutieAbilityMeter meter in _topScene.meters)
		{
			meter.ResetPreview();
		}

		foreach (CutieStatusPreviewItem item in _previews)
		{
			item.SetValue(0, 0);//_previewItemのプレビュー表示をやめる
		}
	}

	/// <summary>
	/// Deselects first so the side panels and previews do not stay up after the list slides away.
	/// </summary>
	public void OnTapBack()
	{
		if (_selectedItem != null)
		{
			DeselectItem();
		}

		Hide();
	}

	public void OnTapDetail()
	{
		if (_selectedItem == null)
		{
			return;
		}

		OpenGrowthItemDialog(_selectedItem);
	}

	private void OpenGrowthItemDialog(CutieItemEntity item)
	{
		SceneManager sceneManager = Singleton<SceneManager>.Instance;

		// The dialog's action presents the same entity through Present, so the lower-bound checks
		// and confirmation also apply on this path.
		CutieItemDialogWindowBase.Param param = new CutieItemDialogWindowBase.Param(item.GetItemId(), null, delegate()
		{
			Present(item);
		});

		sceneManager.AddScene<CutieGrowthItemDialogWindow>(sceneParam: param);
	}

	public void OnTapPresent()
	{
		if (_selectedItem == null)
		{
			return;
		}
		Present(_selectedItem);
	}

	/// <summary>
	/// Only growth items are handled; any other entity type returns without effect.
	/// </summary>
	public void Present(CutieItemEntity selectedItem)
	{
		UserCutieGrowthItemData growthItem = selectedItem as UserCutieGrowthItemData;
		if (growthItem == null)
		{
			return;
		}

		// Items that lower parameters are refused if any ability would pass its floor; otherwise
		// they need a Yes in a confirmation dialog.
		if (growthItem.master.isDownParamItem)
		{
			UserCutieLargeData cutie = MyUserData.Instance.GetCurrentUserCutie();
			Array values = CutieAbilityType.GetValues(typeof(CutieAbilityType));
			bool isMinus = true;
			for (int i = 0; i < values.Length; i++)
			{
				if (i < values.Length)
				{
					CutieAbilityType type = (CutieAbilityType)(values.GetValue(i));

					// Worked case: an ability at level 1 with a level effect of -1 gives 0, below
					// 1, so the item is refused. Abilities above level 1 are not checked here.
					if (cutie.GetAbilityValue(type) == 1 && cutie.GetAbilityValue(type) + growthItem.master.GetLevelEffect(type) < 1)//Lv1の場合。Gaugeが上限下限の時はマイナスアイテムを効かないようにする
					{
						isMinus = false;
						break;
					}

					// Worked case: a gauge of 30 with a gauge effect of -50 gives -20, below 0, so
					// the item is refused. A gauge already at 0 skips this check.
					if (cutie.GetTotalAbilityGauge(type) > 0 && cutie.GetTotalAbilityGauge(type) + growthItem.master.GetGaugeEffect(type) < 0)//GaugeはゼロLevelは1が上下限。
					{
						isMinus = false;
						break;
					}
				}
			}

			if (!isMinus)
			{
				
				DialogWindow.Open(
							Localization.instance.Get("cutie_growth_not_enough_value_title"),
							Localization.instance.Get("cutie_growth_not_enough_value_message"),
							new Button.ButtonParams(Button.CommonButtonSpriteName.ClosePink, null, SeId.Cancel, false, _dialogButtonAtlas, buttonSpriteName: "btn_l_pink", buttonAtlas: _dialogButtonAtlas),
							null, null, false, null, SpriteNameUtil.ColorType.Pink
							);
				return;
			}

			DialogWindow.Open(
					Localization.instance.Get("cutie_growth_minus_confirm_title"),
					Localization.instance.Get("cutie_growth_minus_confirm_message"),
					new Button.ButtonParams(Button.CommonButtonSpriteName.NoPink, null, SeId.Cancel, false, _dialogButtonAtlas, buttonSpriteName: "btn_l_pink", buttonAtlas: _dialogButtonAtlas),
					new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, delegate ()
					{
						// Items with a wait time start a timed growth through the consume call,
						// and items without one finish at once.
						if (growthItem.master.waitSeconds > 0)
						{
							GrowthItemConsume(growthItem);
						}
						else
						{
							InstantComplete(growthItem);
						}
					}, SeId.OK, true),
					null, true, null, SpriteNameUtil.ColorType.Pink
				);

			
		}
		else
		{
			if (growthItem.master.waitSeconds > 0)
			{
				GrowthItemConsume(growthItem);
			}
			else
			{
				InstantComplete(growthItem);
			}
		}

		
	}

	/// <summary>
	/// Idle speech is stopped for the request and turned back on in the error callback.
	/// </summary>
	private void GrowthItemConsume(UserCutieGrowthItemData item)
	{
		_topScene.isIdleSpeaking = false;
		CutieServiceGenerated.New().GrowthItemConsume(item.GetItemId(), delegate ()
		{
			// The shield blocks input from the server's success until the top scene has taken the
			// consumed item.
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			Singleton<ApplicationManager>.Instance.ScheduleCutieNotification();

			CutieItemListItem listItem = GetListItem(item);
			ItemIcon itemIcon = listItem != null ? listItem.itemIcon : null;
			// If no row or icon is found, the animation is skipped and the same steps run
			// directly, so the shield is still hidden.
			if (itemIcon == null)
			{
				DeselectItem();
				// false is passed so hiding the list does not update the avatar animation, which
				// the consume animation is handling.
				Hide(false);
				_topScene.ConsumedCutieGrowthItem(item);
				Singleton<ShieldManager>.Instance.HideClearShield();
				return;
			}

			// The first callback closes the panel as the animation plays, and the second hands the
			// result to the top scene and releases the shield.
			_topScene.animationController.ConsumeItem
			(
				itemIcon.iconSprite,
				delegate () 
				{
					DeselectItem();
					Hide(false);
				},
				delegate ()
				{
					_topScene.ConsumedCutieGrowthItem(item);
					Singleton<ShieldManager>.Instance.HideClearShield();
				}
			);
		}, delegate (Metadata metadata)
		{
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			_topScene.isIdleSpeaking = true;
		});
	}
		

	private void InstantComplete(UserCutieGrowthItemData item)
	{
        if (_topScene == null)
        {
            _topScene = gameObject.GetComponent<CutieTopScene>();
        }
        // Set before the request so the top scene knows during completion whether the cutie
        // tutorial phase is running.
        _topScene.isInTutorial = MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);

        // Snapshot taken before the call, so UseGrowthItemComplete receives the cutie's state both
        // before and after the item.
        UserCutieLargeData prevCutie = MyUserData.Instance.GetCurrentUserCutie().Clone();
		CutieServiceGenerated.New().InstantComplete(item.GetItemId(), (int)MyUserData.Instance.cutieSkillBookPositionType, 
		delegate (List<SpecialityUpdateInfoData> updateinfos, UserSkillBookData userSkillBookData, StoryData tutorialStory)
		{
			Singleton<ShieldManager>.Instance.DisplayClearShield();

			CutieItemListItem listItem = GetListItem(item);
			ItemIcon itemIcon = listItem != null ? listItem.itemIcon : null;
			if (itemIcon == null)
			{
				DeselectItem();
				Hide(false);
				_topScene.UseGrowthItemComplete(item.GetItemId(), prevCutie, updateinfos, userSkillBookData, tutorialStory);
				Singleton<ShieldManager>.Instance.HideClearShield();
				return;
			}

			_topScene.animationController.ConsumeItem
			(
				itemIcon.iconSprite,
				delegate ()
				{
					DeselectItem();
					Hide(false);
				},

				delegate ()
				{
                    if (_topScene == null)
                    {
                        _topScene = gameObject.GetComponent<CutieTopScene>();
                    }
                    _topScene.UseGrowthItemComplete(item.GetItemId(), prevCutie, updateinfos, userSkillBookData, tutorialStory);
					Singleton<ShieldManager>.Instance.HideClearShield();
				}
			);
        }, delegate (Metadata metadata)
		{
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	public void OnCureCondition(CutieItemEntity selectedItem)
	{
		if (selectedItem == null)
		{
			return;
		}

		// The shield, the stopped progress-balloon timer and the halted idle speech are all
		// released on the paths below. An entity that is not a cure item undoes the timer and
		// speech at once; the error path restores the timer and removes the shield.
		Singleton<ShieldManager>.Instance.DisplayClearShield();
        if (_topScene == null)
        {
            _topScene = gameObject.GetComponent<CutieTopScene>();
        }
        _topScene.progressBalloon.stopTimer = true;
		_topScene.isIdleSpeaking = false;

        UserCutieCureItemData item = selectedItem as UserCutieCureItemData;
		if (item == null)
		{
			_topScene.progressBalloon.stopTimer = false;
			_topScene.isIdleSpeaking = true;
			return;
		}

		CutieServiceGenerated.New().CureItemConsume(item.cutieCureItemId, delegate ()
		{					
			Singleton<ApplicationManager>.Instance.ScheduleCutieNotification();

			// No mid-animation callback is passed, so the list stays as it is; only the final
			// callback runs.
			_topScene.animationController.ConsumeCureItem
			(
				item,
				null,
				delegate ()
				{
					_topScene.ConsumedCutieCureItem(item);
					Singleton<ShieldManager>.Instance.HideClearShield();
				}
			);
						
		}, delegate (Metadata metadata)
		{
			_topScene.progressBalloon.stopTimer = false;
			Singleton<ShieldManager>.Instance.HideClearShield();
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}
	
//=================================================
// Sort IF
//=================================================
	protected override SortType GetBaseType()
	{
		return SortType.Name;
	}

	protected override SortType GetDefaultType()
	{
		return SortType.Amount;
	}

	protected override SortType[] GetSortTypes()
	{
		return GrowthSortTypes;
	}

	protected override void OnTapSort()
	{
		CutieGrowthItemSortWindow.Open(GetSortTypes(), _currentSort, new CutieGrowthItemSortWindow.OnCloseDelegate(OnSelectSort));
	}

	/// <summary>
	/// The choice is saved first because SetList runs CoSetList, which calls InitSort and reads the
	/// sort back from PlayerPrefs. Deselecting first drops the row reference before the list is
	/// rebuilt.
	/// </summary>
	protected override void OnSelectSort(SortUtil.SortInfo sortInfo)
	{
		PlayerPrefs.SetInt("kwt_cutie_top_item_list_sort_type", (int)sortInfo.type);
		PlayerPrefs.SetInt("kwt_cutie_top_item_list_sort_order", (int)sortInfo.order);
		PlayerPrefs.Save();

		DeselectItem();

		base.OnSelectSort(sortInfo);	// sortの設定

		SetList();
	}

	/// <summary>
	/// Base sort is Name ascending for ties, and the default is Amount descending. A saved type and
	/// order are used only when both keys exist, and they are stored as ints and cast back to the
	/// enums.
	/// </summary>
	public override void InitSort()
	{
		_baseSort = new SortUtil.SortInfo(GetBaseType(), SortOrder.Ascending);
		_defaultSort = new SortUtil.SortInfo(GetDefaultType(), SortOrder.Descending);

		if (PlayerPrefs.HasKey("kwt_cutie_top_item_list_sort_type") && PlayerPrefs.HasKey("kwt_cutie_top_item_list_sort_order"))
		{
			SortType type = (SortType)PlayerPrefs.GetInt("kwt_cutie_top_item_list_sort_type");
			SortOrder order = (SortOrder)PlayerPrefs.GetInt("kwt_cutie_top_item_list_sort_order");
			_currentSort = new SortUtil.SortInfo(type, order);
		}
		else
		{
			_currentSort = _defaultSort.Clone();
		}
		ShowSortButtonLabelSprite();
	}	

	public void SetList()
	{
		StartCoroutine(CoSetList());
	}

	/// <summary>
	/// Sorting a copy leaves the order of the user's own item list unchanged. The coroutine waits
	/// one frame after Reposition before starting the slide.
	/// </summary>
	public IEnumerator CoSetList()
	{
		InitSort();
		List<ListItemParam> paramList = new List<ListItemParam>();

		List<UserCutieGrowthItemData> sortGrowthItemList = new List<UserCutieGrowthItemData>(MyUserData.Instance.cutieGrowthItems);

		SortUtil.ExecuteCutieGrowthSort(sortGrowthItemList, _currentSort, _baseSort);

		foreach (UserCutieGrowthItemData item in sortGrowthItemList)
		{
			paramList.Add(new CutieItemListItemParam(item, OnSelectItem, OnLongTap));
		}
		
		_itemListContainer.Set<CutieItemListItem>(paramList);
		_itemListContainer.Reposition();
		yield return null;
		_itemListContainer.StartSlide();
	}

	/// <summary>
	/// Opens the cure dialog only while growth progress exists, passing its current condition and
	/// using OnCureCondition as the result callback.
	/// </summary>
	public void OpenCureItemSelectDialog()
	{
		UserCutieGrowthItemProgressData progress = MyUserData.Instance.userCutieGrowthItemProgress;
		if (progress != null)
		{
			SceneManager sceneManager = Singleton<SceneManager>.Instance;
			sceneManager.AddScene<CutieCureItemSelectDialogWindow>(sceneParam: new CutieCureItemSelectDialogWindow.Param(progress.GetCurrentCondition(), null, OnCureCondition));
		}
	}
}
