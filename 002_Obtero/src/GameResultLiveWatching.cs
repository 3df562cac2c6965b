/*
 * Shows on the result screen whether the user's main player watched the game live, choosing
 * between a got panel and a not-got panel. If _notMyGameRoot is assigned, games that are not the
 * user's, or tutorial games, show only that root. Inside a season window, the panels use a
 * design-specific atlas loaded asynchronously by SetImage. Otherwise, or if the load returns
 * nothing, built-in or default images are shown. The four image sprites and the not-my-game root
 * are null-checked, so a prefab may leave them unassigned.
 */
using Beltelio.Scene;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class GameResultLiveWatching : BaseScript
{
    [SerializeField]
    private UILabel _playerNameLabel;

    [SerializeField]
    private GameObject _getRoot;

    [SerializeField]
    private UISprite _getRootImg;

    [SerializeField]
    private UISprite _getRootImgDefault;

    [SerializeField]
    private GameObject _notGetRoot;

    [SerializeField]
    private UISprite _notGetRootImg;

    [SerializeField]
    private UISprite _notGetRootImgDefault;

    [SerializeField]
    private GameObject _notMyGameRoot;

    public void SetUp(GameState.GameDetailData detail)
    {
        // This early exit needs _notMyGameRoot. When it is unassigned, a foreign or tutorial game
        // falls through and shows the main player's panels.
        if (_notMyGameRoot != null && (!detail.IsMyGame() || detail.isTutorialGame))
        {
            _playerNameLabel.gameObject.SetActive(value: false);
            _getRoot.SetActive(value: false);
            _notGetRoot.SetActive(value: false);
            _notMyGameRoot.SetActive(value: true);
            return;
        }
        _playerNameLabel.text = MyUserData.Instance.mainPlayer.name;
        _playerNameLabel.gameObject.SetActive(value: true);
        // Exactly one of the two panels is active, chosen by isLiveWatching.
        _getRoot.SetActive(detail.isLiveWatching);
        _notGetRoot.SetActive(!detail.isLiveWatching);
        int designNumber = 0;
        // The design number is read only when playAt falls in [leagueStartedAt,
        // inGameKoshienStartAt). A game before the league start, or on or after the second
        // boundary, keeps 0.
        if (detail.season.leagueStartedAt <= detail.data.playAt && detail.data.playAt < detail.season.inGameKoshienStartAt)
        {
            designNumber = detail.season.GetKoshienDesignNumber();
        }
        // Zero means no special design. The built-in images are shown and the default fallbacks
        // hidden, with no load.
        if (designNumber != 0)
        {
            SetImage(designNumber);
        }
        else
        {
            if (_getRootImgDefault != null)
            {
                _getRootImgDefault.gameObject.SetActive(value: false);
            }
            if (_notGetRootImgDefault != null)
            {
                _notGetRootImgDefault.gameObject.SetActive(value: false);
            }
            if (_getRootImg != null)
            {
                _getRootImg.gameObject.SetActive(value: true);
            }
            if (_notGetRootImg != null)
            {
                _notGetRootImg.gameObject.SetActive(value: true);
            }
        }
        if (_notMyGameRoot != null)
        {
            _notMyGameRoot.SetActive(value: false);
        }
    }

    private void SetImage(int koshienDesignNumber)
    {
        // All four images are hidden first, so nothing is shown until the load completes.
        if (_getRootImgDefault != null)
        {
            _getRootImgDefault.gameObject.SetActive(value: false);
        }
        if (_notGetRootImgDefault != null)
        {
            _notGetRootImgDefault.gameObject.SetActive(value: false);
        }
        if (_getRootImg != null)
        {
            _getRootImg.gameObject.SetActive(value: false);
        }
        if (_notGetRootImg != null)
        {
            _notGetRootImg.gameObject.SetActive(value: false);
        }
        AssetInfo gameResultLiveWatchingAtlas = AssetInfo.GetGameResultLiveWatchingAtlas(koshienDesignNumber);
        this.GetContext().BeginLoad<UIAtlas>(gameResultLiveWatchingAtlas.AssetBundleName, gameResultLiveWatchingAtlas.AssetName).OnCompleted(delegate (Beltelio.Operation<UIAtlas> op)
        {
            // A loaded atlas is put into both images, keeping their sprite names, and
            // MakePixelPerfect resizes them to it. A null result shows the default images instead.
            if (op.Result != null)
            {
                if (_getRootImg != null)
                {
                    _getRootImg.gameObject.SetActive(value: true);
                    _getRootImg.atlas = op.Result;
                    _getRootImg.MakePixelPerfect();
                }
                if (_notGetRootImg != null)
                {
                    _notGetRootImg.gameObject.SetActive(value: true);
                    _notGetRootImg.atlas = op.Result;
                    _notGetRootImg.MakePixelPerfect();
                }
            }
            else
            {
                if (_getRootImgDefault != null)
                {
                    _getRootImgDefault.gameObject.SetActive(value: true);
                }
                if (_notGetRootImgDefault != null)
                {
                    _notGetRootImgDefault.gameObject.SetActive(value: true);
                }
            }
        });
    }
}
