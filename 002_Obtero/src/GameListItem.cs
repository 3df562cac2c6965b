/*
 * Fills one row of the game schedule list from a GameListItemParam and chooses which buttons the
 * row shows. SetUp writes the game number, the opponent, the block name (only for interleague
 * games) and two clock times, then switches on gameStatus to turn on the matching button roots or
 * their disabled placeholders. For finished or waiting-deploy games it compares the stored read
 * state with currentInning, and shows either watch buttons, a large result-detail button, or the
 * result mark and scores. Update raises isRequireUpdate once a disabled placeholder's time has
 * passed; only SetUp clears it. The four button roots are wired by name in Awake, and each handler
 * passes a GameListItemButtonCode and the GameData to the param's callback.
 */
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class GameListItem : ListItemBase
{
    /// <summary>リストアイテム用パラメータ</summary>
    public class GameListItemParam : ListItemParam
    {
            /// <summary>
            /// Hands valReturnWhenClick to the base with null for its two other arguments.
            /// </summary>
            public GameListItemParam(GameData data, OnGameListItemClick onClickButton, object valReturnWhenClick)
                : base(valReturnWhenClick, null, null)
            {
                this.data = data;
                this.callback = onClickButton;
            }

            public OnGameListItemClick callback { get; set; }
            public GameData data { get; set; }
    }

    /// <summary>
    /// Each code matches one button root wired in Awake: ShowMember _startingMemberRoot, ShowGame
    /// _showGameRoot, ShowResult _showResultRoot, and ShowResultDetail _showResultLargeButtonRoot.
    /// </summary>
    public enum GameListItemButtonCode
    {
        ShowMember, // 出場メンバーを表示
        ShowGame, // 試合を表示
        ShowResult, // 勝敗の結果のみを表示
        ShowResultDetail, // 勝敗の結果の他に，得点の内訳も合わせて表示
    }

    /// <summary>ゲームアイテム内のボタンを押したときのコールバック</summary>
    public delegate void OnGameListItemClick(GameListItemButtonCode code, GameData data);

    /// <summary>試合番号のルート</summary>
    [SerializeField] private GameObject _gameNumberRoot;

    /// <summary>試合番号</summary>
    [SerializeField] private UILabel _gameNumberLabel;

    /// <summary>試合名テーブル</summary>
    [SerializeField] private UITable _nameTable;

    /// <summary>ブロック名ルート</summary>
    [SerializeField] private GameObject _blockNameRoot;

    /// <summary>ブロック名</summary>
    [SerializeField] private ShirinkWidthLabel _blockNameLabel;

    /// <summary>チーム名</summary>
    [SerializeField] private UILabel _teamNameLabel;

    /// <summary>勝敗表示のルート</summary>
    [SerializeField] private GameObject _resultSpriteRoot;

    /// <summary>試合結果のスプライト</summary>
    [SerializeField] private UISprite _resultSprite;

    /// <summary>試合結果のアイコンスプライト</summary>
    [SerializeField] private UISprite _resultIconSprite;

    /// <summary>先攻得点ラベル</summary>
    [SerializeField] private UILabel _resultBattingFirstLabel;

    /// <summary>先攻得点数</summary>
    [SerializeField] private NumberImage _resultBattingFirstNum;

    /// <summary>後攻得点ラベル</summary>
    [SerializeField] private UILabel _resultFieldFirstLabel;

    /// <summary>後攻得点数</summary>
    [SerializeField] private NumberImage _resultFieldFirstNum;

    /// <summary>開始メンバールート</summary>
    [SerializeField] private GameObject _startingMemberRoot;

    /// <summary>開始メンバー非活性時ルート</summary>
    [SerializeField] private GameObject _startingMemberDisactiveRoot;

    /// <summary>
    /// 開始メンバーきめ付き残り時間
    /// 「XX:XX」で試合時刻を表示するラベル
    /// </summary>
    [SerializeField] private UILabel _startingTimerLabel;

    /// <summary>内訳表示ルート</summary>
    [SerializeField] private GameObject _showResultRoot;

    /// <summary>試合を見るボタンルート</summary>
    [SerializeField] private GameObject _showGameRoot;

    /// <summary>試合を見るボタン非活性時ルート</summary>
    [SerializeField] private GameObject _showGameDisactiveRoot;

    /// <summary> 
    /// 試合を見るボタン用残り時間
    /// 「XX:XX」で試合時刻を表示するラベル
    /// </summary>
    [SerializeField] private UILabel _showGameTimerLabel;

    /// <summary>
    /// Shown only for a finished or deploy-waiting game whose innings have not all been viewed and
    /// that can no longer be watched.
    /// </summary>
    [SerializeField] private GameObject _showResultLargeButtonRoot;

    #region デバッグ用

    /// <summary>デバッグ用表示</summary>
    [SerializeField] private UILabel _debugLabel;

    #endregion

    /// <summary>アップデートが必要か</summary>
    private bool _isRequireUpdate;
    /// <summary>
    /// Becomes true when a time shown as not yet reached has passed while the row still shows the
    /// disabled placeholder.
    /// </summary>
    public bool isRequireUpdate
    {
        get
        {
            return _isRequireUpdate;
        }
    }

    private GameListItemParam _param;

    /// <summary>
    /// The two arrays are paired by index, so each root calls the handler in the same position.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps(new GameObject[] { _startingMemberRoot, _showGameRoot, _showResultRoot, _showResultLargeButtonRoot },
            new string[] { "OnClickShowMemberButton", "OnClickShowGameButton", "OnClickResultButton", "OnClickResultDetailButton" });
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        _param = (GameListItemParam)listItemParam;
        // Reset on every SetUp, which is the only place the flag goes back to false.
        _isRequireUpdate = false;

        var data = _param.data;

        // For example, gameIndex 3 gives "第3試合".
        _gameNumberLabel.text = String.Format("第{0}試合", data.gameIndex);

        _teamNameLabel.text = data.otherTeam.name;

        // The block name row appears only for interleague game types.
        if (data.type.IsInterleagueType())
        {
            _blockNameRoot.SetActive(true);
            _blockNameLabel.text = data.otherTeam.shortBlockName;
        }
        else
        {
            _blockNameRoot.SetActive(false);
        }

        // The block name row may just have been shown or hidden, so the table is asked to lay out
        // its children again.
        _nameTable.repositionNow = true;

        // Shows clock times, not a countdown, padded to two digits: a time of 9:05 becomes
        // "09:05".
        _startingTimerLabel.text = String.Format("{0:D2}:{1:D2}", data.announceStarterAt.Hour, data.announceStarterAt.Minute);
        _showGameTimerLabel.text = String.Format("{0:D2}:{1:D2}", data.playAt.Hour, data.playAt.Minute);

        // A status not listed here leaves every root exactly as it was set before.
        switch (data.gameStatus)
        {
            // 開始メンバーを表示できる時刻が開始前の場合
            case GameData.GameStatus.BeforeDecideStartingMember:
                // Both buttons appear only as disabled placeholders; Update raises the flag once
                // announceStarterAt has passed.
                _gameNumberRoot.SetActive(true);
                _resultSpriteRoot.SetActive(false);

                _startingMemberRoot.SetActive(false);
                _startingMemberDisactiveRoot.SetActive(true);
                _showResultRoot.SetActive(false);

                _showGameRoot.SetActive(false);
                _showGameDisactiveRoot.SetActive(true);

                _showResultLargeButtonRoot.SetActive(false);


                break;

            // 開始メンバーを表示できる時刻になったが，試合の開始時刻になっていない場合
            // 表示項目：[試合番号] [対戦相手] [対戦相手との勝敗]
            //           [開始メンバーを見る(やじ馬ベンチ)] [残り XX:XX(押せない)]
            case GameData.GameStatus.AfterDecideStartingMember:
                // The starting-member button works, but the watch button is still a placeholder
                // until startInningAt.
                _gameNumberRoot.SetActive(true);
                _resultSpriteRoot.SetActive(false);

                _startingMemberRoot.SetActive(true);
                _startingMemberDisactiveRoot.SetActive(false);
                _showResultRoot.SetActive(false);

                _showGameRoot.SetActive(false);
                _showGameDisactiveRoot.SetActive(true);

                _showResultLargeButtonRoot.SetActive(false);
                break;

            // 試合の開始時刻になったがまだ試合が終わってない，もしくは試合が終わって結果が反映されていない場合
            // 表示項目：[試合表示] [対戦相手] [対戦相手との勝敗]
            //           [開始メンバーを見る(やじ馬ベンチ)] [試合を見る]
            case GameData.GameStatus.WaitingInning:
            case GameData.GameStatus.PlayInning:
                // Both the starting-member and watch-game buttons are active, and no result is
                // shown yet.
                _gameNumberRoot.SetActive(true);
                _resultSpriteRoot.SetActive(false);

                _startingMemberRoot.SetActive(true);
                _startingMemberDisactiveRoot.SetActive(false);
                _showResultRoot.SetActive(false);

                _showGameRoot.SetActive(true);
                _showGameDisactiveRoot.SetActive(false);

                _showResultLargeButtonRoot.SetActive(false);
                break;

            case GameData.GameStatus.WaitingDeploy:
            case GameData.GameStatus.EndGame:
                {
                    // The value stored in gameReadData for this game id is compared with
                    // currentInning to decide whether the row still has innings the user has not
                    // seen.
                    long shownInning = MyUserData.Instance.gameReadData.GetShowen(data.id);

                    if (shownInning < data.currentInning)
                    {
                        // For example, currentInning 5 with 3 seen and the end time not yet
                        // reached keeps the live layout. Nine or more innings, or a time past
                        // GetEndAt, switches to the single large result-detail button.
                        if (data.currentInning < 9 && DateTimeUtil.Now < data.GetEndAt())
                        {
                            _gameNumberRoot.SetActive(true);
                            _resultSpriteRoot.SetActive(false);

                            _startingMemberRoot.SetActive(true);
                            _startingMemberDisactiveRoot.SetActive(false);
                            _showResultRoot.SetActive(false);

                            _showGameRoot.SetActive(true);
                            _showGameDisactiveRoot.SetActive(false);

                            _showResultLargeButtonRoot.SetActive(false);
                        }
                        else
                        {
                            _gameNumberRoot.SetActive(true);
                            _resultSpriteRoot.SetActive(false);

                            _startingMemberRoot.SetActive(false);
                            _startingMemberDisactiveRoot.SetActive(false);
                            _showResultRoot.SetActive(false);

                            _showGameRoot.SetActive(false);
                            _showGameDisactiveRoot.SetActive(false);

                            _showResultLargeButtonRoot.SetActive(true);
                        }
                        
                    }
                    else
                    {
                        // Reached when the stored value is at least currentInning: the result mark
                        // and the score breakdown are shown.
                        _gameNumberRoot.SetActive(true);
                        _resultSpriteRoot.SetActive(true);
                        _resultSprite.MakePixelPerfect();

                        _startingMemberRoot.SetActive(false);
                        _startingMemberDisactiveRoot.SetActive(false);
                        _showResultRoot.SetActive(true);

                        _showGameRoot.SetActive(false);
                        _showGameDisactiveRoot.SetActive(false);

                        _showResultLargeButtonRoot.SetActive(false);

                        // With GameResultStatus.None the colour, icon and scores are left as they
                        // were.
                        if (data.gameResultStatus != GameData.GameResultStatus.None)
                        {
                            switch (data.gameResultStatus)
                            {
                                case GameData.GameResultStatus.Win:
                                    _resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_win");
                                    break;

                                case GameData.GameResultStatus.Draw:
                                    _resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_draw");
                                    break;

                                case GameData.GameResultStatus.Lose:
                                    _resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_lose");
                                    break;
                            }

                            // The icon name comes from the lowercased enum name, so Win gives
                            // "history_game_icon_win".
                            _resultIconSprite.spriteName = "history_game_icon_" + data.gameResultStatus.ToString().ToLower();
                            _resultIconSprite.MakePixelPerfect();

                            // The NumberImage is used only when it exists and no label is
                            // assigned; otherwise the text label is written. runs must hold at
                            // least two entries, index 0 for batting first and index 1 for
                            // fielding first.
                            if (_resultBattingFirstNum != null && _resultBattingFirstLabel == null)
                            {
                                _resultBattingFirstNum.SetNumber(data.runs[0]);
                            }
                            else
                            {
                                _resultBattingFirstLabel.text = data.runs[0].ToString();
                            }

                            // 得点の内訳を表示する
                            if (_resultFieldFirstNum != null && _resultFieldFirstLabel == null)
                            {
                                _resultFieldFirstNum.SetNumber(data.runs[1]);
                            }
                            else
                            {
                                _resultFieldFirstLabel.text = data.runs[1].ToString();
                            }
                        }
                    }

                }
                break;
        }

        // Called straight away so the flag reflects the state right after SetUp, not only on the
        // next frame.
        Update();
    }

    /// <summary>
    /// Inactive rows never raise the flag. Each check pairs a disabled placeholder that is
    /// currently shown with the time it waits for: announceStarterAt for members, startInningAt for
    /// the game.
    /// </summary>
    private void Update()
    {
        // データがnullもしくは非活性の場合，更新処理を抜ける
        if (_param != null && gameObject.activeInHierarchy)
        {
            // 開始メンバー発表中 (アバターを見るボタンを押せなくなるまで
            if (_startingMemberDisactiveRoot.activeSelf && _param.data.announceStarterAt <= DateTimeUtil.Now)
            {
                _isRequireUpdate = true;
            }

            // 試合中 (アバターと試合を見るボタンを押せなくなるまで
            if (_showGameDisactiveRoot.activeSelf && _param.data.startInningAt <= DateTimeUtil.Now)
            {
                _isRequireUpdate = true;
            }
        }

    }

    // ゲームの開始メンバー表示に進む
    public void OnClickShowMemberButton()
    {
        // The click handlers read _param without checking it, so they rely on SetUp having run
        // with a callback set.
        _param.callback(GameListItemButtonCode.ShowMember, _param.data);
    }

    // ゲームの試合表示ページへ進む
    public void OnClickShowGameButton()
    {
        _param.callback(GameListItemButtonCode.ShowGame, _param.data);
    }

    // ゲームの結果表示ページへ進む
    public void OnClickResultButton()
    {
        _param.callback(GameListItemButtonCode.ShowResult, _param.data);
    }

    // ゲームの結果詳細表示ページへ進む
    public void OnClickResultDetailButton()
    {
        _param.callback(GameListItemButtonCode.ShowResultDetail, _param.data);
    }
}
