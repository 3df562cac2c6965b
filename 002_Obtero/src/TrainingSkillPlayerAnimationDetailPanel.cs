/*
 * Plays the slot animation after a skill book is used on a player, on top of the skill panels that
 * the base panel builds. Play picks a coroutine by use status: New targets the first empty slot,
 * Override targets a 1-based slot index, and Update targets the slot already holding the book's
 * series. New and Override share one animation: a copy of the slot showing the book grows in,
 * holds, then shrinks and moves onto the target slot. Update enlarges a copy of the target slot at
 * the centre of the animation panel and waits for its exp animation before sending it back. Each
 * coroutine does nothing when no target slot is found.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Util;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class TrainingSkillPlayerAnimationDetailPanel : TrainingSkillPlayerDetailPanel
{
	[SerializeField]
	protected UIPanel _backgroundUIPanel;

	[SerializeField]
	protected UIPanel _animationUIPanel;

	/// <summary>
	/// Returns the running coroutine so a caller can yield on it until the animation ends. Any
	/// other status returns null, and a coroutine that yields null waits only one frame.
	/// </summary>
	public Coroutine Play(PlayerSkillState.SkillNoteUseStatus status, UserSkillBookData useSkillBookData, PlayerSkillData afterSkillData, int overrideIndex)
	{
		switch (status)
		{
		case PlayerSkillState.SkillNoteUseStatus.New:
			return StartCoroutine(CoPlayNew(useSkillBookData));
		case PlayerSkillState.SkillNoteUseStatus.Override:
			return StartCoroutine(CoPlayOverride(useSkillBookData, overrideIndex));
		case PlayerSkillState.SkillNoteUseStatus.Update:
			return StartCoroutine(CoPlayUpdate(useSkillBookData, afterSkillData));
		default:
			return null;
		}
	}

	private IEnumerator CoPlayNew(UserSkillBookData useSkillBookData)
	{
		PlayerSkillPanel targetPanel = null;
		// The first slot with no skill is taken. When every slot is filled, targetPanel stays null
		// and nothing plays.
		foreach (PlayerSkillPanel skillPanel in _skillPanels)
		{
			if (skillPanel.playerSkillData == null)
			{
				targetPanel = skillPanel;
				break;
			}
		}
		yield return StartCoroutine(CoPlayHitNewSkillTarget(targetPanel, useSkillBookData));
	}

	private IEnumerator CoPlayOverride(UserSkillBookData useSkillBookData, int overrideIndex)
	{
		// overrideIndex is 1-based, as the slots' SetIndex values are. For example, 2 selects
		// _skillPanels[1]. Zero, negative numbers and numbers past the slot count play nothing.
		if (overrideIndex > 0 && overrideIndex <= _skillPanels.Count)
		{
			PlayerSkillPanel targetPanel = _skillPanels[overrideIndex - 1];
			yield return StartCoroutine(CoPlayHitNewSkillTarget(targetPanel, useSkillBookData));
		}
	}

	private IEnumerator CoPlayHitNewSkillTarget(PlayerSkillPanel targetPanel, UserSkillBookData useSkillBookData)
	{
		if (!(targetPanel == null))
		{
			// The copy lives under _animationUIPanel, so it animates apart from the real slot,
			// which stays as it is. The copy's buttons and collider are turned off so it can't be
			// clicked.
			PlayerSkillPanel clone = ObjectUtil.CloneGameObject(_skillPanelPrefab, _animationUIPanel.transform);
			Vector3 originPosition = targetPanel.transform.position;
			clone.SetIndex(targetPanel.index);
			clone.SetSkillBookData(useSkillBookData, false);
			clone.button.IsEnabled = false;
			clone.boxCollider.enabled = false;
			clone.SetBackgroundFlash(true);
			// The copy stays inactive for one frame after setup and is shown only on the next
			// frame.
			clone.gameObject.SetActive(false);
			yield return 0;
			clone.gameObject.SetActive(true);
			clone.transform.localScale = new Vector3(3f, 3f, 1f);
			// Starts at scale 3 and settles to 2.4 over 0.4 seconds. EaseOutBack overshoots
			// slightly before it settles.
			Tweener tweener = HOTween.To(clone.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(2.4f, 2.4f, 1f)).Ease(EaseType.EaseOutBack));
			while (!tweener.isComplete)
			{
				yield return 0;
			}
			yield return new WaitForSeconds(0.5f);
			HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
			// The scale and move tweens both last 0.3 seconds, so polling only the move tween
			// covers both.
			tweener = HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("position", originPosition).Ease(EaseType.EaseInCubic));
			while (!tweener.isComplete)
			{
				yield return 0;
			}
		}
	}

	private IEnumerator CoPlayUpdate(UserSkillBookData useSkillBookData, PlayerSkillData afterSkillData)
	{
		PlayerSkillPanel targetPanel = null;
		foreach (PlayerSkillPanel skillPanel in _skillPanels)
		{
			// A slot matches when it already has a skill of the same book series as the one used.
			if (skillPanel.playerSkillData != null && skillPanel.playerSkillData.skillBookSeriesId == useSkillBookData.master.skillBookSeriesId)
			{
				targetPanel = skillPanel;
				break;
			}
		}
		if (!(targetPanel == null))
		{
			PlayerSkillPanel clone = ObjectUtil.CloneGameObject(_skillPanelPrefab, _animationUIPanel.transform);
			Vector3 originPosition = targetPanel.transform.position;
			// The copy starts exactly over the real slot, whose world position is saved so the
			// copy can return there.
			clone.transform.position = originPosition;
			clone.SetIndex(targetPanel.index);
			clone.Setup(targetPanel.playerSkillData);
			clone.button.IsEnabled = false;
			clone.boxCollider.enabled = false;
			clone.SetBackgroundFlash(true);
			clone.gameObject.SetActive(false);
			yield return 0;
			clone.gameObject.SetActive(true);
			// The real slot is hidden while its copy is away, so the slot does not appear twice.
			targetPanel.gameObject.SetActive(false);
			// A localPosition of zero moves the copy to the origin of the animation panel while it
			// grows to 2.4 over the same 0.3 seconds.
			Tweener tweener = HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
			HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(2.4f, 2.4f, 1f)).Ease(EaseType.EaseOutBack));
			while (!tweener.isComplete)
			{
				yield return 0;
			}
			yield return new WaitForSeconds(0.2f);
			// Waits on whatever UpdateExp returns, so the exp change finishes before the copy
			// flies back.
			yield return clone.UpdateExp(useSkillBookData, afterSkillData);
			yield return new WaitForSeconds(0.2f);
			tweener = HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("position", originPosition).Ease(EaseType.EaseInBack));
			HOTween.To(clone.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInBack));
			while (!tweener.isComplete)
			{
				yield return 0;
			}
		}
	}
}
