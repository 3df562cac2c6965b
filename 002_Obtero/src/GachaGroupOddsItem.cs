/*
 * Draws one row of the gacha odds list in one of three forms: a category heading, a grade line
 * with stars and a rate, or an item line with an icon, a name and a rate. The Param constructor
 * that was used decides the form. SetUp first hides all three roots, then shows only the one that
 * matches setupType. It also sets the widget height so the list spaces headings and items
 * differently.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class GachaGroupOddsItem : ListItemBase
{
	/// <summary>
	/// Each constructor fills only the fields of its own form and records that form in setupType.
	/// The base gets nulls because these rows carry no data and no tap callback.
	/// </summary>
	public class Param : ListItemParam
	{
		public enum SetupType
		{
			Category,
			Grade,
			GameItem
		}

		public Param(string category) : base(null, null, null)
		{
			this.category = category;
			setupType = SetupType.Category;
		}

		public Param(int grade, string gradeRatio) : base(null, null, null)
		{
			this.grade = grade;
			this.gradeRatio = gradeRatio;
			setupType = SetupType.Grade;
		}

		public Param(GameItemData gameItemData, string itemRatio) : base(null, null, null)
		{
			this.gameItemData = gameItemData;
			this.itemRatio = itemRatio;
			setupType = SetupType.GameItem;
		}

		public string category { get; private set; }
		public int grade { get; private set; }
		public string gradeRatio { get; private set; }
		public string itemRatio { get; private set; }
		public GameItemData gameItemData { get; private set; } 
		public SetupType setupType { get; private set; }
	}

	[SerializeField] private GameObject _categoryRoot;
	[SerializeField] private UILabel _categoryLabel;

	[SerializeField] private GameObject _gradeRoot;
	[SerializeField] private UILabel _gradeLabel;
	[SerializeField] private UILabel _gradeRatioLabel;
	[SerializeField] private GameObject[] _gradeStar;

	[SerializeField] private GameObject _gachaItemRoot;
	[SerializeField] private UILabel _itemNameLabel;
	[SerializeField] private UILabel _itemRatioLabel;
	[SerializeField] private Transform _itemIconRoot;
	[SerializeField] private ItemIcon _itemIconPrefab;

	[SerializeField] private UIWidget _widget;

	/// <summary>
	/// Heading rows, both category and grade, are 60 high; item rows are 120 high to fit the icon.
	/// </summary>
	private const int TITLE_HEIGHT = 60;
	private const int ITEM_HEIGHT = 120;
	
	/// <summary>
	/// U+FE0E asks for text-style rather than emoji-style rendering of the diamond.
	/// </summary>
	private const string CATEGORY_LABEL_FORMAT = "♦\uFE0E{0}";
	private	const string GRADE_LABEL_FORMAT = "★{0}出現率";
	/// <summary>
	/// Rate strings are shown exactly as given with "%" appended, so "0.5" displays as "0.5%".
	/// </summary>
	private const string RATIO_LABEL_FORMAT = "{0}%";

	private Param _param = null;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		// A param that is not a Param becomes null here, so the row returns with all three roots
		// hidden.
		_param = listItemParam as Param;

		_categoryRoot.SetActive(false);
		_gradeRoot.SetActive(false);
		_gachaItemRoot.SetActive(false);

		if(_param == null)
		{
			return;
		}

		switch(_param.setupType)
		{
		case Param.SetupType.Category:
			_categoryRoot.SetActive(true);
			_categoryLabel.text = string.Format(CATEGORY_LABEL_FORMAT, _param.category);
			_widget.height = TITLE_HEIGHT;
			break;

		case Param.SetupType.Grade:
			_gradeRoot.SetActive(true);
			_gradeLabel.text = string.Format(GRADE_LABEL_FORMAT, _param.grade);
			_gradeRatioLabel.text = string.Format(RATIO_LABEL_FORMAT, _param.gradeRatio);
			// Activates one star per grade level, capped at the array length. Grade 3 turns on
			// stars 0 to 2, and a grade above the star count shows every star.
			for(var i = 0 ; i < _param.grade ; i++)
			{
				if( i < _gradeStar.Length )
				{
					_gradeStar[i].gameObject.SetActive(true);
				}
			}
			_widget.height = TITLE_HEIGHT;
			break;

		case Param.SetupType.GameItem:
			_gachaItemRoot.SetActive(true);
			_itemRatioLabel.text = string.Format(RATIO_LABEL_FORMAT, _param.itemRatio);
			_itemNameLabel.text = _param.gameItemData.name;
			// A new icon is cloned under _itemIconRoot on each item setup.
			var itemIcon = ObjectUtil.CloneGameObject<ItemIcon>(_itemIconPrefab, _itemIconRoot);
			itemIcon.SetGameItemData(_param.gameItemData);
			_widget.height = ITEM_HEIGHT;
			break;
		}
	}
}
