/*
 * Updates a global navi item from the user's next game. A balloon shows a countdown to playAt or
 * to the next inning, a fixed in-game or offseason sprite, or is hidden. UpdateGameState picks the
 * case and routes it through one layout helper that shows the clock digits and one that does not;
 * both shift the label left, and hiding the balloon recenters it.
 */
using UnityEngine;

public class GlobalNaviTown : MonoBehaviour
{
	[SerializeField]
	private Transform _labelRoot;
	[SerializeField]
	private GameObject _timeBalloonRoot;
	[SerializeField]
	private UISprite _gameStatusCaption;
	[SerializeField]
	private UISprite _gameStatus;
	[SerializeField]
	private GameObject _hourLessRoot;
	[SerializeField]
	private NumberImage _hourLessMinuteNumber;
	[SerializeField]
	private GameObject _hourRoot;
	[SerializeField]
	private NumberImage _hourNumber;
	[SerializeField]
	private NumberImage _minuteNumber;
	[SerializeField]
	private StaminaSlider _staminaSlider;
	[SerializeField]
	private GameObject _disabledContents;
	[SerializeField]
	private GameObject _enabledContents;

	public void UpdateGameState()
	{
		var gameData = Obtero.Models.Data.MyUserData.Instance.nextGame;
		// Game states are read only after matching; otherwise an offseason schedule shows the
		// offseason sprite, and anything else hides the balloon.
		if (gameData != null && Obtero.Models.State.GameState.IsAfterMatching())
		{
			switch(gameData.gameStatus)
			{
			case Obtero.Models.Data.GameMinimumData.GameStatus.BeforeDecideStartingMember:
			case Obtero.Models.Data.GameMinimumData.GameStatus.AfterDecideStartingMember:
				// A countdown shows only when playAt is in the future and no more than
				// GetGameTime() hours away; with 3 hours, for example, a game 5 hours off hides
				// the balloon.
				if (Beltelio.Util.DateTimeUtil.Now < gameData.playAt)
				{
					if (gameData.playAt <= Beltelio.Util.DateTimeUtil.Now.AddHours(gameData.GetGameTime()))
					{
						System.TimeSpan timeSpan = gameData.playAt - Beltelio.Util.DateTimeUtil.Now;
						ShowGameTime(timeSpan);
						// This break leaves the switch, which skips HideTimeBalloon below.
						break;
					}
				}
				HideTimeBalloon();
				break;
			case Obtero.Models.Data.GameMinimumData.GameStatus.WaitingInning:
				ShowInGame();
				break;
			case Obtero.Models.Data.GameMinimumData.GameStatus.PlayInning:
				if (Beltelio.Util.DateTimeUtil.Now < gameData.startInningAt)
				{
					System.TimeSpan timeSpan = gameData.startInningAt - Beltelio.Util.DateTimeUtil.Now;
					ShowNextInningTime(timeSpan);
				}
				else
				{
					ShowInGame();
				}
				break;
			case Obtero.Models.Data.GameMinimumData.GameStatus.WaitingDeploy:
			case Obtero.Models.Data.GameMinimumData.GameStatus.EndGame:
				long writtenInningId = Obtero.Models.Data.MyUserData.Instance.gameReadData.GetShowen(gameData.id);
				// The in-game sprite stays while there is an inning newer than the last one marked
				// as shown, the current inning is below 9 and the game has not ended; otherwise
				// the same countdown rule as the pre-game states applies.
				if (writtenInningId < gameData.currentInning &&
				    gameData.currentInning < 9 &&
				    Beltelio.Util.DateTimeUtil.Now < gameData.GetEndAt())
				{
					ShowInGame();
					//次の回が終わるまで表示しておく
				}
				else
				{
					if (Beltelio.Util.DateTimeUtil.Now < gameData.playAt)
					{
						if (gameData.playAt <= Beltelio.Util.DateTimeUtil.Now.AddHours(gameData.GetGameTime()))
						{
							System.TimeSpan timeSpan = gameData.playAt - Beltelio.Util.DateTimeUtil.Now;
							ShowGameTime(timeSpan);
							break;
						}
					}
					HideTimeBalloon();
				}
				break;
			default:
				break;
			}
		}
		else if (Obtero.Models.Data.MyUserData.Instance.gameListResponse != null &&
		         Obtero.Models.Data.MyUserData.Instance.gameListResponse.scheduleStatus == Obtero.Models.Data.GameData.ScheduleStatus.Offseason)
		{
			// おやすみ中
			ShowOffseason();
		}
		else
		{
			HideTimeBalloon();
		}
	}

