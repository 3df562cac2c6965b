/*
 * Shows activated skill names in groups of three using three name labels. Each name is accompanied
 * by a shared level-driven effect, the player's skill animation and an optional wipe animation
 * taken from the Param. InitWithParam positions every label the same way through SetupSkillName
 * and then starts CoPlayNames, unless the direct type is MultiMinus. The coroutine puts skill i in
 * label i % 3 and clears all labels, plus the wipe's name, before each new group. It can pad the
 * last group with empty slots up to a requested count. It then waits for the wipe to stop and for
 * every label to finish hiding before invoking the callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// 使用スキル効果(トリプル版)
/// </summary>
public class UseSkillTripleSkillEffect : UseSkillAvatarEffect
{
	/// <summary>
	/// 使用するスキル名
	/// </summary>
	[SerializeField]
	private UseSkillName[] _useSkillNames;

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
		base.InitWithParam(param);
		// A non-Param argument leaves _param null, and nothing else runs.
		_param = param as Param;

		if (_param != null)
		{
			// All three labels get the same depth, facing and offset, because each is computed
			// from the shared _param.
			foreach (var useSkillName in _useSkillNames)
			{
				SetupSkillName(useSkillName);
			}

			// MultiMinus shows no names and invokes the callback immediately.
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
	/// This applies depth and position-based placement to one label, using the same branches as the
	/// single-label effect. With z = -90 the depth is 3. When both positions are None, the label
	/// keeps its existing direction and position.
	/// </summary>
	void SetupSkillName(UseSkillName useSkillName)
	{
		useSkillName.Setup();
		useSkillName.depth = (int)(-_param.player.transform.localPosition.z / 30f);
		if (_param.isAttack && _param.attackPosition != Obtero.Const.AttackGamePosition.None)
		{
			switch (_param.attackPosition)
			{
				case Obtero.Const.AttackGamePosition.Batter:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
					break;
				case Obtero.Const.AttackGamePosition.FirstBase:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -40f, 0f);
					break;
				case Obtero.Const.AttackGamePosition.SecondBase:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -50f, 0f);
					break;
				case Obtero.Const.AttackGamePosition.ThirdBase:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -80f, 0f);
					break;
				default:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, 0f, 0f);
					break;
			}
		}
		else if (_param.defencePosition != Obtero.Const.DefencePosition.None)
		{
			switch (_param.defencePosition)
			{
				case Obtero.Const.DefencePosition.Pitcher:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
					break;
				case Obtero.Const.DefencePosition.Catcher:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
					break;
				case Obtero.Const.DefencePosition.First:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -30f, 0f);
					break;
				case Obtero.Const.DefencePosition.Second:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -60f, 0f);
					break;
				case Obtero.Const.DefencePosition.Third:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -30f, 0f);
					break;
				case Obtero.Const.DefencePosition.Short:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -25f, 0f);
					break;
				case Obtero.Const.DefencePosition.Right:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -43f, 0f);
					break;
				case Obtero.Const.DefencePosition.Center:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -53f, 0f);
					break;
				case Obtero.Const.DefencePosition.Left:
					useSkillName.directioin = UseSkillName.Direction.Right;
					useSkillName.transform.localPosition = new Vector3(0f, -63f, 0f);
					break;
				default:
					useSkillName.directioin = UseSkillName.Direction.Left;
					useSkillName.transform.localPosition = new Vector3(0f, -20f, 0f);
					break;
			}
		}
	}

	private IEnumerator CoPlayNames(List<UseSkillData> datas, OnCompleteDelegate callback)
	{
		// Defers the display by one frame after InitWithParam.
		yield return null;

		if (datas.Count > 0)
		{
			_useEffect.gameObject.SetActive(true);
		}
		else
		{
			_useEffect.gameObject.SetActive(false);
		}

		// The effect is scaled to three times the player's scale.
		_useEffect.transform.localScale = _param.player.transform.localScale * 3f;

		var maxPlayCount = datas.Count;

		// Padding applies only when a non-negative requested count exceeds the number of skills.
		// In that case the count is rounded up to a multiple of three and capped at the request.
		// For example, 4 skills with a request of 9 give 6 slots, and 4 skills with a request of 5
		// give 6 capped to 5. With 3 skills the count stays 3 for any request. In every other
		// case, exactly datas.Count slots run.
		if (_param.maxPlayCount >= 0 && _param.maxPlayCount > datas.Count)
		{
			if (maxPlayCount % 3 != 0)
			{
				maxPlayCount += (3 - (maxPlayCount % 3));
			}

			if (_param.maxPlayCount < maxPlayCount)
			{
				maxPlayCount = _param.maxPlayCount;
			}
		}

		// This counter is shared by the Hide callbacks and is reset before each wave of hides.
		int hideCount = 0;

		var wipe = _param.wipeAnimation;
		if (wipe != null)
		{
			// The wipe is started once, before any group is shown.
			wipe.Play(true);
		}

		for (int i = 0; i < maxPlayCount; i++)
		{
			UseSkillName useSkillName = null;
			// The slot is chosen by i % 3; for example, i = 4 uses label 1.
			var index = i % 3;
			if (index == 0)
			{
				// The first group starts on fresh labels. Each later group first waits 0.1s and
				// then hides all three labels.
				if (i > 0)
				{
					yield return new WaitForSeconds(0.1f);

					hideCount = 0;

					foreach (var useSkill in _useSkillNames)
					{
						useSkill.Hide(() =>
						{
							hideCount++;
						}, 0.2f);
					}

					if (wipe != null)
					{
						wipe.SkillNameHide(null, 0.2f);
					}

					// The loop continues only after every label's Hide callback has run, so each
					// Hide must invoke its callback once.
					while (hideCount < _useSkillNames.Length)
					{
						yield return 0;
					}

					if (wipe != null)
					{
						// isPlayedOneItem is cleared only while the wipe is still playing and the
						// flag is set.
						if (wipe.isPlaying && wipe.isPlayedOneItem)
						{
							wipe.isPlayedOneItem = false;
						}
					}
				}
			}

			// A padding slot plays nothing on its label and only spends 0.2s plus one frame.
			if (i >= datas.Count)
			{
				yield return new WaitForSeconds(0.2f);
				yield return 0;
			}
			else
			{
				var data = datas[i];
				var isBoosted = data.isBoosted;
				var level = data.level.HasValue ? data.level.Value : 1;
				useSkillName = _useSkillNames[index];
				// Any other effect type leaves the label's directType unchanged.
				switch (data.effectType)
				{
					case Obtero.Const.SkillEffectType.Plus:
						useSkillName.directType = Obtero.Const.SkillDirectType.Plus;
						break;

					case Obtero.Const.SkillEffectType.Minus:
						useSkillName.directType = Obtero.Const.SkillDirectType.Minus;
						break;

					case Obtero.Const.SkillEffectType.Multi:
						useSkillName.directType = Obtero.Const.SkillDirectType.MultiPlus;
						break;
				}

				var isPlaying = true;

				useSkillName.SetShowPosition(_param.attackPosition);

				// isPlaying is captured per iteration and polled below, so the next slot waits for
				// this name's completion.
				useSkillName.Play(data.name, data.isBoosted, () =>
				{
					isPlaying = false;
				}, 0.2f);
				_useEffect.Play(level);

				// Stops the avatar, then chooses the pose by the same rules as the single-label
				// effect.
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


				// At least one frame passes per skill before polling starts.
				yield return 0;

				while (isPlaying)
				{
					yield return 0;
				}
			}

			// After the third slot of a group, the 0.3s wait happens only if another group
			// follows. Together with the 0.1s at the next group's start, the pause before the hide
			// is 0.4s.
			if ((i + 1) % 3 == 0)
			{
				if ((i + 1) < maxPlayCount)
				{
					yield return new WaitForSeconds(0.3f);
				}
			}
		}

		if (wipe != null)
		{
			// Nothing is hidden until the wipe has stopped playing.
			while (wipe.isPlaying)
			{
				yield return 0;
			}
		}

		yield return new WaitForSeconds(0.3f);

		hideCount = 0;

		// The final hide is awaited on every label, so the callback fires only after all labels
		// report hidden.
		foreach (var useSkillName in _useSkillNames)
		{
			useSkillName.Hide(() =>
			{
				hideCount++;
			}, 0.3f);
		}

		if (wipe != null)
		{
			wipe.SkillNameHide(null, 0.3f);
		}

		while (hideCount < _useSkillNames.Length)
		{
			yield return 0;
		}

		if (callback != null)
		{
			callback();
		}
	}
}
