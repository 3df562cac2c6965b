/*
 * Holds the current-player panels and a BSOCount, and passes game events on to them. SetBatter and
 * SetPitcher hand a player to panel 0 or panel 1, each with a 0.1-second switch. SetCount writes
 * the out, ball and strike counts. Reset clears both panels and sets all three counts to zero.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

using UnityEngine;

using Holoville.HOTween;

public class Gameboard : MonoBehaviour
{
    #region constants readonly

    /// <summary>
    /// These indexes into _players must follow the prefab's order, which Awake gives as the
    /// batter's panel first and the pitcher's second.
    /// </summary>
    static readonly int _pitcherIndex = 1;
    static readonly int _batterIndex = 0;

    #endregion

    #region public variables

    public BSOCount bsoCount => _bsoCount;
    #endregion

    #region private variables

    [SerializeField]
    GameboardCurrentPlayerItem[] _players;
    [SerializeField]
    BSOCount _bsoCount;
    #endregion

    #region public functions
    void Awake()
    {
        // as the prefab filled: the batter's panel, then the pitcher's
        if (_players.Length == 0) _players = new[] { MiniGameController.Own<GameboardCurrentPlayerItem>(null, transform), MiniGameController.Own<GameboardCurrentPlayerItem>(null, transform) };
    }

    public void Reset()
    {
        ResetPlayer();
        _bsoCount.SetBallCount(0);
        _bsoCount.SetStrikeCount(0);
        _bsoCount.SetOutCount(0);
    }
    
    public void ResetPlayer()
    {
        foreach (var player in _players)
        {
            player.Reset();
        }
    }

    public void SetInning(GameInningType type, int inning)
    {
    }

    public void SetPitcher(GamePlayerData data)
    {
        _players[_pitcherIndex].SetPlayer(data, duration:0.1f);
    }

    public void SetBatter(GamePlayerData data)
    {
        _players[_batterIndex].SetPlayer(data, duration:0.1f);
    }

    public void SetCount(int outCnt, int ballCnt, int strikeCnt)
    {
        _bsoCount.SetOutCount(outCnt);
        _bsoCount.SetBallCount(ballCnt);
        _bsoCount.SetStrikeCount(strikeCnt);
    }
    #endregion
}
