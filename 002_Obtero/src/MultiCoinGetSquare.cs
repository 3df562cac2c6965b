/*
 * Runs a three-box coin roulette when the avatar stops here. OnStop shows a shield, hides the UI
 * and fills each box with its own coin list, raised through ConvertToMaxArray when the team band
 * is held. Each button press rolls one box. Each roll adds its coins to the practice state, plays
 * a knock jump and opens the box. The third press ends input, saves resume data and, outside the
 * first tutorial, plays the talk. The stop finishes when the roulette reports its boxes hidden.
 */
using UnityEngine;
using System.Collections;

public class MultiCoinGetSquare : RuntimeSquareBase {
	/// <summary>カメラの初期座標</summary>
	private Vector3		_originCameraPosition;

    /// <summary>
    /// Counts button presses; the third press ends input, saves resume data and brings on the talk.
    /// </summary>
    private int         _openedBoxCount;

	/// <summary>
	/// Reset on each roll, so that roll's first coin hit updates the coin display and later hits
	/// only spark.
	/// </summary>
	private bool		isHitted;
	
	private Vector3 _offset	= new Vector3(0.0f, 120.0f, 0.0f);   //小広場の中央に移動させる
	
	//----PROPERTY---------------------------------
	public override bool					ignoreCameraFix {
		get {
			return true;
		}
	}

	public override Vector3					GetCameraPosition(bool isStop) {
		Vector3	pos	= base.GetCameraPosition(isStop);
		if (isStop) {
			pos	+= _offset;
		}
		return pos;
	}

	//----METHOD----------------------------------
	public override void SetUp(PracticeController practiceController, int index, SquareBase square, Obtero.Models.Data.SquareData squareData, System.Action onPassFinished, System.Action onStopFinished) {
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);
	}

	public override void PrepareStop() {
		SetSolidWidgetsDisplay(false);
	}

	public override void OnStop() {
		PrepareStop();
		_practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand, false);
        ShowRoulette();
	}

    private void ShowRoulette() {
        _practiceController.ShowShield(10);
        _practiceController.HideFooterUI();
        _practiceController.HideSubHeader();
        _practiceController.threeRoulette.SetUp(OnShowBoxsComplete, OnRoll, OnHitCoin, OnBoxHiden, OnComplete);

		isHitted = false;
        _openedBoxCount = 0;

		Obtero.Models.State.PracticeState  _practiceState   = Obtero.Service.PracticeServiceGenerated.New().GetState();

        Obtero.Models.Data.MultiCoinGetSquareAttrsData attrs = squareData.GetTypedAttrs<Obtero.Models.Data.MultiCoinGetSquareAttrsData>();

        // Each box gets its own copied coin list; with a team band ConvertToMaxArray works on
        // these copies, which go to the roulette with the band flag.
        int[] coins1    = attrs.coins1.ToArray();
        int[] coins2    = attrs.coins2.ToArray();
        int[] coins3    = attrs.coins3.ToArray();

        bool _hasBand	= _practiceState.HasTeamBand();

        if (_hasBand == true) {
            ConvertToMaxArray(coins1);
            ConvertToMaxArray(coins2);
            ConvertToMaxArray(coins3);
        }

        _practiceController.threeRoulette.Show(coins1, coins2, coins3, _hasBand);
    }
	//箱が表示しきったらボタンを押すことが可能になる
    private void OnShowBoxsComplete()
    {
        _practiceController.rouletteButton.IsEnable = false;
        _practiceController.rouletteButton.Show(PracticeRouletteButton.ButtonType.CoinRoulette, OnRouletteButtonPress, true);
    }
    private void OnRouletteButtonPress()
    {
        Vector3 buttonPosWorld = _practiceController.rouletteButton.transform.position;
        _practiceController.AutoPlayAirBrushEffect(buttonPosWorld);
        ++_openedBoxCount;
        _practiceController.threeRoulette.Roll();
        // After the third box no more presses are taken, and the shield is removed.
        if(_openedBoxCount == 3)
        {
            _practiceController.rouletteButton.IsEnable = false;
            _practiceController.rouletteButton.Hide();
            _practiceController.HideShield();
        }
    }

	private void OnRoll(int number) {
		Obtero.Service.PracticeServiceGenerated.New().GetState().gotCoin	+= number;

		if (_openedBoxCount == 3) {
			// Saved only on the third roll, after its coins are added.
			Obtero.Service.PracticeServiceGenerated.New().SaveResumeData ();
		}

		isHitted	= false;
		StartCoroutine(CoPlayAnime());	//滞空処理後にBoxが出せるバグ修正
	}

	private IEnumerator CoPlayAnime() {
		_practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.KnockJump, true);
		yield return new WaitForSeconds(0.01f);
		_practiceController.threeRoulette.Open();

		//@final_tutorial
		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial()) {
			//3回目のOpen時にpracticeMessageの表示するためAction不要
		} else if (_openedBoxCount == 3) {
			// No talk plays here during the first tutorial; otherwise the third open plays it.
			TalkPlay();
		}

		// Stopping by name before restarting leaves one waiter when rolls come close together; it
		// makes the avatar stay once the knock jump has stopped playing.
		StopCoroutine("StayAvatar");
		StartCoroutine("StayAvatar");
	}

    IEnumerator StayAvatar()
    {
		while (_practiceController.avatar.isPlaying) {
			yield return null;
		}

		_practiceController.StayAvatar();
    }

    private void OnHitCoin()
    {
		if (isHitted == false) {
	        _practiceController.UpdateCoinDisplay();
			isHitted	= true;
		}
		else {
			_practiceController.PlayCoinSpark ();
		}
    }

    private void OnBoxHiden()
    {
        _practiceController.ShowFooterUI(false);
        _practiceController.ShowSubHeader(false);
        // The stop finishes when the boxes are hidden; OnComplete does nothing.
        _onStopFinished();
    }

    private void OnComplete()
    {
    }

	public override void OnLeave() {
        // Reset so the next stop counts from zero.
        _openedBoxCount = 0;
		SetSolidWidgetsDisplay(true);
	}
}
