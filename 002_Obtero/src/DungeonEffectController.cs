/*
 * Plays the dungeon's one-shot effects. The timed sequences (mid-boss, warning, boss arrival,
 * floor transition) each run as a coroutine and call an optional onComplete at their end. Hit
 * effects restart a pre-placed object by toggling it off and on at the target. Reset stops every
 * coroutine and hides the persistent pieces, which is how a sequence is cut short without leaving
 * a camera shake running.
 */
using System.Collections;


using Beltelio;
using Beltelio.Scene;

using Obtero.Models.Data;
using Obtero.Models.State;

using UnityEngine;

public class DungeonEffectController : BaseScript
{
	/// <summary>
	/// Lifts the enemy-attack effect 50 units above the player position that EnemyAttack receives.
	/// </summary>
	private static readonly Vector3 PLAYER_POSITION_OFFSET = new Vector3(0f, 50f, 0f);

	/// <summary>
	/// Puts the crack 140 units below the boss once it has landed.
	/// </summary>
	private static readonly Vector3 GROUND_CRACK_OFFSET = new Vector3(0f, -140f, 0f);

	[SerializeField]
	private GameObject _warningImage;

	[SerializeField]
	private Onomatope _onomatopeGo;

	[SerializeField]
	private Onomatope _midBossOnomatopeGo;

	[SerializeField]
	private GameObject _bossEncounterImage;

	[SerializeField]
	private GameObject _groundCrack;

	[SerializeField]
	private GameObject _lineEffect;

	[SerializeField]
	private GameObject _goArrow;

	[SerializeField]
	private GameObject[] _dropItemBoxes;

	[SerializeField]
	private GameObject _blowOffEffect;

	[SerializeField]
	private GameObject _playerAttackEffect;

	[SerializeField]
	private GameObject _criticalAttackEffect;

	[SerializeField]
	private GameObject _criticalFlash;

	[SerializeField]
	private GameObject _enemyAttackEffect;

	[SerializeField]
	private NumberImage _floorClear;

	[SerializeField]
	private DungeonChanceAmuletAnimation _chanceAmuletAnimation;

	[SerializeField]
	private GameObject _braveModeEffect;

	[SerializeField]
	private GameObject _allyBpUpEffect;

	[SerializeField]
	private DungeonGetExpAnimation _getExpAnimation;

	[SerializeField]
	private GameObject _floorTransitionAnimation;

	/// <summary>
	/// Local Y the boss tweens to when it arrives. Only Y changes; X and Z keep the boss's current
	/// local position.
	/// </summary>
	private const float BOSS_Y_OFFSET = 60f;

	public override void Awake()
	{
		base.Awake();
		// as the scene file filled: a drop item box for each grade, common, silver and golden
		_dropItemBoxes = new GameObject[3];
		// Index i serves grade i + 1, matching the 1 to 3 range that GetDropItemBox accepts.
		for (int i = 0; i < _dropItemBoxes.Length; i++) _dropItemBoxes[i] = NGUITools.AddChild<UIWidget>(gameObject).gameObject;
	}

	public void EncounterMidBoss(System.Action onComplete = null)
	{
		StartCoroutine(CoEncounterMidBoss(onComplete));
	}

	private IEnumerator CoEncounterMidBoss(System.Action onComplete)
	{
		// The shake and the onomatope run for a fixed 1.8 s. ShakeStop must follow ShakeLoop or
		// the camera keeps shaking, which is why Reset also calls it.
		Singleton<CameraManager>.Instance.ShakeLoop(10f);
		_midBossOnomatopeGo.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.8f);
		Singleton<CameraManager>.Instance.ShakeStop();
		_midBossOnomatopeGo.gameObject.SetActive(false);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void BossWarning(System.Action onComplete = null)
	{
		StartCoroutine(CoBossWarning(onComplete));
	}

