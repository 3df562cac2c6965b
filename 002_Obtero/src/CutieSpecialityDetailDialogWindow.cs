/*
 * Shows one cutie speciality in a popup: its name, then either the ability ranges its next level
 * needs or a max-level notice, then the skill book series it grants, filtered by a pitcher or
 * fielder tab. Init restores the tab from the user's saved position type, InitWithParam stores the
 * Param, and StartScene builds the view from it. StartScene ends by starting a coroutine that
 * fills the skill book list and sets the popup's layout and height. A tab selection changes the
 * position type and rebuilds the list with a slide. Closing runs the Param's callback through
 * OnClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;

public class CutieSpecialityDetailDialogWindow : WindowSceneRoot
{
	public delegate void OnClickButton();

	[SerializeField]
	private ShirinkWidthLabel _headerLabel;

	[SerializeField]
	private UITable _headerTable;

	[SerializeField]
	private GameObject _requireRoot;

	[SerializeField]
	private UISprite _requireTitleSprite;

	[SerializeField]
	private GameObject _specialityMaxRoot;

	[SerializeField]
	private GameObject _specialityNextRoot;

	/// <summary>
	/// One row per ability, each comparing the cutie's value with the next level's range.
	/// </summary>
	[SerializeField]
	private RequireValues[] _requireValues;

	[SerializeField]
	private ColorSelector _requireValueBackground;

	[SerializeField]
	private GameObject _skillBookRoot;

	[SerializeField]
	private CutieSkillBookSeriesItem _cutieSkillBookItemPrefab;

	[SerializeField]
	private GameObject _scrollbarRoot;

	[SerializeField]
	private UITable _skillBookTable;

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UISprite _backgroundSprite;

	[SerializeField]
	private ListContainer _skillBookListContainer;

	/// <summary>
	/// Serialized widget set for one ability row; abilityType defaults to Vitality unless the row
	/// sets another.
	/// </summary>
	[System.Serializable]
	public class RequireValues
	{
		public UISprite icon;
		public UISprite labelSprite;
		public NumberImage minValue;
		public NumberImage minValueBorder;
		public NumberImage maxValue;
		public NumberImage maxValueBorder;
		public CutieAbilityType abilityType = CutieAbilityType.Vitality;
		public GameObject enoughRoot;
		public GameObject shortageRoot;
		public NumberImage diffValue;
		public NumberImage diffValueBorder;

		/// <summary>
		/// min and max come from the level data passed in. When a user cutie is given, its current
		/// value wins over the master cutie's original value.
		/// </summary>
		public void Setup(UserCutieLargeData userCutieData, CutieData cutieData, SpecialityData speciality)
		{
			icon.spriteName = abilityType.GetIconSpriteName();
			labelSprite.spriteName = abilityType.GetLabelSpriteName();
			minValue.number = minValueBorder.number = speciality.GetMinValue(abilityType);
			maxValue.number = maxValueBorder.number = speciality.GetMaxValue(abilityType);

			if (userCutieData != null || cutieData != null)
			{
				int value = 0;
				if (userCutieData != null)
				{
					value = userCutieData.GetAbilityValue(abilityType);
				}
				else if (cutieData != null)
				{
					value = cutieData.GetOriginalAbilityValue(abilityType);
				}

				// Below the range the diff is min minus value and positive; above it, max minus
				// value is negative. With min 30 and max 50, a value of 20 shows 10 in red, 60
				// shows -10 in blue, and 40 shows the enough part.
				if (value < speciality.GetMinValue(abilityType))
				{
					enoughRoot.SetActive(false);
					shortageRoot.SetActive(true);
					int diff = speciality.GetMinValue(abilityType) - value;
					diffValue.number = diffValueBorder.number = diff;
					diffValue.color = Color.red;
				}
				else if (speciality.GetMaxValue(abilityType) < value)
				{
					enoughRoot.SetActive(false);
					shortageRoot.SetActive(true);
					int diff = speciality.GetMaxValue(abilityType) - value;
					diffValue.number = diffValueBorder.number = diff;
					diffValue.color = Color.blue;
				}
				else
				{
					enoughRoot.SetActive(true);
					shortageRoot.SetActive(false);
				}
			}
			else
			{
				// Without any cutie data the range still shows, but neither verdict does.
				enoughRoot.SetActive(false);
				shortageRoot.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Scene parameter read by InitWithParam. Either data object may be null, specialityId picks
	/// the master speciality, and closeButtonFunction runs from OnClose.
	/// </summary>
	public class Param
	{
		public UserCutieLargeData userCutieData { get; private set; }
		public CutieData cutieData { get; private set; }
		public int specialityId { get; private set; }
		public OnClickButton closeButtonFunction { get; private set; }

		public Param(UserCutieLargeData userCutieData, CutieData cutieData, int specialityId, OnClickButton closeButtonFunction = null)
		{
			this.userCutieData = userCutieData;
			this.cutieData = cutieData;
			this.specialityId = specialityId;
			this.closeButtonFunction = closeButtonFunction;
		}
	}

	/// <summary>
	/// With skill books, the popup sits at 0 with an 870-high background and requirements at -532.
	/// Without them, it moves to -147, is 448 high, and has requirements at -111.
	/// </summary>
	private static readonly Vector3 _rootPositionSkillBookNone = new Vector3(0f, -147f, 0f);
	private static readonly Vector3 _rootPositionHasSkillBook = new Vector3(0f, 0f, 0f);
	private static readonly int _backgroundSpriteHeightSkillBookNone = 448;
	private static readonly int _backgroundSpriteHeightHasSkillBook = 870;

	private static readonly Vector3 _paramPositionSkillBookNone = new Vector3(293f, -111f, 0f);

	private static readonly Vector3 _paramPositionHasSkillBook = new Vector3(293f, -532f, 0f);

	[SerializeField]
	private List<TabItemFadeImage> _tabItemList;

	[SerializeField]
	private TabController _tabController;


	/// <summary>
	/// Chooses which skill books are listed; set from saved user data in Init and by OnSelectTab.
	/// </summary>
	private FieldingPositionType _selectedFieldingPositionType;
	/// <summary>
	/// Tab index of the list last shown, used to pick the slide direction on the next rebuild.
	/// </summary>
	private int _currentTabIndex;
	private Param _param;

	private bool _isPopUp = true;

	public override void Awake()
	{
		base.Awake();
		WireTaps("OnTapClose"); // as the prefab wired
	}

	public override void Init()
	{
		base.Init();

		// Pitcher gives index 0 and any other type gives 1; every tab item and the controller are
		// set to that index.
		_selectedFieldingPositionType = MyUserData.Instance.cutieSkillBookPositionType;
		int selectedIndex = GetTabIndexByFieldingPositionType(_selectedFieldingPositionType);

		if (_tabItemList != null)
		{
			for (int index = 0; index < _tabItemList.Count; ++index)
			{
				_tabItemList[index].Select(selectedIndex == index);
			}
		}

		if (_tabController != null)
		{
			_tabController.ChangeTabView(selectedIndex, false);
		}
	}


	/// <summary>
	/// Only children carrying a skill book item are destroyed before the base cleanup; other
	/// children of the table stay.
	/// </summary>
	public override void Format()
	{
		if (_skillBookTable != null)
		{
			foreach (Transform childTransform in _skillBookTable.children)
			{
				if (childTransform != null && childTransform.GetComponent<CutieSkillBookSeriesItem>() != null)
				{
					GameObject.Destroy(childTransform.gameObject);
				}
			}
		}

		base.Format();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// A parameter of another type becomes null, and StartScene then returns without filling
		// the window.
		_param = sceneParam as Param;
		if (_param != null)
		{
			InitWithParamInternal();
		}
	}

	private void InitWithParamInternal()
	{
	}

	public override void StartScene()
	{
		base.StartScene();

		if (_param == null)
		{
			return;
		}

		// A speciality id missing from master data closes the window at once.
		SpecialityData master = MasterDataManager.GetCutieSpeciality(_param.specialityId);
		if (master == null)
		{
			// キューティー能力データがない場合はエラー
			Close();
			return;
		}

		// ヘッダーセットアップ
		SetUpHeader(master.cutieAbilityType, master.GetName());

		// 次のレベルがあるなら
		SpecialityData nextLevelData = master.GetNextLevelData();
		// Only one of the next-level and max-level parts is shown, and the row background colour
		// follows it.
		if (nextLevelData != null)
		{
			_specialityMaxRoot.SetActive(false);
			_specialityNextRoot.SetActive(true);

			// 能力アイコンセットアップ
			foreach (RequireValues requireValue in _requireValues)
			{
				requireValue.Setup(_param.userCutieData, _param.cutieData, nextLevelData);
			}

			// 能力背景
			_requireValueBackground.ColorName = "txt_cutie_speciality_detail_has_next_level_bg";
		}
		else
		{
			_specialityMaxRoot.SetActive(true);
			_specialityNextRoot.SetActive(false);

			// 能力背景
			_requireValueBackground.ColorName = "txt_cutie_speciality_detail_max_level_bg";
		}

		// スキル一覧
		SetSkillBookList(false);
	}

	public void SetUpHeader(CutieAbilityType abilityType, string label)
	{
		if (_headerLabel != null)
		{
			_headerLabel.text = label;
		}

		if (_headerTable != null)
		{
			// Asks the table to lay out its children again after the label text changes.
			_headerTable.repositionNow = true;
		}
	}

	// 閉じるボタンをタップして閉じる
	private void OnTapClose()
	{
		Close();
	}

	// スキル名を生成する
	private void SetSkillBookList(bool isSlide = false)
	{
		StartCoroutine(CoSetSkillBookList(isSlide));
	}

	/// <summary>
	/// Re-reads the master each time, so the same path serves the first build and every tab switch.
	/// The list is cleared and one frame passes before the new entries are set.
	/// </summary>
	private IEnumerator CoSetSkillBookList(bool isSlide)
	{
		// 使うデータを収集する
		SpecialityData master = MasterDataManager.GetCutieSpeciality(_param.specialityId);


		_skillBookListContainer.Clear();

		yield return null;

		List<ListItemParam> skillBookList = new List<ListItemParam>();


		// 覚えるスキルが存在する前提
		if (master.skillBookSeriesIds != null && master.skillBookSeriesIds.Count > 0)
		{
			// タブ選択の位置をセットする
			int prevTabIndex = GetTabIndexByFieldingPositionType(_selectedFieldingPositionType);

			// 表示する
			_skillBookRoot.gameObject.SetActive(true);
			_scrollbarRoot.gameObject.SetActive(true);
			// Series missing from master data, or not usable by the selected position, are left
			// out.
			foreach (int skillBookSeriesId in master.skillBookSeriesIds)
			{
				// 習得スキルシリーズを見つける
				SkillBookSeriesData skillBookSeries = MasterDataManager.GetSkillBookSeries(skillBookSeriesId);
				if (skillBookSeries != null)
				{
					// 選択中のタイプで使えると言うスキルがあるか
					bool isUse = skillBookSeries.playerType.CanUse(_selectedFieldingPositionType);

					// 使えるならリストに入れる
					if (isUse)
					{
						// Built from 10 minus the grade and the id, zero padded: grade 3 and id 42
						// give "07_0000042_skill_note".
						string noteSpriteName = string.Format("{0:00}_{1:0000000}_skill_note", 10 - skillBookSeries.grade, skillBookSeries.id);
						skillBookList.Add(new CutieSkillBookSeriesItem.Param(skillBookSeriesId, noteSpriteName));
					}
				}
			}

			_scrollView.ResetPosition();
			_skillBookTable.repositionNow = true;
			popObject.transform.localPosition = _rootPositionHasSkillBook;
			_backgroundSprite.height = _backgroundSpriteHeightHasSkillBook;
			_requireRoot.transform.localPosition = _paramPositionHasSkillBook;
			_requireTitleSprite.spriteName = "speciality_detail_next_ttl_1";
			_requireTitleSprite.MakePixelPerfect();

			// タブ選択方向をセットする
			SlideObject.slideDirection = _currentTabIndex <= prevTabIndex ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
			// The direction above compares the old index with the new one: 0 to 1 slides Left, 1
			// to 0 Right, staying Left. The index is then stored for the next switch.
			_currentTabIndex = prevTabIndex;

			// Ordered by string comparison of each Param's objectName.
			skillBookList.Sort(SortSkillBookItem);

			_skillBookListContainer.Set<CutieSkillBookSeriesItem>(skillBookList, false);

			// Only tab switches play the slide sound and animation; the first build from
			// StartScene does not.
			if (isSlide)
			{
				Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab);
				_skillBookListContainer.StartSlide(10, false);
			}
		}
		else
		{
			// 表示しない
			_skillBookRoot.gameObject.SetActive(false);
			_scrollbarRoot.gameObject.SetActive(false);
			popObject.transform.localPosition = _rootPositionSkillBookNone;
			_backgroundSprite.height = _backgroundSpriteHeightSkillBookNone;
			_requireRoot.transform.localPosition = _paramPositionSkillBookNone;
			_requireTitleSprite.spriteName = "speciality_detail_next_ttl_2";
			_requireTitleSprite.MakePixelPerfect();
		}
	}

	// ポジションタイプからタブインデックスを取得する
	private int GetTabIndexByFieldingPositionType(FieldingPositionType type)
	{
		// Any type other than Pitcher maps to tab 1.
		return type == FieldingPositionType.Pitcher ? 0 : 1;
	}

	// タブインデックスからポジションタイプを取得する
	private FieldingPositionType GetFieldingPositionTypeByTabIndex(int index)
	{
		// Any index other than 0 maps to Fielder.
		return index == 0 ? FieldingPositionType.Pitcher : FieldingPositionType.Fielder;
	}

	// タブ選択
	private void OnSelectTab(int index)
	{
		// Every selection, including the current tab, rebuilds the list with a slide.
		_selectedFieldingPositionType = GetFieldingPositionTypeByTabIndex(index);
		SetSkillBookList(true);
	}

	// 並び替え
	private int SortSkillBookItem(ListItemParam a, ListItemParam b)
	{
		CutieSkillBookSeriesItem.Param paramA = (CutieSkillBookSeriesItem.Param)a;
		CutieSkillBookSeriesItem.Param paramB = (CutieSkillBookSeriesItem.Param)b;

		return paramA.objectName.CompareTo(paramB.objectName);
	}

	protected override void OnClose()
	{
		base.OnClose();

		// Runs after the base close handling, for any close that reaches OnClose.
		if (_param != null && _param.closeButtonFunction != null)
		{
			_param.closeButtonFunction();
		}
	}

	public override bool TryClose()
	{
		if (_isPopUp)
		{
			// Closes the same way as the close button and reports the request as handled.
			OnTapClose();
			return true;
		}
		return false;
	}
}
