/*
 * Plays a score-change animation. SetUp picks one of two PointGetAnimation objects by inning type,
 * activates it and hides the other. It then passes the scorer's and defender's names and points to
 * that object's background, scorer and defender parts. Play starts all three parts with one shared
 * callback, and the object hides itself after the third part completes.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;

public class PointGet : MonoBehaviour
{
	#region variables

	[SerializeField]
	PointGetAnimation[] _pointGetAnimations;											// 攻守交代無しとチェンジ用

	public bool isPlaying { get; set; }

	BaseGameAnimation _backgroundAnimation;
	BaseGameAnimation _scorerAnimation;
	BaseGameAnimation _defenderAnimation;

	/// <summary>
	/// Counts the parts that have finished since the last Play; reaching 3 ends playback.
	/// </summary>
	int animationCompleteCount;

	#endregion

	#region public methods

	void Awake()
	{
		// as the prefab filled: the batting first's point animation, then the fielding first's
		if (_pointGetAnimations.Length == 0) _pointGetAnimations = new[] { MiniGameController.Own<PointGetAnimation>(null, transform), MiniGameController.Own<PointGetAnimation>(null, transform) };
	}

	public void SetUp (GameInningType type, bool myTeam, string scorerName, string defenderName, int scorerPointBefore, int scorerPointAfter, int defenderPoint)
	{
		// どっちを出すか
		_pointGetAnimations [type.Index ()].gameObject.SetActive (true);
		_pointGetAnimations [type.Reverse ().Index ()].gameObject.SetActive (false);

		// 出す方にデータを突っ込んでいく
		PointGetAnimation pga = _pointGetAnimations [type.Index ()];

		pga.SetUp ();

		_scorerAnimation = pga.scorerNumberAnimation;
		_defenderAnimation = pga.defenderNumberAnimation;
		_backgroundAnimation = pga.pointBackgroundAnimation;

		// マイチーム後攻だけ特殊な挙動をするので。
		if (type == GameInningType.FieldFirst && myTeam) {
			// Only this branch and the next move the scorer and defender number groups, to x =
			// -105 and 105 or the reverse. Every other combination keeps whatever positions the
			// objects already have, including positions left by an earlier SetUp.
			pga.scorerNumberAnimation.transform.parent.localPosition = new Vector3 (-105, 0, 0);
			pga.defenderNumberAnimation.transform.parent.localPosition = new Vector3 (105, 0, 0);
		} else if (type == GameInningType.BattingFirst && !myTeam) {
			pga.scorerNumberAnimation.transform.parent.localPosition = new Vector3 (105, 0, 0);
			pga.defenderNumberAnimation.transform.parent.localPosition = new Vector3 (-105, 0, 0);
		}

		_scorerAnimation.SetUp (scorerName, scorerPointBefore, scorerPointAfter, myTeam);
		_defenderAnimation.SetUp (defenderName, defenderPoint);
		_backgroundAnimation.SetUp ();
	}

	/// <summary>
	/// SetUp must run first, because Play starts the three animations that SetUp stores.
	/// </summary>
	public void Play()
	{
		this.gameObject.SetActive(true);
        isPlaying = true;
        // アニメーション再生させて。
        animationCompleteCount = 0;
		_backgroundAnimation.Play (OnAnimationComplete);
		_scorerAnimation.Play (OnAnimationComplete);
		_defenderAnimation.Play (OnAnimationComplete);
	}

	void OnAnimationComplete() {

		animationCompleteCount++;
		
		// Because the test is >=, any callback after the third still leaves isPlaying false.
		if (animationCompleteCount >= 3) {
            isPlaying = false;
			this.gameObject.SetActive(false);
        }
	}

	#endregion
}