	private void ShowGameTime( System.TimeSpan timeSpan )
	{
		// プレイボール
		_gameStatusCaption.spriteName = "navi_game_txt_playball";

		SetupWithClock(timeSpan);
	}

	private void ShowNextInningTime( System.TimeSpan timeSpan )
	{
		// 攻撃まで
		_gameStatusCaption.spriteName = "navi_txt_game_end";

		SetupWithClock(timeSpan);
	}

	private void SetupWithClock( System.TimeSpan timeSpan )
	{
		SetLabelToLeft();

		_timeBalloonRoot.SetActive(true);
		_gameStatus.gameObject.SetActive(false);
		_gameStatusCaption.gameObject.SetActive(true);
		_gameStatusCaption.MakePixelPerfect();


		// 1分進める
		timeSpan = timeSpan.Add(new System.TimeSpan(0, 1, 0));
		// Over 60 minutes uses the hour and minute digits, so 1 h 29 min 30 s becomes 1 h 30 min
		// 30 s and shows 1 and 30; otherwise only the minute digits are shown.
		if (60 < timeSpan.TotalMinutes)
		{
			_hourLessRoot.SetActive(false);
			_hourRoot.SetActive(true);
			_hourNumber.SetNumber(timeSpan.Hours);
			_minuteNumber.SetNumber(timeSpan.Minutes);
		}
		else
		{
			_hourLessRoot.SetActive(true);
			_hourRoot.SetActive(false);
			_hourLessMinuteNumber.SetNumber(timeSpan.Minutes);
		}
	}

	private void ShowInGame()
	{
		// 試合中！
		_gameStatus.spriteName = "txt_game_now";
		SetupWithoutClock();
	}

	private void ShowOffseason()
	{
		// おやすみ中
		_gameStatus.spriteName = "navi_game_txt_offseason";
		SetupWithoutClock();
	}

	private void SetLabelToCenter()
	{
		_labelRoot.LocalX(0f);
	}

	private void SetLabelToLeft()
	{
		// -52 is the left offset used whenever the balloon is shown; HideTimeBalloon returns the
		// label to 0.
		_labelRoot.LocalX(-52f);
	}

	public void HideTimeBalloon()
	{
		_timeBalloonRoot.SetActive(false);
		SetLabelToCenter();
	}
	
	private void SetupWithoutClock()
	{
		SetLabelToLeft();
		
		_timeBalloonRoot.SetActive(true);
		_gameStatus.gameObject.SetActive(true);
		// Runs after the caller has set the sprite name, so the widget is resized to the new
		// sprite.
		_gameStatus.MakePixelPerfect();
		
		_gameStatusCaption.gameObject.SetActive(false);
		
		_hourLessRoot.SetActive(false);
		_hourRoot.SetActive(false);
	}

	public void UpdateStamina()
	{
		// Skipped while there is no main player, which leaves the slider as it was last set.
		if (Obtero.Models.Data.MyUserData.Instance.mainPlayer != null)
		{
			int stamina = Obtero.Models.Data.MyUserData.Instance.mainPlayer.stamina;
			int maxStamina = Obtero.Models.Data.MyUserData.Instance.mainPlayer.maxStamina;
			_staminaSlider.SetStamina(stamina, maxStamina, 0);
		}
	}

	public void UpdateButtonEnabled(bool isEnabled)
	{
		_disabledContents.SetActive(!isEnabled);
		_enabledContents.SetActive(isEnabled);
	}
}
