/*
 * Shows one skill slot: the level picks the background image and the star count, and the slot's
 * Button starts disabled.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero;
using Obtero.Common;

[RequireComponent(typeof(Button))]
public class SkillItem : BaseScript
{
	[SerializeField]
	protected string _noneSkillBackImageName = string.Empty;

	[SerializeField]
	protected string[] _levelBackImageNames = new string[0];

	[SerializeField]
	protected UILabel _skillName;

	[SerializeField]
	protected SkillLevelStars _levelStars;

	[SerializeField]
	protected UISprite _levelBackImage;

	protected Button _button;

	private uint _skillId;
	private uint _level;

	public uint skillId
	{
		get {
			return _skillId;
		}
		set {
			// Assigning the same id returns early; nothing else in this class reads the id.
			if (_skillId == value) {
				return;
			}
			_skillId = value;
		}
	}

	public uint level
	{
		get {
			return _level;
		}
		set {
			_level = value;
			// Level 0, or a level above the image array length, is shown as no skill and
			// clears the name; level n uses image n-1.
			if (_level == 0 || _level > _levelBackImageNames.Length) {
				_levelBackImage.spriteName = _noneSkillBackImageName;
				_levelStars.level = 0;
				_skillName.text = string.Empty;
			} else {
				// Level 2 with three image names uses the second image and two stars; this class
				// clears the skill name but never sets it.
				_levelBackImage.spriteName = _levelBackImageNames[_level - 1];
				_levelStars.level = _level;
			}
		}
	}

	public override void Awake()
	{
		base.Awake ();

		_button = GetComponent<Button>();
		// The slot starts disabled and with skill id 0.
		_button.IsEnabled = false;
		skillId = 0;
	}

	public override void Init()
	{
		base.Init ();
	}

	public void OnTapSkill(){
	}
}
