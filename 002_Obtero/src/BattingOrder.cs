/*
 * Runs the pre-game batting order screen. Awake tops the slot list up to nine pairs from a
 * resource prefab, and the setters fill the game number, title, each team's name, block and side
 * label, and the batters of each order slot, with index 0 for the player's team and 1 for the
 * opponent. CoShowBattingOrder then plays the header, reveals each pair whose firstAttack or
 * secondAttack has data, snaps everything to its rest layout, plays a flare unless it is rainy and
 * shows the button; CoHideBattingOrder fades the panel out and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// 試合前の打順表示
/// </summary>
public class BattingOrder : MonoBehaviour
{
	[SerializeField]
	private UILabel _gameNumber;

	[SerializeField]
	private UILabel _gameName;

	[SerializeField]
	private GameObject[] _teamNameRoot;

	[SerializeField]
	private SpacingLabel[] _teamName;

	[SerializeField]
	private SpacingLabel[] _blockName;

	[SerializeField]
	private UILabel[] _ruiName;

	[SerializeField]
	private Animation _battingOrderHeader;

	[SerializeField]
	private UITable _battingOrderTable;

	[SerializeField]
	private List<BatterListPair> _battingOrderPlayers;

	[SerializeField]
	private TouchButton _battingOrderButtons;

	[SerializeField]
	private Animation _flare;

	[SerializeField]
	private Animation _hide;

	[SerializeField]
	private UIPanel _mainPanel;

	/// <summary>
	/// Rest positions of the two team headers, applied once the header animation has finished.
	/// </summary>
	private static readonly Vector3 _leftHeaderPosition = new Vector3(-185f, 455f, 0f);
	private static readonly Vector3 _rightHeaderPosition = new Vector3(185f, 455f, 0f);

	public void Awake()
	{
		// Each team's header (its name, block and side) and a pair of batters an order, as the scene file filled them.
		if (_teamNameRoot.Length == 0) { _teamNameRoot = new GameObject[2]; _teamName = new SpacingLabel[2]; _blockName = new SpacingLabel[2]; _ruiName = new UILabel[2]; }
		// The condition stops at the first slot that already has a team name label, so slot 1 is
		// only built when slot 0 was built too; each built slot gets a root with name, block and
		// side labels as children.
		for (int i = 0; i < 2 && _teamName[i] == null; i++) { _teamNameRoot[i] = NGUITools.AddChild<Transform>(gameObject).gameObject; _teamName[i] = NGUITools.AddChild<SpacingLabel>(_teamNameRoot[i]); _blockName[i] = NGUITools.AddChild<SpacingLabel>(_teamNameRoot[i]); _ruiName[i] = NGUITools.AddChild<UILabel>(_teamNameRoot[i]); }
		while (_battingOrderPlayers.Count < 9) _battingOrderPlayers.Add(Instantiate(Resources.Load<BatterListPair>("BatterListPair"), _battingOrderTable.transform));
		// The flare starts hidden and is only shown while its animation plays.
		_flare.gameObject.SetActive(false);
	}

	/// <summary>
	/// 試合番号
	/// </summary>
	/// <param name="number"></param>
	public void SetGameNumber(int number)
	{
		// A positive number such as 3 shows 第3試合; zero or a negative number hides the label.
		if (number > 0)
		{
			_gameNumber.gameObject.SetActive(true);
			_gameNumber.text = string.Format("第{0}試合", number);
		}
		else
		{
			_gameNumber.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 試合名
	/// </summary>
	/// <param name="title"></param>
	public void SetGameTitle(string title)
	{
		_gameName.text = title;
	}

	/// <summary>
	/// チーム名
	/// </summary>
	public void SetName(bool isMyTeam, string name)
	{
		_teamName[isMyTeam ? 0 : 1].text = name;
	}

	/// <summary>
	/// ブロック名
	/// </summary>
	/// <param name="isMyTeam"></param>
	/// <param name="name"></param>
	public void SetBlock(bool isMyTeam, string name)
	{
		_blockName[isMyTeam ? 0 : 1].text = name;
	}

	/// <summary>
	/// 先行 / 後攻の表示
	/// </summary>
	public void SetRuiName(bool isMyTeam, GameInningType type)
	{
		// Any inning type other than BattingFirst, not only BattingSecond, gives 3塁側.
		_ruiName[isMyTeam ? 0 : 1].text = type == GameInningType.BattingFirst ? "1塁側" : "3塁側";
	}

	/// <summary>
	/// 打順表示
	/// </summary>
	/// <param name="faceAtlas"></param>
	/// <param name="isMyTeam"></param>
	/// <param name="players"></param>
	public void SetBattingOrder(UIAtlas faceAtlas, bool isMyTeam, List<GamePlayerData> players)
	{
		// index counts only non-null players, so nulls leave no gap: players A, null, B fill slots
		// 0 and 1.
		int index = 0;
		foreach (GamePlayerData data in players)
		{
			if (data == null) continue;
			// The caller must pass no more non-null players than there are pairs.
			BatterListPair pair = _battingOrderPlayers[index];

			// The player's team always fills the left batter of each pair and the opponent the
			// right, whatever the inning order.
			if (isMyTeam)
			{
				// The recorded participated position wins over the registered defence position;
				// index is passed as the order slot.
				pair.firstAttack.SetUp(faceAtlas, data.playerAvatarAnimationData, data.player, (DefencePosition)(data.participatedPosition.HasValue ? data.participatedPosition.Value : (int)data.defencePosition), index, false);
			}
			else
			{
				pair.secondAttack.SetUp(faceAtlas, data.playerAvatarAnimationData, data.player, (DefencePosition)(data.participatedPosition.HasValue ? data.participatedPosition.Value : (int)data.defencePosition), index, false);
			}
			index++;
		}
	}

	/// <summary>
	/// 打順表示
	/// </summary>
	/// <param name="buttonType"></param>
	/// <returns></returns>
	public IEnumerator CoShowBattingOrder(TouchButton.ButtonType? buttonType)
	{
		gameObject.SetActive(true);

		_battingOrderButtons.gameObject.SetActive(false);

		foreach (BatterListPair pair in _battingOrderPlayers)
		{
			// Pairs with no batter on either side are hidden before the header plays and are
			// skipped in the reveal loop.
			bool hasFirstAttack = pair.firstAttack.data != null;
			bool hasSecondAttack = pair.secondAttack.data != null;
			if (!hasFirstAttack && !hasSecondAttack)
			{
				// 先攻 / 後攻が存在しなければ表示しない
				pair.animation.gameObject.SetActive(false);
			}
		}

		_battingOrderHeader.gameObject.SetActive(true);
		_battingOrderHeader.PlayQueued("Show_BattingOrderHeader");

		// Waits one frame before polling isPlaying, giving the queued clip a frame to start.
		yield return 0;

		while (_battingOrderHeader.isPlaying)
		{
			yield return 0;
		}

		_teamNameRoot[0].transform.localPosition = BattingOrder._leftHeaderPosition;
		_teamNameRoot[1].transform.localPosition = BattingOrder._rightHeaderPosition;

		for (var i = 0; i < _battingOrderPlayers.Count; i++)
		{
			var pair = _battingOrderPlayers[i];
			var hasFirstAttack = pair.firstAttack.data != null;
			var hasSecondAttack = pair.secondAttack.data != null; 
			// Each filled pair shows only the sides that have data, plays its reveal and is spaced
			// 0.1 seconds from the next.
			if (hasFirstAttack || hasSecondAttack)
			{
				pair.firstAttack.gameObject.SetActive(hasFirstAttack);
				pair.secondAttack.gameObject.SetActive(hasSecondAttack);
				pair.animation.gameObject.SetActive(true);
				pair.animation.PlayQueued("Show_BattingOrderPlayer");
				_battingOrderTable.Reposition();

				yield return new WaitForSeconds(0.1f);
			}

			// This frame wait runs for empty pairs too.
			yield return 0;

			// 再生が終わったものは初期状態に戻しておく
			for (var j = 0; j <= i; j++)
			{
				var target = _battingOrderPlayers[j];
				if (!target.animation.isPlaying)
				{
					target.firstAttack.gameObject.transform.localPosition = new Vector3(-150f, 0f, 0f);
					target.secondAttack.gameObject.transform.localPosition = new Vector3(175f, 0f, 0f);
					target.ResetScale();
					_battingOrderTable.Reposition();
				}
			}
		}

		// Final pass for pairs whose animation was still running when the reveal loop ended.
		for (var i = 0; i < _battingOrderPlayers.Count; i++)
		{
			BatterListPair pair = _battingOrderPlayers[i];
			pair.firstAttack.gameObject.transform.localPosition = new Vector3(-150f, 0f, 0f);
			pair.secondAttack.gameObject.transform.localPosition = new Vector3(175f, 0f, 0f);
			pair.ResetScale();
		}
		_battingOrderTable.Reposition();

		//--------------------------
		// フレア演出（雨天時はなし）
		//--------------------------
		Obtero.Const.WeatherAttribute weather = Obtero.Const.WeatherAttribute.None;
		// Weather stays None, so the flare plays, unless the weather feature is enabled; then the
		// selected game's weather decides, and only Rainy skips the flare.
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			weather = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
		}

		if (weather != Obtero.Const.WeatherAttribute.Rainy)
		{
			_flare.gameObject.SetActive(true);
			_flare.PlayQueued("Flare");
			yield return 0;
			while (_flare.isPlaying)
			{
				yield return 0;
			}
			_flare.gameObject.SetActive(false);
		}

		// Passing null leaves the button hidden, as it was set at the start.
		if (buttonType != null)
		{
			_battingOrderButtons.Setup(buttonType.Value);
			_battingOrderButtons.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 打順表示（隠し）
	/// </summary>
	public IEnumerator CoHideBattingOrder()
	{
		_battingOrderButtons.gameObject.SetActive(false);

		// The 0.3 second alpha fade and the _hide clip run together, and the loop below waits for
		// both to finish.
		var panelTween = HOTween.To(_mainPanel, 0.30f, new TweenParms().Prop("alpha", 0)
				.Ease(EaseType.EaseInOutQuart));
		_hide.GetComponent<Animation>().PlayQueued("BattingOrder");

		yield return 0;

		while (_hide.isPlaying || !panelTween.isComplete)
		{
			yield return 0;
		}

		gameObject.SetActive(false);
		// Alpha is restored after the object is deactivated, so the next CoShowBattingOrder starts
		// fully visible without the panel reappearing first.
		_mainPanel.alpha = 1f;
	}
}
