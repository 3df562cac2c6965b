/*
 * Draws one skill as a tappable icon. SetData stores the skill's id, action type, player type,
 * name, level, working and grayout flags and weather, then calls SetView, which runs UpdateImage
 * to rebuild every sprite, label, color and depth from those fields. OnClickSkillIcon passes the
 * stored id to the OnClickIcon delegate when one is set. Static helpers build an ordered list of
 * equipped skill ids from equipment data. They also decide whether a skill is grayed out for a
 * fielding position and ability, and whether an equipped normal skill is overridden by another of
 * the same code id.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;

/// <summary>
/// スキルアイコン
/// </summary>
[ExecuteInEditMode]
public class SkillIcon : ColorEnableButton {
	[SerializeField]
	private UIWidget[]	_childrenWidget;
	[SerializeField]
	private UISprite _actionTypeFrame;
	[SerializeField]
	private UISprite _actionTypeLabel;
	[SerializeField]
	private UISprite _playerTypeBG;
	[SerializeField]
	private UISprite _playerTypeIcon;
	[SerializeField]
	private ShirinkWidthLabel _shirinkNameLabel;
	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private UISprite _levelHeader;
	[SerializeField]
	private NumberImage _levelNumber;
	[SerializeField]
	private NumberImage _levelNumberShadow; // レベルの影
	[SerializeField]
	private UISprite _notWorkingSprite; // 未発動スキル
	[SerializeField]
	private UISprite _weatherIcon; // 天候

	/// <summary>
	/// Base depth for the icon's widgets; the setter redraws at once so the children are restacked.
	/// </summary>
	[SerializeField]
	private int _depth = 40;
	public int depth {
		get {
			return _depth;
		}
		set {
			_depth = value;
			SetView();
		}
	}

	/// <summary>
	/// Name length at which the plain name label starts to be squeezed horizontally; it is used
	/// only when there is no shrinking label.
	/// </summary>
	[SerializeField]
	private int _textFullSizeLength = 10;

	// スキルID
	private int _skillId;
	// type
	private SkillActionType _actionType;
	// プレイヤータイプ
	private SkillPlayerType _playerType;
	// レベル. null を入れておくと画面上では空文字と判定されてレベルが表示されない
	private int? _level;
	// name
	private string _skillName;
	// 発動スキルならtrue
	private bool _isWorking = true;
	// 外野スキルならtrue
	private bool _isGrayout = false;
	// 天候
	private WeatherAttribute _weatherAttribute = WeatherAttribute.None;

	private onClickIcon _onClickIcon;
	public onClickIcon OnClickIcon {
		get {
			return _onClickIcon;
		}
		set {
			_onClickIcon = value;
		}
	}
	public delegate void onClickIcon( int skillId );

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired
		WireTaps( new GameObject[] { gameObject }, new string[] { "OnClickSkillIcon" } );
	}

	/// <summary>
	/// A grayed-out skill reports itself as not color-enabled even when the base button is enabled,
	/// and UpdateImage then darkens the name and level.
	/// </summary>
	public override bool IsColorEnable {
		get {
			return base.IsColorEnable && !_isGrayout;
		}
	}
	
	public SkillPlayerType skillPlayerType
	{
		get {
			return _playerType;
		}
	}
	
	public SkillActionType skillActionType
	{
		get {
			return _actionType;
		}
	}
	
	protected override void SetView()
	{
		base.SetView();
		UpdateImage();
	}

	private void UpdateImage()
	{
		// depth
		{
			// Children get consecutive depths in array order, e.g. depth 40 with three widgets
			// gives 40, 41 and 42.
			int i = 0;
			foreach( var widget in _childrenWidget ) {
				widget.depth = depth + i;
				i++;
			}
		}

		// type
		{
			if( _actionTypeFrame != null ) {
				// Sprite names are the prefix plus the lowercased enum name, so the frame and
				// label follow the action type's name.
				_actionTypeFrame.spriteName = "skill_unit_bg_" + _actionType.ToString().ToLower();
			}
			if( _actionTypeLabel != null ) {
				_actionTypeLabel.spriteName = "skill_unit_txt_" + _actionType.ToString().ToLower();
				_actionTypeLabel.MakePixelPerfect();
			}
		}

		{
			// The player-type icon is chosen by the enum's integer value, not its name.
			int index = (int)_playerType;
			_playerTypeIcon.spriteName = "skill_unit_type_" + index;
			_playerTypeIcon.MakePixelPerfect();

			// 現在のスキルが表示される試合の天候属性が異なるなら None に変更
			GameState gameState = GameServiceGenerated.New().GetState();
			// Weather shows only when a game is selected and its weather matches the stored value.
			// Otherwise the field itself is reset to None, so later redraws also show no weather.
			if( (gameState == null || gameState.selectedGame == null) || (_weatherAttribute != gameState.selectedGame.data.weatherAttribute) ) {
				_weatherAttribute = WeatherAttribute.None;
			}
			Weather.SetWeatherIcon( _weatherIcon, _weatherAttribute, Weather.IconSize.Item_30 );
		}
		// The background is hidden for SkillPlayerType.None and is wider for Bench (72) than for
		// the other types (48).
		_playerTypeBG.gameObject.SetActive(_playerType != SkillPlayerType.None);
		_playerTypeBG.width = _playerType == SkillPlayerType.Bench ? 72 : 48;

		// 未発動スキル対応
		if( _notWorkingSprite != null ) {
			if( !_isWorking ) {
				_notWorkingSprite.gameObject.SetActive( true );
				_notWorkingSprite.MakePixelPerfect();
			}
			else {
				_notWorkingSprite.gameObject.SetActive( false );
			}
		}
		// colorEnable && !isGrayout でグレー設定
		Color c = Color.white;
		// Resetting to white first lets a later redraw undo a previous gray. When the icon is
		// disabled, the halved white gives (0.5, 0.5, 0.5, 1).
		_nameLabel.color = c;
		_levelNumber.color = c;
		if( !IsColorEnable ) {
			Color color = new Color((_levelNumber.color.r/2), (_levelNumber.color.g/2), (_levelNumber.color.b/2), 1);
			_nameLabel.color = color;
			_levelNumber.color = color;
		}

		// These run after the children loop, so these two depths win if either widget is also
		// listed there; the shadow stays one step below the number.
		_levelNumber.depth = depth + 2;
		_levelNumberShadow.depth = depth + 1; // レベルの影は、レベルよりも下

		if( _shirinkNameLabel != null ) {
			_shirinkNameLabel.text = _skillName;
		} else {
			// Worked with the default of 10: a name of 10 characters or fewer keeps scale 1, 11
			// gives 0.8, 12 gives 0.7, 13 gives 0.6, and 14 or more gives 0.5. A null name leaves
			// the scale as it was.
			_nameLabel.text = _skillName;
			if (_skillName != null) {
				var nameLength = _skillName.Length;
				if (nameLength >= (_textFullSizeLength + 4)) {
					_nameLabel.transform.localScale = new Vector3(.5f, 1, 1);
				} else if (nameLength >= (_textFullSizeLength + 3)) {
					_nameLabel.transform.localScale = new Vector3(.6f, 1, 1);
				} else if (nameLength >= (_textFullSizeLength + 2)) {
					_nameLabel.transform.localScale = new Vector3(.7f, 1, 1);
				} else if (nameLength >= (_textFullSizeLength + 1)) {
					_nameLabel.transform.localScale = new Vector3(.8f, 1, 1);
				} else if (nameLength >= (_textFullSizeLength)) {
					_nameLabel.transform.localScale = new Vector3(1, 1, 1);
				} else {
					_nameLabel.transform.localScale = Vector3.one;
				}
			}
		}
		// A null level hides the header, the number and the optional shadow together.
		if( _level != null ) {
			_levelHeader.gameObject.SetActive(true);
			_levelNumber.gameObject.SetActive(true);
			_levelNumber.number = _level.Value;
			if (_levelNumberShadow != null) {
				_levelNumberShadow.gameObject.SetActive(true);
				_levelNumberShadow.number = _level.Value;
			}
		}
		else {
			_levelHeader.gameObject.SetActive(false);
			_levelNumber.gameObject.SetActive(false);
			if (_levelNumberShadow != null) {
				_levelNumberShadow.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 表示情報インポート
	/// </summary>
	public void SetData( int skillId, bool isWorking = true, bool isGrayout = false, WeatherAttribute weatherAttribute = WeatherAttribute.None ) {
		// A skill id missing from master data is shown as an empty placeholder: id 0, type None,
		// no name or level, working and not grayed. Only the passed weather is kept.
		SkillData skill = MasterDataManager.GetSkillData( skillId );
		if (skill != null) {
			this.SetData( skillId, skill.actionType, skill.playerType, skill.name, skill.level, isWorking, isGrayout, weatherAttribute );
		}
		else {
			// スキルが存在しないパターンは想定していないので、
			// 暫定的に存在してないスキル状態をわたす
			this.SetData( 0, SkillActionType.None, SkillPlayerType.None, "", null, true, false, weatherAttribute );
		}
	}
	public void SetData( int skillId, SkillActionType actionType, SkillPlayerType playerType, string name, int? level, bool isWorking = true, bool isGrayout = false, WeatherAttribute weatherAttribute = WeatherAttribute.None )
	{
		// All fields are set before a single redraw, so UpdateImage never sees a half-updated
		// state.
		_skillId = skillId;
		_actionType = actionType;
		_playerType = playerType;
		_skillName = name;
		_level = level;
		_isWorking = isWorking;
		_isGrayout = isGrayout;
		_weatherAttribute = weatherAttribute;
		
		SetView();
	}
	
	public void OnClickSkillIcon()
	{
		if( _onClickIcon != null ) {
			_onClickIcon( _skillId );
		}
	}

	/// <summary>
	/// Adds the active skill id before the normal skill id; a null item or a null id adds nothing.
	/// </summary>
	private static void EquippedSkillAddList(ref List<int> list, UserGameItemLargeData item) {
		if (item != null) {
			if (item.activeSkillId != null) {
				list.Add(item.activeSkillId.Value);
			}
			if (item.normalSkillId != null) {
				list.Add(item.normalSkillId.Value);
			}
		}
	}
	/// <summary>
	/// 装備スキル取得
	/// </summary>
	public static List<int> GetEquippedSkills( List<UserGameItemLargeData> equipDataList )
	{
		List<int> equipedSkills = new List<int>();
		
		// 優先度順
		int[] priorities = new int[] { UserGameItemLargeData.mainEquipItemPriority, UserGameItemLargeData.sub1EquipItemPriority, UserGameItemLargeData.sub2EquipItemPriority };

		// アイテム種別の順でソートして見たい
		//   ex) バット:メイン、グローブ:メイン、スパイク:メイン、バット:サブ1... という順がベスト
		ItemBase.ItemType[] itemTypeSortArray = new ItemBase.ItemType[] { ItemBase.ItemType.Bat, ItemBase.ItemType.Glove, ItemBase.ItemType.Spike };
		// Priority is the outer loop and item type the inner, giving main bat, main glove, main
		// spike, then sub1 bat and so on. Items with another priority, another type or a null
		// gameItem are skipped. Several items that match the same slot are all added, in list
		// order.
		foreach ( var priority in priorities ) {
			foreach ( var itemType in itemTypeSortArray ) {
				foreach ( var item in equipDataList ) {
					if ( item.priority == priority && item.gameItem != null && item.gameItem.type == itemType ) {
						EquippedSkillAddList( ref equipedSkills, item );
					}
				}
			}
		}
		
		return equipedSkills;
	}
	
	public static List<int> GetEquippedSkills( UserEquippedItemsData equipData )
	{
		List<int> equippedSkills = new List<int>();
		// Fixed order of bat, glove, spike; equipData itself must not be null.
		EquippedSkillAddList(ref equippedSkills, equipData.bat);
		EquippedSkillAddList(ref equippedSkills, equipData.glove);
		EquippedSkillAddList(ref equippedSkills, equipData.spike);
		
		return equippedSkills;
	}
	
	public static List<int> GetEquippedSkills( EquippedUserGameItemData equipData ) {
		List<int> equippedSkills = new List<int>();
		EquippedSkillAddList(ref equippedSkills, equipData.bat);
		EquippedSkillAddList(ref equippedSkills, equipData.glove);
		EquippedSkillAddList(ref equippedSkills, equipData.spike);
		
		return equippedSkills;
	}

	/// <summary>
	/// The ability argument is passed on to the skill data overload.
	/// </summary>
	public static bool CheckIsGrayoutSkill( int skillId, FieldingPositionType positionType, AbilityEntity abilityData=null )
	{
		// An unknown id yields null skill data, which the other overload treats as not grayed out.
		return CheckIsGrayoutSkill( MasterDataManager.GetSkillData( skillId ), positionType, abilityData );
	}

	public static bool CheckIsGrayoutSkill( SkillData skillData, FieldingPositionType positionType, AbilityEntity abilityData=null )
	{
		// The position check comes first. If it does not gray the skill and an ability is given,
		// the result depends only on the skill's ability condition: grayed when the condition
		// exists and CanUse fails, and not grayed when there is no condition.
		bool isGrayoutPlayerType = false;
		if( skillData != null && positionType != FieldingPositionType.None ) {
			// 打順限定のスキルは外野スキルが使用できない
			isGrayoutPlayerType = !ConstSkillExt.CanUse( skillData.playerType, positionType );
		}
		// 特性がついている場合は、CanUse
		if( !isGrayoutPlayerType && abilityData != null && skillData != null ) {
			SkillAbilityConditionData skillAbilityCondition = skillData.GetSkillAbilityConditionData();
			return skillAbilityCondition != null && !skillAbilityCondition.CanUse( abilityData );
		}
		return isGrayoutPlayerType;
	}

	/// <summary>
	/// 装備を外した場合に発動しなくなるスキルを除外
	/// </summary>
	public static bool CheckIsWorkingSkill( int id, List<int> equippedSkills )
	{
		// Only Normal skills can be marked not working. A Normal skill fails when an equipped
		// skill with the same codeId and an equal or higher level comes later in the list. With [A
		// lv2, B lv2], A fails and B works, so ties go to the later one. Null levels are never
		// compared, and an unknown id counts as working.
		bool isCanUse = true;
		SkillData skillData = MasterDataManager.GetSkillData(id);

		if (skillData != null) {
			if (skillData.actionType == SkillActionType.Normal) {
				// 後に装備してる同系統スキルのレベルが同じか上である場合はfalse

				foreach (var otherSkillId in equippedSkills) {
					if (id == otherSkillId) {
						continue;
					}
					SkillData otherSkillData = MasterDataManager.GetSkillData(otherSkillId);
					if (otherSkillData != null && skillData.codeId == otherSkillData.codeId) {
						if (skillData.level != null && otherSkillData.level != null && skillData.level <= otherSkillData.level) {
							// An id missing from the list gets IndexOf -1, which sorts before
							// every other entry.
							if (equippedSkills.IndexOf(id) < equippedSkills.IndexOf(otherSkillId)) {
								isCanUse = false;
								break;
							}
						}
					}
				}
			}
		}

		return isCanUse;
	}
}
