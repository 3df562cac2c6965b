/*
 * Shows the names of activated skills one at a time over a player avatar, together with a
 * level-driven effect and a skill animation for each name. InitWithParam reads the Param, then
 * places and orients the single name label from the player's attack or defence position. Unless
 * the direct type is MultiMinus, it then starts CoPlayNames. The coroutine plays the names in list
 * order and waits for each name's completion callback before starting the next. It then hides the
 * label and invokes the callback. Every entry reuses the same label, effect and avatar, so each
 * skill replaces the previous one's display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// 使用スキル効果
/// </summary>
public class UseSkillSkillEffect : UseSkillAvatarEffect
{
	/// <summary>
	/// 使用するスキル名
	/// </summary>
	[SerializeField]
	private UseSkillName _useSkillName;

	/// <summary>
	/// 演出
	/// </summary>
	[SerializeField]
	private UseSkillEffect _useEffect;

	/// <summary>
	/// 吹き出し
	/// </summary>
	[SerializeField]
	private UISprite _balloon;

	/// <summary>
	/// ふきだしTween
	/// </summary>
	private Holoville.HOTween.Tweener _tweener;

	/// <summary>
	/// スキルが発動中であるフラグ.
	/// </summary>
	private bool isDownActive = false;

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void InitWithParam(object param = null)
	{
		// The base class initialises first, and then _param is reassigned from the cast. A param
		// of any other type leaves _param null, and nothing further runs, not even the callback.
		base.InitWithParam(param);
		_param = param as Param;

		if (_param != null)
		{
			_useSkillName.Setup();
			// Depth is the player's negated z divided by 30 and truncated toward zero. For
			// example, z = -300 gives 10, and z = 45 gives -1.5, which becomes -1.
			_useSkillName.depth = (int)(-_param.player.transform.localPosition.z / 30f);

			_useSkillName.directType = _param.directType;

			// The attack layout is used only while attacking with a real position. Otherwise the
			// defence position is tried. When both are None, the label keeps the direction and
			// position it already had.
			if (_param.isAttack && _param.attackPosition != Obtero.Const.AttackGamePosition.None)
			{
				switch (_param.attackPosition)
				{
					// Each base sets which way the label faces and how far below the player it
					// sits. Unlisted attack positions face Left at the origin.
					case Obtero.Const.AttackGamePosition.Batter:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
						break;
					case Obtero.Const.AttackGamePosition.FirstBase:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -40f, 0f);
						break;
					case Obtero.Const.AttackGamePosition.SecondBase:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -50f, 0f);
						break;
					case Obtero.Const.AttackGamePosition.ThirdBase:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -80f, 0f);
						break;
					default:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, 0f, 0f);
						break;
				}
			}
			else if (_param.defencePosition != Obtero.Const.DefencePosition.None)
			{
				// Unlisted defence values fall back to Left at -20, which is the same placement as
				// the pitcher.
				switch (_param.defencePosition)
				{
					case Obtero.Const.DefencePosition.Pitcher:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
						break;
					case Obtero.Const.DefencePosition.Catcher:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
						break;
					case Obtero.Const.DefencePosition.First:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -30f, 0f);
						break;
					case Obtero.Const.DefencePosition.Second:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -60f, 0f);
						break;
					case Obtero.Const.DefencePosition.Third:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -30f, 0f);
						break;
					case Obtero.Const.DefencePosition.Short:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -25f, 0f);
						break;
					case Obtero.Const.DefencePosition.Right:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -43f, 0f);
						break;
					case Obtero.Const.DefencePosition.Center:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -53f, 0f);
						break;
					case Obtero.Const.DefencePosition.Left:
						_useSkillName.directioin = UseSkillName.Direction.Right;
						_useSkillName.transform.localPosition = new Vector3(0f, -63f, 0f);
						break;
					default:
						_useSkillName.directioin = UseSkillName.Direction.Left;
						_useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
						break;
				}
			}

			// MultiMinus skips the name display entirely and invokes the callback immediately, so
			// the caller is still notified.
			if (_param.directType != Obtero.Const.SkillDirectType.MultiMinus)
			{
				StartCoroutine(CoPlayNames(_param.skillDatas, _param.callback));
			}
			else if (_param.callback != null)
			{
				_param.callback();
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine started from InitWithParam and reads the shared _param for the player
	/// and its positions.
	/// </summary>
	private IEnumerator CoPlayNames(List<UseSkillData> skillDataList, OnCompleteDelegate callback)
	{
		// Defers all the display work by one frame after InitWithParam.
		yield return null;

		// The effect object is shown only when at least one skill exists. With an empty list the
		// loop is skipped, but the 0.2s wait, the hide and the callback still run.
		if (skillDataList.Count > 0)
		{
			_useEffect.gameObject.SetActive(true);
		}
		else
		{
			_useEffect.gameObject.SetActive(false);
		}

		// The effect is scaled to three times the player's scale, so a player at 0.5 gives an
		// effect at 1.5.
		_useEffect.transform.localScale = _param.player.transform.localScale * 3f;

		for (int i = 0; i < skillDataList.Count; i++)
		{
			var data = skillDataList[i];
			// A skill with no level plays the effect as level 1.
			var level = data.level.HasValue ? data.level.Value : 1;

			var isPlaying = true;

			_useSkillName.SetShowPosition(_param.attackPosition);

			// isPlaying is a local for this iteration and is captured by the completion lambda.
			// The loop below polls it, so the next name starts only after Play reports this one
			// done.
			_useSkillName.Play(data.name, data.isBoosted, () =>
			{
				isPlaying = false;
			}, 0.4f);
			_useEffect.Play(level);

			// The avatar is stopped first and then given a pose. A catcher on defence gets
			// SkillUpCatcher, a runner on any base while attacking gets SkillUpRunner, and a
			// batter gets SkillUpBatter. Everything else gets the generic SkillUp.
			_param.player.Stop();

			if (_param.defencePosition == Obtero.Const.DefencePosition.Catcher && _param.isAttack == false)
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUpCatcher);
			}
			else if (_param.attackPosition == Obtero.Const.AttackGamePosition.FirstBase && _param.isAttack)
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUpRunner);
			}
			else if (_param.attackPosition == Obtero.Const.AttackGamePosition.SecondBase && _param.isAttack)
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUpRunner);
			}
			else if (_param.attackPosition == Obtero.Const.AttackGamePosition.ThirdBase && _param.isAttack)
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUpRunner);
			}
			else if (_param.attackPosition == Obtero.Const.AttackGamePosition.Batter && _param.isAttack)
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUpBatter);
			}
			else
			{
				_param.player.Play(PlayerAvatarAnimation.AnimationName.SkillUp);
			}

			// One frame always passes before polling, so each skill costs at least one frame even
			// if Play completes at once.
			yield return 0;

			while (isPlaying)
			{
				yield return 0;
			}
		}

		// After the last name there is a 0.2s pause, and then a 0.3s hide starts. The callback
		// fires right after Hide is called, without waiting for the hide to finish.
		yield return new WaitForSeconds(0.2f);
		_useSkillName.Hide(null, 0.3f);

		if (callback != null)
		{
			callback();
		}
	}
}
