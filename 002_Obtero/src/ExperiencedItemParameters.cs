/*
 * Fills one item's detail panel: extension slot thumbs, an experience bar with its count, and two
 * skill icons. SetParameter first resets the thumbs, then shows placeholders for a null item, or
 * else fills each part from the item data and the counts passed in. SetupSkill wires each skill
 * icon so a tap hides popObject, opens the skill detail scene, and shows popObject again when that
 * scene closes.
 */
using Obtero.Models.Data;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// The grown side of a game item: its extension slots (the filled ones in the item's element),
/// its experience towards the maximum, and its two skills, each of which opens the skill detail
/// (the window around it, popObject, steps aside meanwhile).
/// </summary>
public class ExperiencedItemParameters : MonoBehaviour
{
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
	[SerializeField]
	private UISprite _skillIconHeadLine;

	public void SetParameter(FieldingPositionType positionType, PopObject popObject, GameItemData gameItemData, int? normalSkillId, int? activeSkillId,
		int experiencePoint = 0, int extensionSlot = 0, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
	{
		_skillIconHeadLine.spriteName = "window_bg_headline" + SpriteNameUtil.GetColorSuffix(colorType);
		// Every thumb is hidden first, so slots left over from a previously shown item don't stay
		// visible.
		foreach (ThumbExtensionIcon thumb in _thumbExtensions)
		{
			thumb.gameObject.SetActive(false);
		}
		if (gameItemData == null)
		{
			_haveExtensionsLabel.gameObject.SetActive(false);
			_noneExtensionsLabel.gameObject.SetActive(true);
			_experienceValueLabel.text = "無";
			_experienceSlider.gameObject.SetActive(false);
			_skillIcon1.gameObject.SetActive(false);
			_skillIcon2.gameObject.SetActive(false);
			return;
		}

		// The first extensionSlot slots show the item's element, the rest none.
		bool hasExtension = gameItemData.maxExtensionSlot > 0;
		_haveExtensionsLabel.gameObject.SetActive(hasExtension);
		_noneExtensionsLabel.gameObject.SetActive(!hasExtension);
		// The shown slots are capped by the array length. For example, maxExtensionSlot 3,
		// extensionSlot 1 and four thumbs gives thumb 0 the element, thumbs 1 and 2 None, and
		// leaves thumb 3 hidden.
		for (int i = 0; i < gameItemData.maxExtensionSlot && i < _thumbExtensions.Length; i++)
		{
			_thumbExtensions[i].gameObject.SetActive(true);
			_thumbExtensions[i].Setup(i < extensionSlot ? gameItemData.elementalAttribute : ElementalAttribute.None);
		}

		int maxExperiencePoint = gameItemData.maxExperiencePoint;
		if (maxExperiencePoint > 0)
		{
			_experienceValueLabel.text = experiencePoint + "/" + maxExperiencePoint;
			_experienceSlider.gameObject.SetActive(true);
			// The division is done in floats, so 30 of 120 points gives 0.25. The fill sprite is
			// hidden only at exactly zero.
			_experienceSlider.value = (float)experiencePoint / (float)maxExperiencePoint;
			_experienceSliderSprite.gameObject.SetActive(_experienceSlider.value != 0.0f);
		}
		else
		{
			_experienceValueLabel.text = "無";
			_experienceSlider.gameObject.SetActive(false);
		}

		SetupSkill(_skillIcon1, _skillEmpty1, normalSkillId, positionType, popObject);
		SetupSkill(_skillIcon2, _skillEmpty2, activeSkillId, positionType, popObject);
	}

	private static void SetupSkill(SkillIcon skillIcon, SkillEmpty skillEmpty, int? skillId, FieldingPositionType positionType, PopObject popObject)
	{
		// A null id and any id of zero or below both mean no skill, and the empty placeholder is
		// shown instead.
		int id = skillId.HasValue ? skillId.Value : 0;
		bool hasSkill = id > 0;
		skillEmpty.gameObject.SetActive(!hasSkill);
		skillIcon.gameObject.SetActive(hasSkill);
		if (!hasSkill)
		{
			return;
		}
		skillIcon.SetData(id, true, SkillIcon.CheckIsGrayoutSkill(id, positionType), WeatherAttribute.None);
		// The handler is assigned, not added, so reusing an icon replaces its earlier tap handler.
		// The lambda captures this call's positionType and popObject.
		skillIcon.OnClickIcon = (clickedId) =>
		{
			if (popObject != null)
			{
				popObject.PopDown();
			}
			// The dialog's last argument is its close callback, which brings popObject back after
			// PopDown hid it.
			Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(
				positionType, null, clickedId, false, 0, () =>
				{
					if (popObject != null)
					{
						popObject.PopUp();
					}
				}));
		};
	}
}
