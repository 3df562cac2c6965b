/*
 * Fills a player profile header from a ProfilePlayerDetailPlayerData: name, position icon,
 * syllable text, skills, personality icons, evaluation text, weather icon, and the ability block,
 * which is handed to PersonalProfileAbilityInfo. Which markers are shown depends on comparing ids
 * with MyUserData.Instance. Own-user contents are chosen by user id. The main, practice and other
 * markers are chosen by player id through ChangeMainChara, which can also be called on its own.
 * The fixed serialized arrays of skill items and personality sprites are filled up to the data's
 * count, and the remaining slots are cleared or hidden.
 */
using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Const;
using DG.Tweening;
using UnityEngine;

public class PersonalProfile : Beltelio.Scene.BaseScript
{
	#region Serialized Fields

	[SerializeField]
	private UILabel _playerName;

	[SerializeField]
	private UISprite _position;

	[SerializeField]
	private UILabel _syllable;

	[SerializeField]
	private GameObject _practicePlayerObj;

	[SerializeField]
	private GameObject _mainPlayerObj;

	[SerializeField]
	private GameObject _otherPlayerObj;

	[SerializeField]
	private UISprite _weatherIcon;

	[SerializeField]
	private GameObject[] _ownPlayerContents;

	[SerializeField]
	private PersonalProfileAbilityInfo _abilityInfo;

	[SerializeField]
	private UISprite[] _personalities;

	[SerializeField]
	private ProfileCharaSkillItem[] _skills;

	[SerializeField]
	private UILabel _evaluationSyllable;

	#endregion

	public PersonalProfileAbilityInfo abilityInfo {
		get { return _abilityInfo; }
	}

	public void ChangeMainChara(long playerId)
	{
		var isMainChara = 	playerId == MyUserData.Instance.mainPlayer.id;
		_mainPlayerObj.gameObject.SetActive(isMainChara);
		_otherPlayerObj.SetActive(!isMainChara);
		// Exactly one of the main and other markers is active; the practice marker appears only
		// for a non-main player whose id matches the practice player's id.
		_practicePlayerObj.SetActive(!isMainChara && playerId == MyUserData.Instance.practicePlayer.id);
	}

	/// <summary>
	///  表示データのセット
	/// </summary>
	/// <param name="playerData"></param>
	public void SetData(ProfilePlayerDetailPlayerData playerData)
	{
		_playerName.text = playerData.name;
		var positionIcon = SpriteNameUtil.GetPositionTypeIconSpriteName(37, (FieldingPositionType)playerData.positionType);
		_position.spriteName = positionIcon;

		UpdateSyllable(playerData.syllable);

		bool isOwnPlayer = playerData.userId == MyUserData.Instance.id;

		foreach(var _obj in _ownPlayerContents) {
			_obj.SetActive(isOwnPlayer);
		}

		ChangeMainChara(playerData.id);

		//スキル
		SetPlayerSkills(playerData);

		// 気質
		SetPlayerPersonalities(playerData);

		_evaluationSyllable.text = playerData.evaluationSyllable;

		// Passing false selects the non-detail view of PersonalProfileAbilityInfo.SetData, where
		// league-synced values and styling can apply.
		_abilityInfo.SetData(playerData, false);

		// The weather icon is shown only for the main player and hidden for everyone else.
		if(playerData.id == MyUserData.Instance.mainPlayer.id) {
			Weather.SetWeatherIcon(_weatherIcon, playerData.playerWeatherAttribute, Weather.IconSize.Normal);
			_weatherIcon.gameObject.SetActive(true);
		} else {
			_weatherIcon.gameObject.SetActive(false);
		}
	}

	private void SetPlayerSkills(ProfilePlayerDetailPlayerData playerData)
	{
		for(int i = 0; i < _skills.Length; i++) {
			// Slots beyond the skill count, or every slot when the list is null, get Setup(null,
			// null); with 2 skills and 4 slots, slots 0–1 are filled and slots 2–3 are cleared.
			if(playerData.playerSkills != null && i < playerData.playerSkills.Count) {
				_skills[i].Setup(playerData, playerData.playerSkills[i]);
			} else {
				_skills[i].Setup(null, null);
			}
		}
	}

	private void SetPlayerPersonalities(ProfilePlayerDetailPlayerData playerData)
	{
		var avatarData = playerData.avatar;
		for(int i = 0; i < _personalities.Length; i++) {
			var personality = _personalities[i];
			// playerData.avatar must be non-null; a null or short personalityIds list only hides
			// the unused icons.
			if(avatarData.personalityIds != null && i < avatarData.personalityIds.Count) {
				personality.gameObject.SetActive(true);
				personality.spriteName = SpriteNameUtil.GetPersonalityIconName(avatarData.personalityIds[i]);
				// Resizes the sprite to the native size of the newly assigned icon.
				personality.MakePixelPerfect();
			} else {
				personality.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateSyllable(string newSyllable)
	{
		_syllable.text = newSyllable;
	}
}
