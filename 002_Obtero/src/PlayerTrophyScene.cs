/*
 * Shows one player's trophies a page at a time, reading each page from the shared trophy state and
 * fetching it through the trophy service only when that page is not cached yet. Init creates the
 * service and the state, empties the cached list and hooks up trophy selection. InitWithParam may
 * pick the player, InitAsync loads the current page, and Format undoes the selection hookup.
 * GetTrophyList needs _service and _state, which only Init assigns.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

public class PlayerTrophyScene : TrophySceneBase
{
    private Obtero.Service.PlayerTrophyService _service;
    private Obtero.Models.State.TrophyState _state;
    private long _playerId;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_player_trophy");
    }

    public override void InitAsync(System.Action onComplete)
    {
        GetTrophyList();
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        _service = Obtero.Service.PlayerTrophyServiceGenerated.New();
        _state = _service.GetState();
        _state.ClearPlayerTrophyList();
        _pagerCount.gameObject.SetActive(false);

        _trophyList.onSelectPlayerTrophy += OnSelectTrophy;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Only a boxed long is taken; any other parameter leaves _playerId at its default 0, which
        // GetTrophyList reads as "use the main player".
        if (sceneParam is long)
        {
            _playerId = (long) sceneParam;
        }
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void Format()
    {
		_trophyList.Clear();
        // Removing the handler balances the += in Init, so an Init/Format cycle does not stack
        // duplicate OnSelectTrophy calls.
        _trophyList.onSelectPlayerTrophy -= OnSelectTrophy;
        base.Format();
    }

    protected override void GetTrophyList()
    {
        var trophyDataList = _state.GetPlayerTrophyListPageData(_currentPage);
        // A null page means the state has nothing cached for _currentPage yet, so it is requested
        // from the server.
        if (trophyDataList == null)
        {
            long playerId = 0;
            // Any id of zero or below falls back to the main player. For example, with no scene
            // parameter, 0 becomes mainPlayer.id.
            if (_playerId <= 0)
            {
                playerId = MyUserData.Instance.mainPlayer.id;
            }
            else
            {
                playerId = _playerId;
            }
            _service.List(_currentPage, playerId, OnSuccessGetPlayerTrophyList,
                meta =>
                {
                    // On failure the pager shows "0/0" and both page buttons are disabled before
                    // the error goes to the message manager.
                    _pagerCount.text = "0/0";
                    _pagerCount.gameObject.SetActive(true);
                    _nextButton.IsEnabled = false;
                    _prevButton.IsEnabled = false;
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
        }
        else
        {
            PagerUpdate();
            _trophyList.SetUp(trophyDataList);
        }
    }


    private void OnSuccessGetPlayerTrophyList(PagerData pager)
    {
        // The page is read back from the shared state for pager.currentPage rather than taken from
        // the callback.
        var trophyDataList = _state.GetPlayerTrophyListPageData(pager.currentPage);

        // -1 marks an unknown last page, so the tail is recorded from the first successful
        // response only.
        if (_tailPageNo == -1)
            _tailPageNo = pager.lastPage;
        
        _pagerCount.gameObject.SetActive(true);
        PagerUpdate();
        _trophyList.SetUp(trophyDataList);
    }

    private void OnSelectTrophy(PlayerTrophyLargeData trophy)
    {
        TrophyDetailDialogWindow.Open(trophy);
    }
}
