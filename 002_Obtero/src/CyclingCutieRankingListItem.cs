/*
 * Fills one row of a cutie ranking list: name, event rank and points, a face tint, a bokumane
 * marker and a lock label. SetUp reads a CutieListShowItemParam from the list parameter, resets
 * the row, then picks one of three looks: usable, league-locked, or hidden until the Mission
 * tutorial phase is passed. ShowImage loads the face icon separately and relies on the cutie id
 * that SetUp stored, so it must run after SetUp.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CyclingCutieRankingListItem : ListItemBase {
    [SerializeField]
    UILabel _cutieName = null;

    [SerializeField]
    NumberImage _rank = null;

    [SerializeField]
    NumberImage _point = null;

    [SerializeField]
    CutieFaceIcon _faceIcon = null;

    [SerializeField]
    ColorObject _faceColor = null;

    [SerializeField]
    GameObject bokumane = null;

    [SerializeField]
    UISprite _cantSelectByLeague = null;

    /// <summary>
    /// Carries the master record plus optional user, unlock and ranking data for one row; any of
    /// the last three may be null.
    /// </summary>
    public class CutieListShowItemParam {
        public CutieListShowItemParam(
            CutieData master,
            UserUnlockedCutieData unlocked,
            UserCutieLargeData user,
            EventCutieUserRankingEmblemData rankData) {
            this.master = master;
            this.unlocked = unlocked;
            this.user = user;
            this.rankData = rankData;
        }

        public CutieData master { get; private set; }

        public UserUnlockedCutieData unlocked { get; private set; }

        public UserCutieLargeData user { get; set; }

        public EventCutieUserRankingEmblemData rankData { get; set; }
    }

    int _cutieId;

    static readonly Color _grayoutColor = new Color(0.5f, 0.5f, 0.5f);

    public override void SetUp(ListItemParam listItemParam) {
        base.SetUp(listItemParam);

        var param = listItemParam.val as CutieListShowItemParam;
        var user = param.user;
        var unlocked = param.unlocked;
        var master = param.master;

        // Each SetUp first restores the default look, so nothing from an earlier call to SetUp
        // carries over.
        bokumane.SetActive(false);
        _cantSelectByLeague.gameObject.SetActive(false);

        _faceColor.color = Color.white;

        _cutieName.text = master.name;
        _cutieId = master.id;

        var point = "-";
        var rank = "-";
        var rankData = param.rankData;

  
        // Both rank and point must be non-zero to be shown; rank 3 with 0 points still shows "-"
        // in both fields.
        if (rankData != null && rankData.rank != 0 && rankData.point != 0) {
            rank = param.rankData.rank.ToString();
            point = param.rankData.point.ToString();
        }

        _rank.SetNumberFormat(rank);
        _point.SetNumberFormat(point);


        // A cutie counts as disabled when there is no unlock record or its isUsable flag is false;
        // user data only decides whether the bokumane marker shows.
        bool isDisable = false;
        if(user != null && unlocked != null) {
            bokumane.SetActive(user.id == MyUserData.Instance.userCutieId);
            isDisable = unlocked.isUsable == false;
        } else if(unlocked != null) {
            isDisable = unlocked.isUsable == false;
        } else {
            isDisable = true;
        }
        var passedMission = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Mission);

        if (isDisable) {
            _cantSelectByLeague.gameObject.SetActive(true);
            // The lock label sprite comes from the league id, so league 2 gives
            // "list_txt_error_2".
            _cantSelectByLeague.spriteName = "list_txt_error_" + master.leagueId;
            _cantSelectByLeague.MakePixelPerfect();

            //リーグでロックしている場合はグレーアウト
            _faceColor.color = _grayoutColor;
            // A cutie with no unlock record also has its name hidden; an unlocked but unusable one
            // keeps its name.
            if (unlocked == null) {
                _cutieName.text = "???";
            }
        } else if(passedMission == false && master.id != 201) {
            // Until the Mission tutorial phase is passed, every usable cutie except id 201 is
            // greyed, named "???" and shows the league-1 lock label.
            _cantSelectByLeague.gameObject.SetActive(true);
            _cantSelectByLeague.spriteName = "list_txt_error_1";
            _cantSelectByLeague.MakePixelPerfect();

            _faceColor.color = _grayoutColor;
            _cutieName.text = "???";
        }
    }

    public void ShowImage() {
        _faceIcon.Setup(_cutieId, CutieFaceIcon.Face.Normal);
    }
}
