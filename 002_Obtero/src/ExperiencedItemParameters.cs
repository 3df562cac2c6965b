using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Shows what a game item has grown into: its extension slots, its experience against the item's
/// maximum and its two skills; a tapped skill opens the skill detail with the owner popped down.
/// </summary>
public class ExperiencedItemParameters : Beltelio.Scene.BaseScript
{
	#region Serialized Fields

	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private string _backgroundSpriteName = "window_bg_panel";

	[SerializeField]
	private ThumbExtensionIcon[] _thumbExtensions = new ThumbExtensionIcon[0];

	[SerializeField]
	private UILabel _haveExtensionsLabel;

	[SerializeField]
	private UILabel _noneExtensionsLabel;

	[SerializeField]
	private UISlider _experienceSlider;

	[SerializeField]
	private UILabel _experienceValueLabel;

	[SerializeField]
	private UISprite _experienceSliderSprite;

	[SerializeField]
	private SkillIcon _skillIcon1;

	[SerializeField]
	private SkillEmpty _skillEmpty1;

	[SerializeField]
	private SkillIcon _skillIcon2;

	[SerializeField]
	private SkillEmpty _skillEmpty2;

	#endregion Serialized Fields

	/// <summary>
	/// popObject is the window to pop down while a skill detail is open (null: none); a master-only
	/// item passes 0 experience and 0 filled slots.
	/// </summary>
	public void SetParameter(FieldingPositionType position, PopObject popObject, GameItemData gameItem, int? normalSkillId, int? activeSkillId, int experiencePoint = 0, int extensionSlot = 0, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
	{
		if (_background != null)
		{
			_background.spriteName = _backgroundSpriteName + SpriteNameUtil.GetColorSuffix(colorType);
		}
		if (gameItem == null)
		{
			return;
		}

		// 拡張スロット: 埋まっている分は属性、残りは無し
		for (int i = 0; i < _thumbExtensions.Length; i++)
		{
			bool exists = i < gameItem.maxExtensionSlot;
			_thumbExtensions[i].gameObject.SetActive(exists);
			if (exists)
			{
				_thumbExtensions[i].Setup(i < extensionSlot ? gameItem.elementalAttribute : ElementalAttribute.None);
			}
		}
		_haveExtensionsLabel.gameObject.SetActive(gameItem.maxExtensionSlot > 0);
		_noneExtensionsLabel.gameObject.SetActive(gameItem.maxExtensionSlot <= 0);

		// 経験値
		int maxExperiencePoint = gameItem.maxExperiencePoint;
		if (maxExperiencePoint > 0)
		{
			_experienceValueLabel.text = experiencePoint + "/" + maxExperiencePoint;
			_experienceSlider.gameObject.SetActive(true);
			_experienceSlider.value = (float)experiencePoint / (float)maxExperiencePoint;
			_experienceSliderSprite.gameObject.SetActive(_experienceSlider.value != 0.0f);
		}
		else
		{
			_experienceValueLabel.text = "無";
			_experienceSlider.gameObject.SetActive(false);
		}

		// スキル
		SetSkill(_skillIcon1, _skillEmpty1, normalSkillId, position, popObject);
		SetSkill(_skillIcon2, _skillEmpty2, activeSkillId, position, popObject);
	}

	private void SetSkill(SkillIcon skillIcon, SkillEmpty skillEmpty, int? skillId, FieldingPositionType position, PopObject popObject)
	{
		int id = skillId.HasValue ? skillId.Value : 0;
		skillEmpty.gameObject.SetActive(id <= 0);
		skillIcon.gameObject.SetActive(id > 0);
		if (id <= 0)
		{
			return;
		}
		skillIcon.SetData(id, true, SkillIcon.CheckIsGrayoutSkill(id, position), WeatherAttribute.None);
		skillIcon.OnClickIcon = (tappedId) => {
			if (popObject != null)
			{
				popObject.PopDown();
			}
			Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(position, null, tappedId, false, 0, () => {
				if (popObject != null)
				{
					popObject.PopUp();
				}
			}));
		};
	}
}
