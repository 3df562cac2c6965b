/*
 * Drives the two teams' bench wipes as a pair and keeps no state of its own. Setup loads avatars
 * and skill lists into both wipes, Show starts both without a completion callback, and Play runs
 * both with Play(false).
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class GameBenchWipe : BaseScript
{
    [SerializeField]
    private BenchWipeAnimation _myTeamWipe;

    [SerializeField]
    private BenchWipeAnimation _enemyTeamWipe;

    public void Show()
    {
        _myTeamWipe.Show(null);
        _enemyTeamWipe.Show(null);
    }

    /// <summary>
    /// For each team, the first list goes to SetupPlayerAvatars with the players and the second
    /// goes to Setup with that team's remain count.
    /// </summary>
    public void Setup(Dictionary<long, PlayerAvatarAnimation> avatarDictinary, List<GamePlayerData> myTeamPlayers, List<BenchWipeAnimation.BenchSkillParam> myTeamBenchSkillList, List<BenchWipeAnimation.BenchSkillParam> myTeamList, int myTeamRemain, List<GamePlayerData> enemyPlayers, List<BenchWipeAnimation.BenchSkillParam> enemyBenchSkillList, List<BenchWipeAnimation.BenchSkillParam> enemyTeamList, int enemyTeamRemain)
    {
        _myTeamWipe.SetupPlayerAvatars(myTeamPlayers, myTeamBenchSkillList, avatarDictinary);
        _myTeamWipe.Setup(myTeamList, myTeamRemain);
        _enemyTeamWipe.SetupPlayerAvatars(enemyPlayers, enemyBenchSkillList, avatarDictinary);
        _enemyTeamWipe.Setup(enemyTeamList, enemyTeamRemain);
    }

    public void Play()
    {
        _myTeamWipe.Play(false);
        _enemyTeamWipe.Play(false);
    }
}
