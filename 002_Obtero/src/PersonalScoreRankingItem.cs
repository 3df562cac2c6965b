/*
 * Shows one ranking row on the personal score panel. SetupCommon sets the type's icon and name,
 * turns tapping on or off, and hides all three state objects. The caller then calls SetupRanking
 * or SetupInRecording to show one of them. A click calls onTapItem with the ranking type stored by
 * SetupCommon.
 */
using Obtero;
using static Obtero.Const;
using UnityEngine;

/// <summary>選手個人成績の選手ランキング用アイテム</summary>
// The prefab carried the BoxCollider that SetupCommon switches.
[RequireComponent(typeof(BoxCollider))]
public class PersonalScoreRankingItem : MonoBehaviour {

    /// <summary>ランキングボタンがタップされた時の処理</summary>
    public delegate void OnTapItemDelegate(PlayerRankingType playerRankingType);

    [SerializeField] private UISprite _rankingTypeIcon = null;
    [SerializeField] private UILabel _rankingTypeName = null;
    [SerializeField] private GameObject _arrowObj = null;
    [SerializeField] private GameObject _rankInObj = null;
    [SerializeField] private NumberImage _rankNumber = null;
    [SerializeField] private NumberImage _rankInUnderNumber = null;
    [SerializeField] private GameObject _rankOutObj = null;
    [SerializeField] private NumberImage _rankOutUnderNumber = null;
    [SerializeField] private GameObject _inRecordingObj = null;

    public OnTapItemDelegate onTapItem;

    private PlayerRankingType _playerRankingType;

    public void SetupCommon(PlayerRankingType playerRankingType, bool tapEnable) {
        _playerRankingType = playerRankingType;

        // The icon sprite name is "icn_" followed by the type's snake-case form.
        _rankingTypeIcon.spriteName = "icn_" + playerRankingType.ToSnakeString();
        _rankingTypeIcon.MakePixelPerfect();
        _rankingTypeName.text = playerRankingType.SpacingLabel();

        var col = GetComponent<BoxCollider>();
        // With the collider disabled the row receives no clicks, and the arrow that hints at
        // tapping is hidden with it.
        col.enabled = tapEnable;
        _arrowObj.SetActive(tapEnable);

        _rankInObj.SetActive(false);
        _rankOutObj.SetActive(false);
        _inRecordingObj.SetActive(false);
    }

    /// <summary>
    /// A rank outside 1 to rankUnder is shown as out of range with only the total. For example,
    /// rank 0 or rank 12 of 10 shows the out-of-range state with 10, while rank 3 of 10 shows 3 and
    /// 10.
    /// </summary>
    public void SetupRanking(long rank, int rankUnder) {
        // 対象となるプレイヤーの数をこえて入力していたら、圏外扱いにする
        if (rank <= 0 || rankUnder < rank) {
            _rankOutUnderNumber.SetNumber(rankUnder);
            _rankOutObj.SetActive(true);
        } else {
            _rankNumber.SetNumber(rank);
            _rankInUnderNumber.SetNumber(rankUnder);
            _rankInObj.SetActive(true);
        }
    }

    public void SetupInRecording() {
        _inRecordingObj.SetActive(true);
    }

    /// <summary>
    /// Nothing happens when no handler is set, as after PersonalScore.Format.
    /// </summary>
    public void OnClick() {
        if (onTapItem != null) {
            this.onTapItem(_playerRankingType);
        }
    }
}