	private IEnumerator CoBossWarning(System.Action onComplete)
	{
		_warningImage.SetActive(true);
		Singleton<CameraManager>.Instance.ShakeLoop(10f);
		_onomatopeGo.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.8f);
		_warningImage.SetActive(false);
		Singleton<CameraManager>.Instance.ShakeStop();
		_onomatopeGo.gameObject.SetActive(false);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void BossEncounter(Transform boss, StoryData story, bool fallOnly, System.Action onComplete = null)
	{
		StartCoroutine(CoBossEncounter(boss, story, fallOnly, onComplete));
	}

	private IEnumerator CoBossEncounter(Transform boss, StoryData story, bool fallOnly, System.Action onComplete)
	{
		_groundCrack.SetActive(false);
		bool isWaiting = true;
		// Drops the boss linearly over 0.4 s. The wait on isComplete holds the impact sound, crack
		// and shake until the boss lands.
		Holoville.HOTween.Tweener bossTweener = Holoville.HOTween.HOTween.To(boss, 0.4f, new Holoville.HOTween.TweenParms().Ease(Holoville.HOTween.EaseType.Linear).Prop("localPosition", boss.localPosition.SetY(BOSS_Y_OFFSET)));
		yield return new WaitUntil(() => bossTweener.isComplete);
		Singleton<SoundManager>.Instance.PlaySE(SeId.ExplosionLarge);
		// The crack is placed in world space at the boss, then the offset is added in local space.
		_groundCrack.transform.position = boss.position;
		_groundCrack.transform.localPosition += GROUND_CRACK_OFFSET;
		_groundCrack.SetActive(true);
		Singleton<CameraManager>.Instance.Shake(20f, null, 0.5f);
		yield return new WaitForSeconds(0.8f);
		// With fallOnly, only the drop, crack and shake play. Otherwise the banner, story, howl
		// and line effect follow.
		if (!fallOnly)
		{
			_bossEncounterImage.SetActive(true);
			yield return new WaitForSeconds(1.3f);
			_bossEncounterImage.SetActive(false);
			isWaiting = true;
			if (story != null)
			{
				// Closing the talk scene clears isWaiting, which releases the WaitWhile below. A
				// null story logs a warning and continues instead of waiting.
				TalkScene.Open(story, delegate
				{
					isWaiting = false;
				}, TalkBase.CompleteType.Hide, null, TalkSceneBase.CloseType.Auto, null, true, TalkSceneBase.Background.Dungeon);
			}
			else
			{
				Debug.LogWarning("Boss story is null");
				isWaiting = false;
			}
			yield return new WaitWhile(() => isWaiting);
			yield return new WaitForSeconds(0.2f);
			_lineEffect.SetActive(true);
			Singleton<SoundManager>.Instance.PlaySE(SeId.DungeonDragonHowl);
			Singleton<CameraManager>.Instance.ShakeLoop(20f);
			yield return new WaitForSeconds(1f);
			Singleton<CameraManager>.Instance.ShakeStop();
			_lineEffect.SetActive(false);
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void HideCrack()
	{
		_groundCrack.SetActive(false);
	}

	public void ShowGoArrow()
	{
		// Turning the arrow off first restarts it even while it is still visible, so every call
		// replays it. The attack effects and PlayAllyBpUp use the same toggle.
		_goArrow.SetActive(false);
		_goArrow.SetActive(true);
	}

	public void GetDropItemBox(Vector3 position, int grade)
	{
		// Grades outside 1 to 3 do nothing, because they would index past _dropItemBoxes.
		if (grade >= 1 && grade <= 3)
		{
			StartCoroutine(CoGetDropItemBox(position, grade));
		}
	}

	private IEnumerator CoGetDropItemBox(Vector3 pos, int grade)
	{
		// Two calls with the same grade share one object: the later call moves it, and the earlier
		// coroutine may hide it early.
		_dropItemBoxes[grade - 1].transform.position = pos;
		_dropItemBoxes[grade - 1].transform.localPosition += new Vector3(30f, -10f, 0f);
		_dropItemBoxes[grade - 1].SetActive(true);
		// The sound follows the box by 0.16 s, and the box hides 0.86 s after it appears.
		yield return new WaitForSeconds(0.16f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.DungeonDropBox);
		yield return new WaitForSeconds(0.7f);
		_dropItemBoxes[grade - 1].SetActive(false);
	}

	public void BlowOff(Vector3 enemyPos)
	{
		StartCoroutine(CoBlowOff(enemyPos));
	}

	private IEnumerator CoBlowOff(Vector3 enemyPos)
	{
		_blowOffEffect.transform.position = enemyPos;
		_blowOffEffect.SetActive(true);
		yield return new WaitForSeconds(1f);
		_blowOffEffect.SetActive(false);
	}

	public void PlayerAttack(Vector3 targetPos, Vector3 offset = default(Vector3))
	{
		_playerAttackEffect.SetActive(false);
		_playerAttackEffect.transform.position = targetPos;
		// The offset is added in local space after the world position is set. The default zero
		// leaves the effect on the target.
		_playerAttackEffect.transform.localPosition += offset;
		_playerAttackEffect.SetActive(true);
	}

	public void CriticalAttack(Vector3 targetPos, Vector3 offset = default(Vector3))
	{
		_criticalAttackEffect.SetActive(false);
		_criticalFlash.SetActive(false);
		_criticalAttackEffect.transform.position = targetPos;
		_criticalAttackEffect.transform.localPosition += offset;
		_criticalAttackEffect.SetActive(true);
		// Effect and flash are restarted together, so a repeated critical replays both.
		_criticalFlash.SetActive(true);
	}

	public void EnemyAttack(Vector3 playerPos)
	{
		_enemyAttackEffect.SetActive(false);
		_enemyAttackEffect.transform.position = playerPos;
		_enemyAttackEffect.transform.localPosition += PLAYER_POSITION_OFFSET;
		_enemyAttackEffect.SetActive(true);
	}

	public void ShowFloorClear(int floor)
	{
		// A floor of 0 or below shows nothing and leaves any current floor-clear display as it is.
		if (floor > 0)
		{
			_floorClear.SetNumber(floor);
			_floorClear.gameObject.SetActive(true);
		}
	}

	public void HideFloorClear()
	{
		_floorClear.gameObject.SetActive(false);
	}

	public void ShowChanceAmulet(int amuletAmount)
	{
		// The brave-mode effect turns on at the end of the amulet hit, before the disappear clip.
		// It stays on until HideChangeAmulet or Reset.
		_chanceAmuletAnimation.Play(amuletAmount, delegate
		{
			_braveModeEffect.SetActive(true);
		});
	}

	public void HideChangeAmulet()
	{
		_braveModeEffect.SetActive(false);
	}

	public void PlayAllyBpUp()
	{
		_allyBpUpEffect.SetActive(false);
		_allyBpUpEffect.SetActive(true);
	}

	public void PlayGetExp(int exp)
	{
		_getExpAnimation.PlayGetExpAnimation(exp);
	}

	public void FloorTransition(System.Action onComplete = null)
	{
		StartCoroutine(CoFloorTransition(onComplete));
	}

	private IEnumerator CoFloorTransition(System.Action onComplete = null)
	{
		_floorTransitionAnimation.SetActive(false);
		_floorTransitionAnimation.SetActive(true);
		// onComplete fires 0.3 s after the animation restarts, without waiting for the animation
		// to end.
		yield return new WaitForSeconds(0.3f);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void Reset()
	{
		// Stopping the coroutines cuts running sequences before their onComplete, so those
		// callbacks are never called. The following lines turn off what such sequences left on.
		StopAllCoroutines();
		CancelInvoke();
		HideFloorClear();
		HideCrack();
		HideChangeAmulet();
		Singleton<CameraManager>.Instance.ShakeStop();
		_onomatopeGo.gameObject.SetActive(false);
	}
}
