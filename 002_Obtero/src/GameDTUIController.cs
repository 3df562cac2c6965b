/*
 * Holds scene references to the scoreboard, the field objects and the footer's buttons and sprite,
 * and exposes them for reading; only the scoreboard has a setter.
 */
using UnityEngine;

public class GameDTUIController : MonoBehaviour
{
	[SerializeField]
	private Scoreboard _scoreboard;

	[SerializeField]
	private GameObject _field;

	[SerializeField]
	private GameObject _gameFieldRoot;

	[SerializeField]
	private Button _footerSwitchSkillButton;

	[SerializeField]
	private UISprite _footerSwitchSkillSprite;

	[SerializeField]
	private Button _footerAboutWaveButton;

	public Scoreboard scoreboard
	{
		get
		{
			return this._scoreboard;
		}
		set
		{
			this._scoreboard = value;
		}
	}

	public GameObject field
	{
		get
		{
			return this._field;
		}
	}

	public GameObject gameFieldRoot
	{
		get
		{
			return this._gameFieldRoot;
		}
	}

	public Button footerSwitchSkillButton
	{
		get
		{
			return this._footerSwitchSkillButton;
		}
	}

	public UISprite footerSwitchSkillSprite
	{
		get
		{
			return this._footerSwitchSkillSprite;
		}
	}

	public Button footerAboutWaveButton
	{
		get
		{
			return this._footerAboutWaveButton;
		}
	}
}
