/*
 * Runs a looping, scripted baseball demo. CoPlay takes 18 avatars from the pool: ids 1–9 bat and
 * ids 11–19 field. It then plays half-innings until StopPlaying sets _isStop or the object goes
 * inactive. Each at-bat reads the next code from gameResultList, updates a base-runner list, fills
 * a ScorebookData and passes it to the avatar, linework and sound controllers, waiting on their
 * animations between steps. The three avatar dictionaries are filled once in CoPlay and served by
 * the GetAvatar overrides, with pacing scaled by a fixed time scale of 0.08.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;

public class TutorialDemoController : GameMainViewBase
{
	[SerializeField] GameSummaryTimeScaleController _timeScaleController;
	[SerializeField] GameLineworkController _lineworkController;
	[SerializeField] GameSummaryAvatarController _avatarController;
	[SerializeField] Transform _avatarRoot;

	[SerializeField] UIPanel _backgroundPanel;
	[SerializeField] UIPanel _gamePanel;

	/// <summary>
	/// Set only by StopPlaying and never cleared in this class. CoPlay's loops read it, and so does
	/// each sound call, so a stop in mid at-bat silences the demo and ends its loops.
	/// </summary>
	bool _isStop;

	const float _specialHitScale = 2f;

	public void StopPlaying()
	{
		_isStop = true;

		// StopAllCoroutines halts CoPlay and any CoLineWork started on this behaviour before the
		// two panels are hidden.
		StopAllCoroutines();

		_backgroundPanel.gameObject.SetActive(false);
		_gamePanel.gameObject.SetActive(false);
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Format()
	{
		base.Format();

		StopAllCoroutines();
	}

	public Transform myTeamContainerRoot { get { return _avatarRoot; } }

	public string GetTeamShortName(GameInningType type)
	{
		return type == GameInningType.BattingFirst ? string.Empty : string.Empty;
	}

	public override PlayerAvatarAnimation GetAvatar(long id)
	{
		return _allAvatars[id];
	}

	/// <summary>
	/// Looks the id up in the combined dictionary, so type does not change the result. An id
	/// missing from it throws KeyNotFoundException.
	/// </summary>
	public override PlayerAvatarAnimation GetAvatar(GameInningType type, long id)
	{
		return GetAvatarDictinary()[id];
	}

	public override Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary()
	{
		return _allAvatars;
	}

	/// <summary>
	/// Any type other than BattingFirst, including None, gets the fielding dictionary.
	/// </summary>
	public override Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary(GameInningType type)
	{
		return type == GameInningType.BattingFirst ? _attackAvatars : _defenceAvatars;
	}

	/// <summary>
	/// Places batting slots 1 to 9 through MoveAttackerPosition with a zero time and no callback.
	/// It is called at the start of each half-inning.
	/// </summary>
	void ResetAttacker()
	{
		for (int i = 1; i < 10; ++i)
		{
			_avatarController.MoveAttackerPosition(true, i, 0f, null);
		}
	}

	void ResetDefender()
	{
		// Ids start at 11 to match the keys CoPlay gives the fielders. Only DefencePosition values
		// 1 to 9 take an id, in the ascending order Enum.GetValues returns, so value 1 goes to id
		// 11, value 2 to id 12, and so on.
		var index = 11;
		foreach (DefencePosition defenceType in System.Enum.GetValues(typeof(DefencePosition)))
		{
			if (1 <= (int)defenceType && (int)defenceType <= 9) 
			{
				_avatarController.MoveDefencePosition(false, defenceType, index, 0f, null);
				index++;
			}
		}
	}

	/// <summary>
	/// Codes below 100 are treated as reaching base and codes of 100 or more as outs. The first
	/// half-inning reads entries 1 to 6 (19, 100, 19, 18, 127, 100) and ends on its third out after
	/// six batters.
	/// </summary>
	List<int> gameResultList = new List<int>() { 17, 19, 100, 19, 18, 127, 100, 17, 18, 100, 19, 100 };
	/// <summary>
	/// Keyed by player id: ids 1–9 start with blue helmets and ids 11–19 with red. The two
	/// dictionaries below hold the same instances, split by side.
	/// </summary>
	Dictionary<long, PlayerAvatarAnimation> _allAvatars = new Dictionary<long, PlayerAvatarAnimation>();
	Dictionary<long, PlayerAvatarAnimation> _attackAvatars = new Dictionary<long, PlayerAvatarAnimation>();
	Dictionary<long, PlayerAvatarAnimation> _defenceAvatars = new Dictionary<long, PlayerAvatarAnimation>();
	public IEnumerator CoPlay()
	{
		    for (int i = 1; i <= 9; ++i)
		{
			// Each pooled avatar gets its helmet colour before SetUp. The helmet swap after each
			// half-inning repeats that same order.
			PlayerAvatarAnimation anim = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			anim.helmetColor = PlayerAvatarAnimation.HelmetColor.Blue;
			anim.SetUp(null, null);
			_allAvatars.Add(i, anim);
			_attackAvatars.Add(i, anim);
		}

		    for (int i = 11; i <= 19; ++i)
		{
			PlayerAvatarAnimation anim = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			anim.helmetColor = PlayerAvatarAnimation.HelmetColor.Red;
			anim.SetUp(null, null);
			_allAvatars.Add(i, anim);
			_defenceAvatars.Add(i, anim);
		}

		foreach (var avatar in _allAvatars.Values)
		{
			// Every avatar is reparented under _avatarRoot with a neutral local transform before
			// _avatarController.Init runs.
			avatar.transform.parent = myTeamContainerRoot;
			avatar.transform.localScale = Vector3.one;
			avatar.transform.localPosition = Vector3.zero;
			avatar.transform.localEulerAngles = Vector3.zero;
			avatar.renderQueueAdjuster.targetWidget = _avatarContainer;
		}

		_avatarController.Init();
		// Waits written as a multiple of timeScale shrink with it, for example 0.1 × 0.08 = 0.008
		// s before runners are shown. The 0.3, 1.0 and 1.5 second waits are not scaled.
		_timeScaleController.timeScale = 0.08f;

		var baseRunner = new List<long>() { 0, 0, 0 };
	int resultIndex = 0;
		// Checked only after a full pass over the inning types. Within a pass, a stop is caught by
		// the out loop and by the break after the helmet swap.
		while (this.gameObject != null && this.gameObject.activeInHierarchy && !_isStop)
		{
			// Each non-None GameInningType is one half-inning with zero outs, empty bases and a
			// batting order that restarts at id 1.
			foreach (GameInningType type in System.Enum.GetValues(typeof(GameInningType)))
			{
				if (type == GameInningType.None)
				{
					continue;
				}

int batterIndex = 0;
				int outCount = 0;
// Refilled with three zeros so indices 0–2 stand for first, second and third base, where 0 means
// empty.
baseRunner.Clear();
baseRunner.Add(0L);
baseRunner.Add(0L);
baseRunner.Add(0L);
_avatarController.ResetRunner();
				ResetAttacker();

				while (outCount < 3 && !_isStop)
				{
// Incremented before it is read, so the first at-bat uses entry 1. Entry 0 is first read after the
// index wraps at the list's length.
resultIndex++;
					if (resultIndex >= gameResultList.Count)
					{
						resultIndex = 0;
					}

ResetDefender();

					// Ids cycle from 1 to 9. batterIndex already points at the next batter when it
					// is stored as orderNum, so batter id 9 leaves orderNum 0.
					var batterPlayerId = batterIndex + 1;
					batterIndex++;
					if (batterIndex >= 9)
					{
						batterIndex = 0;
					}

					// The pitcher is always id 11, and the batter comes from _allAvatars, so ids
					// 1–9 always bat.
					var pitcherAnimation = _defenceAvatars[11L];
					var batterAnimation = GetAvatar(batterPlayerId);
					yield return new WaitForEndOfFrame();

					// サーブ球モーション
					pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.SetPosition);

					// バッター立ち
					var isPlaying = true;
					batterAnimation.wearHelmet = true;
					// The move callback clears isPlaying, and the loop below waits for it.
					_avatarController.MoveBatterBoxPosition(batterAnimation, PlayerAvatarAnimation.AnimationName.BattingStay, 0f, () => isPlaying = false);
					while (isPlaying)
					{
						yield return null;
					}

					yield return null;

					// スコアブック情報取得
					ScorebookData scorebook = new ScorebookData();
	            bool isOut = false;
	            int ribby = 0;

					// A hit inserts the batter at index 0, moving every runner up one base; a
					// runner on third is removed first and scores ribby 1. Example: hits by ids 1,
					// 2 and 3 on empty bases give [3,2,1,…], and a fourth hit by id 4 removes 1,
					// giving [4,3,2,…]. Without a runner on third the list grows past three
					// entries, but only indices 0–2 are read.
					if (gameResultList[resultIndex] < 100)
					{
						if (baseRunner[2] > 0)
						{
							baseRunner.RemoveAt(2);
							ribby = 1;
						}

						baseRunner.Insert(0, batterPlayerId);

						scorebook.ribby = ribby;
						scorebook.runners = baseRunner;
						scorebook.result = gameResultList[resultIndex];
					}
					else
					{
						// out
						scorebook.ribby = ribby;
						// On an out the runners keep their bases and ribby stays 0.
						scorebook.runners = baseRunner;
						scorebook.result = gameResultList[resultIndex];
						isOut = true;
					}

if(isOut)
{
	outCount++;
}
					// The scorebook id, the three fielder ids and the empty text are the same for
					// every at-bat.
					scorebook.scorebookId = 1;
	            scorebook.scorebookPlayerIds = new List<long>() { 11, 12, 13 };
					scorebook.resultText = string.Empty;
					scorebook.outCount = outCount;
					scorebook.orderNum = batterIndex;

					ScoreBookResult result = scorebook.GetScoreBookResult();
					// ヒット系で強調する変化球の描画をするか？
					bool isSpecialLinework = 10 < (int)result && (int)result <= 60 || result == ScoreBookResult.Safety_bunt_success;
					// These are range tests on the enum's integer values. Values 11–60 or a safety
					// bunt count as special linework, and values 300–360 count as a steal.
					bool isSteal = (300 <= (int)result && (int)result <= 360);
					int course = scorebook.GetCource();

					pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingReady);
					batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
					yield return new WaitForSeconds(0.3f);

	            var effects = new Dictionary<long, int>();
	            // The batter's effect is added first, so the ContainsKey check below skips a
	            // runner with the same id. This map from player id to effect handle goes to
	            // CoMoveRunner and is emptied after all effects are released.
	            effects.Add(batterPlayerId, _avatarController.AddAvatarEffect(batterPlayerId, AvatarEffectBase.Type.RunDirt));

	            // 走者のエフェクトをセット
	            for (var i = 0; i < _avatarController.basePlayer.Length; ++i)
	            {
	                var runnerPlayerId = _avatarController.basePlayer[i];
	                if (runnerPlayerId > 0)
	                {
		                    var effectType = AvatarEffectBase.Type.RunDirt;
	                    // 盗塁の場合は1塁のみ土煙エフェクトを出す
	                    if (isSteal && i == 0)
	                    {
	                        // On a steal, only a first-base runner listed in scorebook.skill gets
	                        // RunDirtOver; every other runner keeps RunDirt.
	                        foreach (var skillData in scorebook.skill)
	                        {
	                            if (skillData.playerId == runnerPlayerId)
	                            {
	                                effectType = AvatarEffectBase.Type.RunDirtOver;
	                                break;
	                            }
	                        }
	                    }

	                    if (!effects.ContainsKey(runnerPlayerId))
	                    {
	                        effects.Add(runnerPlayerId, _avatarController.AddAvatarEffect(runnerPlayerId, effectType));
	                    }
	                }
	            }

					if (!_isStop)
					{
	            Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GamePitcherThrow);
					}

					pitcherAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;

	            // ピッチャー投球モーション
	            pitcherAnimation.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary);

					// バッター投球時ボール・ストライクラインワークON
	            if (ScoreBookResult.Strike_out == result || ScoreBookResult.Walk == result)
	            {
	                // Strike-outs and walks call ShowPitcherLine(true); every other result calls
	                // ShowPitcherLine(false).
	                _lineworkController.ShowPitcherLine(true);
	            }
	            else
	            {
	                _lineworkController.ShowPitcherLine(false);
	            }

					// ボールが投げられるの待ち
	            if (ScoreBookResult.Walk == result || ScoreBookResult.Strike_out == result)
					{
		            // Walks and strike-outs wait for the pitcher line to end, then play the strike
		            // sound. The six steal results only wait. Every other result waits, swings
		            // unless it is a bunt, then plays the homerun or hit sound.
		            while (_lineworkController.isPitcherLinePlaying())
		            {
			            yield return null;
		            }

					_lineworkController.HidePitcherLine();

					if (!_isStop)
					{
					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GamePitcherStrike);
					}
				}
				else if (ScoreBookResult.Steal_success == result || ScoreBookResult.Steal_fail == result || ScoreBookResult.Steal_third_success == result || ScoreBookResult.Steal_third_fail == result || ScoreBookResult.Double_steal_success == result || ScoreBookResult.Double_steal_third_fail == result)
				{
					// 盗塁(バット素振りモーションはない)
		            while (_lineworkController.isPitcherLinePlaying())
		            {
			            yield return null;
		            }
					
					_lineworkController.HidePitcherLine();
				}
				else
				{
		            // バットの素振りあり
		            while (_lineworkController.isPitcherLinePlaying())
		            {
			            yield return null;
		            }
		            
					if (!_isStop)
					{
					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterSwing);
					}

				// バントで戦士しない以外は普通に振る
				if (ScoreBookResult.Bunt_success == result || ScoreBookResult.Bunt_fail == result)
				{
					// 戦士しないバントはスタンダードになる
				}
				else
				{
					// それ以外は素振りモーション再生
					batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummary);
				}

				// バットの音
				if (!_isStop)
				{
				if (ScoreBookResult.Homerun == result || ScoreBookResult.Homerun_with_fine_play == result)
				{
					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHomerun);
				}
				else
				{
					Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHit);
				}
			}
				}

					var lineworkColor = ColorSelector.GetColorByName("game_ball_line_error");
					if (isOut && result != ScoreBookResult.Error)
					{
	            if (isSpecialLinework)
	            {
	                lineworkColor = ColorSelector.GetColorByName("game_ball_line_special");
	            }
	            else
	            {
	                lineworkColor = ColorSelector.GetColorByName("game_ball_line_hit");
	            }
		}

					// +防御位置へ移動
                    if (ScoreBookResult.Walk != result && ScoreBookResult.Strike_out != result && ScoreBookResult.Steal_success != result && ScoreBookResult.Steal_fail != result && ScoreBookResult.Steal_third_success != result && ScoreBookResult.Steal_third_fail != result && ScoreBookResult.Double_steal_success != result && ScoreBookResult.Double_steal_third_fail != result)
                    {
						// Walks, strike-outs and the six steal results skip fielding and linework.
						// CoLineWork starts here without a wait, and the code waits for it only
						// after the runners move.
						_avatarController.MoveDefenderToBall(result, course, 0);

	                // +ラインワーク描画
	                StartCoroutine(CoLineWork(result, course, lineworkColor));
					}

					// バッター投球時ボール・ストライクラインワークOFF
		            _lineworkController.HidePitcherLine();

		            if (ScoreBookResult.Walk != result && ScoreBookResult.Strike_out != result)
		            {
			            // 上に動いているモーションを戻す
			            batterAnimation.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
		            }

					// Waits for the batter's current animation to end before the runners move.
					while (batterAnimation.isPlaying)
					{
						yield return null;
					}

					// ヒットエフェクトはここでしか削除されない
		            _lineworkController.HideHitEffect();

					// 走者走る
					yield return StartCoroutine(_avatarController.CoMoveRunner(true, true, scorebook, batterPlayerId, batterAnimation, effects, _timeScaleController.timeScale));
					// Runner movement has finished at this point, but the linework started earlier
					// may still be playing.
					while (_lineworkController.isPlayingLinework())
					{
						yield return null;
					}

		            if (ScoreBookResult.Strike_out == result)
		            {
						// Only strike-outs get this pause, which ignores the time scale. After it,
						// the batter's effect is released and he moves to the out position.
						yield return new WaitForSeconds(1.5f);
						_avatarController.ReleaseAvatarEffect(effects[batterPlayerId]);

						// アウトなら消えていく
						_avatarController.MoveOutPosition(true, batterAnimation, PlayerAvatarAnimation.AnimationName.StandGlove, 0.2f * _timeScaleController.timeScale);
					}

					_lineworkController.Hide();

					_avatarController.RemoveRunnerOut(true);

					// サマリー用エフェクトの解放
					_avatarController.ReleaseAllAvatarEffect();
					// The handles were released just above, so the map is emptied for the next
					// at-bat.
					effects.Clear();

					// 演出用に少し時間を空ける
					yield return new WaitForSeconds(0.1f * _timeScaleController.timeScale);

					// 走者表示
					var isSinrui = false;
					// If the batter appears in one of the first three runner slots he stays on
					// base; otherwise he is removed after every base is updated.
					for (var i = 0; i < 3; ++i)
					{
						if (scorebook.runners[i] > 0 && batterPlayerId == scorebook.runners[i])
						{
							isSinrui = true;
						}

						// An empty slot (0) passes a null avatar.
						_avatarController.SetRunnerId(i, scorebook.runners[i], scorebook, scorebook.runners[i] > 0 ? GetAvatar(scorebook.runners[i]) : null);
					}

					if (!isSinrui)
					{
						yield return StartCoroutine(_avatarController.CoRemoveBatterOut(true, batterAnimation, 0.2f * _timeScaleController.timeScale));
					}

					// 退場まで待機
					yield return new WaitForSeconds(1.0f);
				}

			// Yielding 0 waits a single frame, just as yield return null does.
			yield return 0;

			foreach (var avatar in _allAvatars.Values)
			{
				// Ids keep their roles, so 1–9 still bat and 11 still pitches. Only the helmet
				// colours flip, and SetUp applies them again.
				avatar.helmetColor = avatar.helmetColor == PlayerAvatarAnimation.HelmetColor.Blue ? PlayerAvatarAnimation.HelmetColor.Red : PlayerAvatarAnimation.HelmetColor.Blue;
				avatar.SetUp(null, null);
			}

			// Leaves the inning-type loop; the outer while then sees _isStop and CoPlay ends.
			if (_isStop)
			{
				break;
			}
			}
		}
	}

	/// <summary>
	/// Wraps Play so StartCoroutine can run it alongside CoPlay without blocking it.
	/// </summary>
	IEnumerator CoLineWork(ScoreBookResult result, int lineworkCourse, Color lineworkColor)
	{
		yield return _lineworkController.Play(result, lineworkCourse, lineworkColor);
	}
}
