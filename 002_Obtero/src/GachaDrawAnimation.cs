using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ引いた時のスキップ可能なアニメーションコントローラ
/// </summary>
public class GachaDrawAnimation : Beltelio.Scene.BaseScript
{
    /// <summary> 初回演出用 </summary>
    [SerializeField] private GachaFirstAnimation _first;
    [SerializeField] private GachaSecondAnimation _second;
    [SerializeField] private GachaThirdAnimation _third;

    [SerializeField] private GameObject _timeObject;

    // multiDraw時に出す
    [SerializeField] private GachaResultItemIcon _itemIconPrefab;
    [SerializeField] private Transform _multiDrawIconContainer;
    [SerializeField] GameObject _multiDrawEffect;

    private GachaResultScene _gachaResult;
    private PlayerAvatarAnimation _player;
    private Obtero.Models.Data.GachaGameItemData _pickupGameItem;
    private List<Obtero.Models.Data.GachaGameItemData> _gameItems;
    private bool _isMultiDraw;

    private TapStatus _currentTapStatus;

    private OnCompleteDelegate _onCompleteCallback;
    public delegate void OnCompleteDelegate();

    public enum TapStatus
    {
        None,
        AnimationSkip,
        ShowNextItem,
    }

    public override void Awake()
    {
        // The scene file wired a tap anywhere on the screen to OnTapScreen.
        UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_screen"; m.target = gameObject; m.functionName = "OnTapScreen";
        base.Awake();
    }

    public void Setup(OnCompleteDelegate onCompleteCallback, GachaDrawScene.Param param)
    {
        _gachaResult = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<GachaResultScene>();
        _gachaResult.Prepare();

        // アバターの取得
        if (this._player == null)
        {
            this._player = Beltelio.Singleton<AvatarManager>.Instance.mainPlayerAvatar;
        }
        this._player.Play(PlayerAvatarAnimation.AnimationName.Stand);                // キャラクターの向き設定
        this._player.direction = BaseAvatarAnimation.Direction.BackRight;

        this._onCompleteCallback = onCompleteCallback;

        // Items are copied before sorting so the caller's list keeps its order; after the sort the
        // first item is the highest grade, and that one drives the single-draw reveal and the
        // wheel stage.
        this._gameItems = new List<Obtero.Models.Data.GachaGameItemData>(param.gachaGameItems);
        this._gameItems.Sort(SortGameItem);
        // Throws when the draw has no items, so Setup expects at least one.
        this._pickupGameItem = _gameItems[0];

        _first.Setup(_player, SecondPlay, param.oddsList);
        _first.gameObject.SetActive(true);
        _second.Prepare();
        _second.gameObject.SetActive(false);

        _third.Prepare();
        _third.gameObject.SetActive(false);

        _timeObject.SetActive(false);
        _currentTapStatus = TapStatus.None;

        // A single item never reaches the per-item loop or the icon grid; one item means the plain
        // ThirdPlay path.
        _isMultiDraw = _gameItems.Count > 1;
        if (_isMultiDraw)
        {
            // The grid is built from the sorted order before the reverse, so icons go best first
            // while items are revealed from the lowest grade up.
            CreateMultiDrawIcons(_gameItems);
            // 後に表示されるアイテムのためにリストを反転させる
            _gameItems.Reverse();
        }

        _multiDrawIconContainer.gameObject.SetActive(false);
        _multiDrawEffect.SetActive(false);
    }

    /// <summary>
    /// Grade descending, then non-featured before featured at equal grade, then id ascending, so
    /// equal-looking draws always sort the same way.
    /// </summary>
    public int SortGameItem(Obtero.Models.Data.GachaGameItemData a, Obtero.Models.Data.GachaGameItemData b)
    {
        var result = SortUtil.CompareInt(
            a.GetGameItemData().grade,
            b.GetGameItemData().grade,
            Obtero.Const.SortOrder.Descending);
        if (result != 0) return result;

        if (a.isFeatured != b.isFeatured)
        {
            return a.isFeatured ? 1 : -1;
        }

        result = SortUtil.CompareInt(
            a.gameItemId,
            b.gameItemId,
            Obtero.Const.SortOrder.Ascending);
        return result;
    }
        
    /// <summary>
    /// マルチドロー報酬一覧の生成
    /// thanks: GachaGuaranteedResultContentController.cs
    /// </summary>
    private void CreateMultiDrawIcons(List<Obtero.Models.Data.GachaGameItemData> gameItems)
    {
        foreach (Transform t in _multiDrawIconContainer)
        {
            Destroy(t.gameObject);
        }

        const int ITEM_MARGIN = 210;

        // Rows minus one, used to centre the grid vertically: 7 items gives ceil(7/3)-1 = 2, so
        // the first row starts at y = 210.
        var lineCount = Mathf.CeilToInt(gameItems.Count / 3.0f) - 1;
        // Empty slots in the first row: 7 items gives (7+2)%3 = 0 and a full row, 5 items gives 1,
        // 4 items gives 2, so the short row is the top one.
        var spaceCount = (gameItems.Count + 2) % 3;

        // Shifts the first row left by half the empty slots so it stays centred; with no empty
        // slots it starts at x = 0 and not -210, unlike the later rows.
        var position = new Vector3(-spaceCount * ITEM_MARGIN / 2, lineCount * ITEM_MARGIN / 2, 0.0f);

        // Counts the empty slots as already filled so the first row wraps after 3 - spaceCount
        // icons.
        var cntPerLine = 2 - spaceCount;

        var line = 0;

        foreach (var gachaGameItemData in gameItems)
        {
            var item = Beltelio.Util.ObjectUtil.CloneGameObject(_itemIconPrefab);
            Beltelio.Util.ObjectUtil.Initialize(item.transform, _multiDrawIconContainer);
            item.transform.localPosition = position;
            item.Setup(gachaGameItemData);

            cntPerLine++;
            position.x += ITEM_MARGIN;
            if (cntPerLine == 3)
            {
                cntPerLine = 0;
                position.x = -ITEM_MARGIN;
                line++;
                position.y -= ITEM_MARGIN;
            }
        }
    }

