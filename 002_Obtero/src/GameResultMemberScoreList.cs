/*
 * Rebuilds the member score table from a list of players, with one row per pitching record and one
 * per batting record, and forwards row taps to its onSelect event. Rows are named with numeric
 * keys for the table's name sort. Pitcher keys start at 2000 and batter keys at 9000, so pitchers
 * are grouped before batters, then ordered by entry phase and batting order.
 */
using Beltelio.Util;
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameResultMemberScoreList : MonoBehaviour
{
    public delegate void OnSelect(GamePlayerData gamePlayerData);

    [SerializeField]
    private UITable _table;

    [SerializeField]
    private GameResultMemberListItem _listItemPrefab;

    private List<GameResultMemberListItem> _listItems = new List<GameResultMemberListItem>();

    public event OnSelect onSelect;

    public void RefreshList(GameData gameData, List<GamePlayerData> playerDatas)
    {
        // The work runs in a coroutine so old rows are destroyed and a frame passes before new
        // ones are created.
        StartCoroutine(CoRefreshList(gameData, playerDatas));
    }

    private IEnumerator CoRefreshList(GameData gameData, List<GamePlayerData> playerDatas)
    {
        foreach (GameResultMemberListItem listItem in _listItems)
        {
            // DestroyImmediate removes old rows at once, so the table no longer holds them when
            // new clones are added.
            Object.DestroyImmediate(listItem.gameObject);
        }
        _listItems.Clear();
        yield return 0;
        int pitcherCount = 0;
        int batterCount = 0;
        // The sort is in place on the caller's list. Players with no participatedOrderNumber count
        // as int.MaxValue and fall to the end.
        playerDatas.Sort(delegate (GamePlayerData a, GamePlayerData b)
        {
            int orderA = ((!a.participatedOrderNumber.HasValue) ? int.MaxValue : a.participatedOrderNumber.Value);
            int orderB = ((!b.participatedOrderNumber.HasValue) ? int.MaxValue : b.participatedOrderNumber.Value);
            return orderA - orderB;
        });
        foreach (GamePlayerData playerData in playerDatas)
        {
            // A player with both pitching and batting scores gets two rows. pitcherCount numbers
            // pitchers in sorted order, starting at 1.
            if (playerData.gamePitchingScore != null)
            {
                pitcherCount++;
                GameResultMemberListItem pitcherItem = ObjectUtil.CloneGameObject(_listItemPrefab, _table.transform);
                pitcherItem.SetUp(playerData, gameData, true, pitcherCount, OnSelectMember);
                // For example, a pitcher at phase 2 gets key 2020, and a batter at order 3, phase
                // 1 gets 9000 + 300 + 10 = 9310.
                int pitcherSortKey = 2000;
                if (playerData.participatedPhase.HasValue)
                {
                    pitcherSortKey += playerData.participatedPhase.Value * 10;
                }
                ((Object)pitcherItem).name = $"{pitcherSortKey}.PitchingScoreListItem";
                _listItems.Add(pitcherItem);
            }
            if (playerData.gameBattingScore != null)
            {
                batterCount++;
                GameResultMemberListItem batterItem = ObjectUtil.CloneGameObject(_listItemPrefab, _table.transform);
                batterItem.SetUp(playerData, gameData, false, 1, OnSelectMember);
                int batterSortKey = 9000;
                if (playerData.participatedOrderNumber.HasValue)
                {
                    batterSortKey += playerData.participatedOrderNumber.Value * 100;
                }
                if (playerData.participatedPhase.HasValue)
                {
                    batterSortKey += playerData.participatedPhase.Value * 10;
                }
                ((Object)batterItem).name = $"{batterSortKey:D4}.BattingScoreListItem";
                _listItems.Add(batterItem);
            }
        }
        // sorted makes UITable order its children by name, so these keys decide the row order when
        // it repositions.
        _table.sorted = true;
        _table.repositionNow = true;
    }

    /// <summary>
    /// Casts the row's value back to GamePlayerData. With no subscribers, the tap is dropped.
    /// </summary>
    private void OnSelectMember(object obj)
    {
        if (this.onSelect != null)
        {
            this.onSelect((GamePlayerData)obj);
        }
    }
}
