/*
 * Plays the skill removal effect over a skill panel. The panel shrinks away, particles and a blank
 * note appear, the note flies to the panel's position, and the removed skill book icon grows there
 * with the league sprite for bookData.removedLeagueId. A clear shield from ShieldManager is shown
 * for the whole sequence and hidden before onComplete runs. PlayAnimation remembers the panel so
 * Reset can restore it afterwards.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Obtero.Models.Data;

public class TrainingSkillRemoveAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    ItemIcon _skillBookIcon;

    [SerializeField]
    UISprite _skillLeagueIcon;

    [SerializeField]
    GameObject _particleSoul;

    [SerializeField]
    GameObject _paricleShine;

    [SerializeField]
    Transform _blankNoteThumb;

    [SerializeField]
    Transform _blankNoteOrigin;

    Transform _skillPanel;

    /// <summary>
    /// Reset runs here so every effect object starts hidden.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Reset();
    }

    /// <summary>
    /// With a null panel nothing starts and onComplete is never called.
    /// </summary>
    public void PlayAnimation(Transform skillPanel, UserSkillBookData bookData, System.Action onComplete = null)
    {
        if (skillPanel != null)
        {
            _skillPanel = skillPanel;
            StartCoroutine(CoPlayAnimation(skillPanel, bookData, onComplete));
        }
    }

    IEnumerator CoPlayAnimation(Transform skillPanel, UserSkillBookData bookData, System.Action onComplete)
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        HOTween.To(skillPanel, 0.5f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.EaseInBack).OnComplete(
            new TweenDelegate.TweenCallback(() =>
            {
                skillPanel.gameObject.SetActive(false);
            }
        )));

        // Waits 0.4 s, so the particles start just before the 0.5 s shrink ends.
        yield return new WaitForSeconds(0.4f);

        _particleSoul.transform.position = skillPanel.position;
        _paricleShine.transform.position = skillPanel.position;
        _particleSoul.SetActive(true);

        _blankNoteThumb.position = _blankNoteOrigin.position;
        _blankNoteThumb.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        _blankNoteThumb.gameObject.SetActive(true);

        HOTween.To(_blankNoteThumb, 0.5f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBack).OnComplete(
        new TweenDelegate.TweenCallback(() =>
        {
            skillPanel.gameObject.SetActive(false);  
        }
        )));

        yield return new WaitForSeconds(1.0f);

        // The note returns from its origin to the panel's position and hides when it arrives, 0.5
        // s before the book icon appears there.
        HOTween.To(_blankNoteThumb, 0.5f, new TweenParms().Prop("position", skillPanel.position).Ease(EaseType.EaseInBack).OnComplete(
        new TweenDelegate.TweenCallback(() =>
        {
            _blankNoteThumb.gameObject.SetActive(false);
        }
        )));

        yield return new WaitForSeconds(0.5f);

        _paricleShine.SetActive(true);

        _skillBookIcon.transform.position = skillPanel.position;
        _skillBookIcon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        _skillBookIcon.SetSkillBookData(bookData, 1);
        // The league sprite name follows the pattern ico_league_N, e.g. league 3 gives
        // ico_league_3.
        _skillLeagueIcon.spriteName = string.Format("ico_league_{0}", bookData.removedLeagueId);
        _skillBookIcon.gameObject.SetActive(true);

        HOTween.To(_skillBookIcon.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 0.8f)).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.2f);

        _particleSoul.SetActive(false);
        _paricleShine.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Hides every effect object and, if a panel was animated, shows it again at unit scale.
    /// </summary>
    public void Reset()
    {

        _skillBookIcon.gameObject.SetActive(false);

        _particleSoul.SetActive(false);
        _paricleShine.SetActive(false);
        _blankNoteThumb.gameObject.SetActive(false);

        if (_skillPanel != null)
        {
            _skillPanel.transform.localScale = Vector3.one;
            _skillPanel.gameObject.SetActive(true);
        }
    }
}
