/*
 * Forwards game-summary display updates to a scoreboard and a gameboard, so callers drive both
 * through one object. Name, score, hit, error and active-marker calls go to the scoreboard.
 * Inning, pitcher, batter and count calls go to the gameboard. The only state kept here is the
 * last out count: SetBallCount records it, and Start and Reset set it to zero.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class GameSummaryUIController : MonoBehaviour {
	[SerializeField] 	private Scoreboard _scoreboard;
	[SerializeField] 	private Gameboard _gameboard;
	[SerializeField] 	private Button _pauseButton;
	[SerializeField] 	private GameObject _footer;
	public GameObject footer
	{
		get { return _footer; }
	}
	public Button pauseButton
	{
		get { return _pauseButton; }
	}
	
	/// <summary>
	/// Read from the gameboard on every access; the value is not cached here.
	/// </summary>
	public BSOCount bsoCount
	{
		get { return _gameboard.bsoCount; }
	}

	/// <summary>
	/// Mirrors the out count last passed to SetBallCount, so callers can read it without asking the
	/// gameboard.
	/// </summary>
	public int outcount
	{
		get;
		set;
	}

	void Start()
	{
		outcount = 0;
	}

	/// <summary>
	/// Clears, in this order, the local out count, the scoreboard's values and active markers, and
	/// the gameboard.
	/// </summary>
	public void Reset()
	{
		outcount = 0;
		_scoreboard.Reset();
		_scoreboard.ResetActive();
		_gameboard.Reset();
	}
	
	public void ResetPlayer()
	{
		_gameboard.ResetPlayer();
	}

	public void SetInning(GameInningType type, int inning)
	{
		_gameboard.SetInning(type, inning);
	}

	public void SetPitcher(GameInningType type, GamePlayerData data)
	{
		_gameboard.SetPitcher(data);
	}

	public void SetBatter(GameInningType type, GamePlayerData data)
	{
		_gameboard.SetBatter(data);
	}

	public void SetBallCount(int outCnt, int ballCnt, int strikeCnt)
	{
		outcount = outCnt;
		_gameboard.SetCount(outCnt, ballCnt, strikeCnt);
	}

	public void SetName(GameInningType type, string name)
	{
		_scoreboard.SetName(type, name);
	}
	
	/// <summary>
	/// The pause button field may be left unassigned; in that case the label request does nothing.
	/// </summary>
	public void SetPauseButtonLabel(string labelName)
	{
		if ( _pauseButton != null )
			_pauseButton.SetUp( new Button.ButtonParams(labelName) );
	}

	public void AddScore(GameInningType type, int inning, int score)
	{
		_scoreboard.AddScore(type, inning, score);
	}
	
	public void OverrideScore(GameInningType type, int inning, int score)
	{
		_scoreboard.OverrideScore(type, inning, score);
	}

	public void AddScoreX(GameInningType type, int inning)
	{
		_scoreboard.AddScoreX(type, inning);
	}

	public void SetScoreX(GameInningType type, int inning)
	{
		_scoreboard.SetScoreX(type, inning);
	}

	public int GetTotalScore(GameInningType type)
	{
		return _scoreboard.GetTotalScore(type);
	}

	public void AddErrorCount(GameInningType type, int value)
	{
		_scoreboard.AddErrorCount(type, value);
	}
	
	public void OverrideErrorCount(GameInningType type, int value)
	{
		_scoreboard.OverrideErrorCount(type, value);
	}

	public void AddHitCount(GameInningType type, int value)
	{
		_scoreboard.AddHitCount(type, value);
	}
	
	public void OverrideHitCount(GameInningType type, int value)
	{
		_scoreboard.OverrideHitCount(type, value);
	}

	public void SetActive(GameInningType type, int value)
	{
		_scoreboard.SetActive(type, value);
	}

	public void SetScoreHyphen(GameInningType type, int inning)
	{
		_scoreboard.SetScoreHyphen(type, inning);
	}

	/// <summary>
	/// Passes the detail's own playEndInning as the inning argument of the two-argument overload.
	/// </summary>
	public void SetupPlayedData(GameState.GameDetailData detail)
	{
		_scoreboard.SetupPlayedData(detail, detail.playEndInning);
	}
	public void SetupPlayedData(GameState.GameDetailData detail, int inning)
	{
		_scoreboard.SetupPlayedData(detail, inning);
	}

	public void SetupPlayedDataHitAndErrorCount( GameState.GameDetailData detail, int inning )
	{
		_scoreboard.SetupPlayedDataHitAndErrorCount(detail, inning);
	}

	public void ResetActive()
	{
		_scoreboard.ResetActive();
	}

	/// <summary>
	/// Unlike the other scoreboard calls, this one does nothing if the scoreboard is unassigned.
	/// </summary>
	public void ScoreboardClickable(bool value)
	{
		if ( _scoreboard != null )
		{
			_scoreboard.clickable = value;
		}
	}
}