    /// <summary>
    /// アニメーションの開始
    /// </summary>
    public void Play()
    {
        // Taps skip the animation only after Play; before it the status stays None and taps do
        // nothing.
        _currentTapStatus = TapStatus.AnimationSkip;
        _first.Play();
    }

    private void SecondPlay(bool isHigh, bool isRight)
    {
        _first.gameObject.SetActive(false);
        _second.gameObject.SetActive(true);
        _third.gameObject.SetActive(true);
        _second.Play(_player, _pickupGameItem, isHigh, isRight, delegate ()
        {
            // Runs once the wheel stage ends; a multi draw goes to per-item reveals with Start, a
            // single draw to the full third animation.
            if (_isMultiDraw)
            {
                ThirdPlayMultiDraw(true);
            }
            else
            {
                ThirdPlay();
            }
        });
    }

    private void ThirdPlay()
    {
        _gachaResult.Setup(_pickupGameItem);
        _third.Setup(_player, _pickupGameItem);
        _third.Play(delegate ()
        {
            // Taps are ignored while the result screen plays, so Completed can only come from the
            // result callback.
            _currentTapStatus = TapStatus.None;
            _gachaResult.Play(Completed);

        });
    }

    private void ThirdPlayMultiDraw(bool isFirst)
    {
        // Each tap takes the next item from the front; the list was reversed, so the highest grade
        // comes last.
        if (_gameItems.Count >= 1)
        {
            // Cleared before the short animation so a tap in mid-animation cannot take two items
            // at once.
            _currentTapStatus = TapStatus.None;

            var gachaGameItemData = _gameItems[0];
            _gameItems.RemoveAt(0);

            _gachaResult.Prepare();
            _gachaResult.Setup(gachaGameItemData);
            _third.Prepare();
            _third.Setup(_player, gachaGameItemData);

            GachaThirdAnimation.ShortAnimatioinStatus eStatus;
            // Start for the first item, End when this was the last one left, Between otherwise.
            if (isFirst)
            {
                eStatus = GachaThirdAnimation.ShortAnimatioinStatus.Start;
            }
            else if (_gameItems.Count > 0)
            {
                eStatus = GachaThirdAnimation.ShortAnimatioinStatus.Between;
            }
            else
            {
                eStatus = GachaThirdAnimation.ShortAnimatioinStatus.End;
            }
            _third.PlayShort(eStatus, delegate ()
            {
                _gachaResult.Play(delegate ()
                {
                    // Only after the result screen finishes does a tap move on to the next item or
                    // to the grid.
                    _currentTapStatus = TapStatus.ShowNextItem;
                });
            });
        }
        else
        {
            // With no items left, the grid and its effect are shown and the sequence ends at once.
            _currentTapStatus = TapStatus.None;

            _gachaResult.Prepare();
            _third.Hide();

            _multiDrawIconContainer.gameObject.SetActive(true);
            _multiDrawEffect.SetActive(true);
            Completed();
        }
    }

    private void OnTapScreen()
    {
        // ガチャチュートリアル中はスキップしてはいけない
        if (Obtero.Models.Data.MyUserData.Instance.IsInGachaTutorial())
            return;

        switch (_currentTapStatus)
        {
            case TapStatus.AnimationSkip:
                StartCoroutine(CoSkipAnimation());
                break;
            case TapStatus.ShowNextItem:
                ThirdPlayMultiDraw(false);
                break;
        }
    }

    /// <summary>
    /// アニメーションのスキップ
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoSkipAnimation()
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayAlphaShield(0.8f, 0f);
        // Waits one frame so the shield is drawn before the stages are swapped beneath it.
        yield return new WaitForSeconds(0);
        Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(1f);

        _first.gameObject.SetActive(false);
        _second.gameObject.SetActive(false);
        _third.gameObject.SetActive(true);
        _timeObject.SetActive(true);

        //ガチャの初演出中に他のSEが鳴らない対処
        if (Beltelio.Singleton<SoundManager>.Instance.isPlayingLoopSE)
            Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();

        if (_isMultiDraw)
        {
            // A skipped multi draw still steps through every item with a tap each; only the wheel
            // part is skipped.
            ThirdPlayMultiDraw(true);
        }
        else
        {
            _currentTapStatus = TapStatus.None;
            _third.Setup(_player, _pickupGameItem);
            _third.SkipAnimation();

            _gachaResult.Setup(_pickupGameItem);
            _gachaResult.Play(Completed);
        }
    }

    /// <summary>
    /// 終了
    /// </summary>
    private void Completed()
    {
        // Cleared after the call so the callback runs at most once per Setup.
        if (_onCompleteCallback != null)
        {
            _onCompleteCallback();
            _onCompleteCallback = null;
        }
    }

    public Obtero.Models.Data.GameItemData GetItemParm
    {
        get
        {
            return _pickupGameItem.GetGameItemData();
        }
    }
}
