/*
 * Holds the knock minigame's screen-space parts: nine world anchors for ball targets, header and
 * footer access, and the result and end-of-game buttons. ShowCompleteButtons uses the raid team
 * state to decide whether another attempt is offered and, in that case, shows the stamina before
 * and after it.
 */
using UnityEngine;

using Beltelio;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;

public class MiniGameKnockUIController : MiniGameUIController {

	[SerializeField]
	Transform[] _ballTargetPositions = null;
	[SerializeField]
	MiniGameKnockUIHeader _header = null;
	[SerializeField]
	MiniGameKnockUIFooter _footer = null;
	[SerializeField]
	GameObject _panelObject = null;
    [SerializeField]
    Transform _centerPositionTransform = null;
    [SerializeField]
    GameObject _quitButton = null;
    [SerializeField]
    GameObject _playAgainButton = null;
    [SerializeField]
    NumberImage _beforePhysicalNumber = null;
    [SerializeField]
    NumberImage _afterPhysicalNumber = null;
    [SerializeField]
	UITable _completeButtonsTable = null;

    public MiniGameKnockUIHeader header
    {
        get
        {
            return _header;
        }
    }


    public MiniGameKnockUIFooter footer
    {
        get
        {
            return _footer;
        }
    }

    void Awake ()
    {
        // as the scene file filled: the nine spots the balls fly to, cells 1 to 9 from the top left, 200 apart
        _ballTargetPositions = new Transform[9];
        for (int i = 0; i < 9; i++)
        {
            _ballTargetPositions [i] = new GameObject ("_ballTargetPosition" + (i + 1)).transform;
            _ballTargetPositions [i].parent = transform;
            // Column i%3 and row i/3 give the offsets, so index 0 sits at (-200, 200), index 4 at
            // the center and index 8 at (200, -200).
            _ballTargetPositions [i].localPosition = new Vector3 ((i % 3 - 1) * 200f, (1 - i / 3) * 200f, 0f);
        }
    }

    public override void Setup (MiniGameScene.SceneParam param, MiniGameTap.OnClick onClickRect, MiniGameTap.OnClick onClickButton)
    {
        base.Setup (param, onClickRect, onClickButton);
    }

    public override void ShowPlayUI ()
    {
        _header.ShowHitPointGauge ();
    }

    public override void HidePlayUI ()
    {
        _header.HideHitPointGauge ();
    }

    /// <summary>
    /// Returns the anchor's world position; an index past the end or an empty slot logs an error
    /// and returns Vector3.zero.
    /// </summary>
    public Vector3 GetBallTargetPosition(int index)
    {
        //ここにエラーが出たらBallTargetPositionの配置忘れ
        if (_ballTargetPositions.Length > index && _ballTargetPositions [index] != null)
        {
            return _ballTargetPositions [index].position;
        } else
        {
            Debug.LogError ("invalid index:" + index);
            return Vector3.zero;
        }
    }

    public void ShowResult(MiniGameResultController.OnCompleteDelegate onComplete)
    {
        _panelObject.SetActive (true);
    }

    public void ShowCompleteButtons()
    {
        //ここで説得回数確認して説得を続けるか判断する
        RaidTeamState teamState = Obtero.Service.RaidTeamService.New ().GetState ();
        // Another attempt is possible while the raid is neither dead nor expired.
        var canPersuade = teamState.teamMultiRaidAfter.status != TeamMultiRaidLargeData.Status.Dead && !teamState.teamMultiRaidAfter.IsExpired();

        if (canPersuade)
        {
            _beforePhysicalNumber.number = Obtero.Models.Data.MyUserData.Instance.physical;
            // The after-value may go negative, in which case it is drawn in red.
            int persuadePhysical = Obtero.Models.Data.MyUserData.Instance.physical - teamState.teamMultiRaid.multiRaid.necessaryPhysical;
            _afterPhysicalNumber.number = persuadePhysical;
            _afterPhysicalNumber.color = persuadePhysical >= 0 ? Beltelio.Util.ColorUtil.HexToColor ("FFFF11") : Color.red;
        }

        _quitButton.SetActive (true);
        // Quit always shows; play-again shows only when another attempt is possible, and the table
        // is repositioned afterwards so the visible buttons close up.
        _playAgainButton.SetActive (canPersuade);


		_completeButtonsTable.Reposition();
    }
}
