/*
 * Drives the home run derby UI on top of the shared event UI base. Setup clones the home run
 * status once and hides the new-record effects. The score coroutine flies points to an anchor and
 * then adds them to the status with sound, spark and shake. ShowHomerunDistance plays the distance
 * combo, waits for it to finish, then shows either a normal pop or the new-record sequence before
 * calling back. Showing or hiding the play UI also resets the combo distance.
 */
using System.Collections;
using Beltelio;
using Beltelio.Util;
using UnityEngine;

public class MiniGameDerbyUIController : MiniGameEventUIControllerBase
{
    public delegate void OnShowComplete();

    [SerializeField]
    private MiniGameHomerunStatus _homerunStatusPrefab;
    [SerializeField]
    private Transform _scoreAnchor;
    [SerializeField]
    private SparkEffect _spark;
    [SerializeField]
    private MiniGameHomerunCombo _homerunCombo;
    // 自分のホームラン数を表示するAnimation
    [SerializeField]
    private Animation _homerunPopAnimation;
    [SerializeField]
    private GameObject _newRecordText;
    [SerializeField]
    private GameObject _newRecordEffect;
    [SerializeField]
    private GameObject _newRecordShine;
    [SerializeField]
    private Transform _newRecordLightRadiation;

    private MiniGameHomerunStatus _homerunStatus;

    public MiniGameHomerunStatus homerunStatus { get { return _homerunStatus; } }

    /// <summary>
    /// The status is cloned only on the first call. Unlike the corps controller, a cached clone is
    /// not repositioned on later calls.
    /// </summary>
    public override void Setup()
    {
        if (_homerunStatus == null)
        {
            _homerunStatus = _homerunStatusPrefab.CloneGameObject(this.transform);
        }

        _homerunStatus.gameObject.SetActive(false);

        _homerunStatus.Setup();

        _newRecordEffect.SetActive(false);
        _newRecordShine.SetActive(false);
    }

    /// <summary>
    /// The number flies to the score anchor over 0.3 seconds with a back ease. Only after it
    /// arrives do the sound, spark, shake and a 0.4 second add of score.getPoint run.
    /// </summary>
    public override IEnumerator CoShootScoreNumber()
    {
        yield return StartCoroutine(
            score.CoShootScoreNumber(
                _scoreAnchor.position,
                0.3f, Holoville.HOTween.EaseType.EaseInBack));

        SoundManager.Instance.PlaySE(SeId.GameAddScore);
        _spark.Play();
        homerunStatus._motion.Shake();
        _homerunStatus.Add(score.getPoint, 0.4f);
    }

    /// <summary>
    /// The distance sequence starts without waiting. The caller learns when it ends only through
    /// the optional callback.
    /// </summary>
    public void ShowHomerunDistance(float distance, bool isNewRecord, MiniGameCutin.ResultType resultType, OnShowComplete callback = null)
    {
        StartCoroutine(CoShowHomerunDistance(distance, isNewRecord, resultType, callback));
    }

    IEnumerator CoShowHomerunDistance(float distance, bool isNewRecord, MiniGameCutin.ResultType resultType, OnShowComplete callback = null)
    {
        // The combo part signals completion through its callback. The loop below polls this flag
        // once per frame and keeps waiting until that callback has fired.
        bool isComboPlaying = true;

        _homerunCombo.Play(distance, isNewRecord, resultType, () =>
        {
            if (isNewRecord)
            {
                SoundManager.Instance.PlaySE(SeId.DungeonLevelUp);
            }
            else
            {
                SoundManager.Instance.PlaySE(SeId.BlastOff);
            }

            isComboPlaying = false;
        });

        while (isComboPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // A new record waits for the whole new-record sequence, about 2.25 seconds. A normal
        // result just starts the pop animation, so the callback runs right away.
        if (isNewRecord)
        {
            yield return StartCoroutine(CoShowNewRecord());
        }
        else
        {
            _homerunPopAnimation.Play("NormalPopAnimation");
        }

        if (callback != null)
            callback();
    }

    // 新記録表示演出
    IEnumerator CoShowNewRecord()
    {
        // The light radiation grows from zero to 1.2 over 0.3 seconds. After 0.25 seconds the text
        // appears and grows from 1 to 3 in 0.2 seconds, then shrinks back to 1 in 0.1 seconds.
        _homerunPopAnimation.Play("NewRecordPopAnimation");

        _newRecordLightRadiation.localScale = Vector3.zero;
        _newRecordShine.SetActive(true);
        _newRecordEffect.SetActive(true);
        _newRecordText.SetActive(false);

        Holoville.HOTween.HOTween.To(
            _newRecordLightRadiation.transform,
            0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1.2f, 1.2f, 1.0f))
                .Ease(Holoville.HOTween.EaseType.EaseOutCubic));

        // タイミング調整
        yield return new WaitForSeconds(0.25f);

        _newRecordText.SetActive(true);

        _newRecordText.transform.localScale = new Vector3(1, 1, 1);

        Holoville.HOTween.HOTween.To(
            _newRecordText.transform,
            0.2f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(3, 3, 1))
                .Ease(Holoville.HOTween.EaseType.EaseOutCubic)
                .OnComplete(() =>
                {
                    Holoville.HOTween.HOTween.To(
                        _newRecordText.transform,
                        0.1f,
                        new Holoville.HOTween.TweenParms()
                            .Prop("localScale", new Vector3(1, 1, 1))
                            .Ease(Holoville.HOTween.EaseType.EaseOutCubic));
                }));

        yield return new WaitForSeconds(2.0f);

        // After the 2 second hold, only the effect and shine are turned off. The text object stays
        // active.
        HideNewRecord();
    }

    public void ResetDistance()
    {
        _homerunCombo.currentDistance = 0;
    }

    void HideNewRecord()
    {
        _newRecordEffect.SetActive(false);
        _newRecordShine.SetActive(false);
    }

    /// <summary>
    /// Both ShowPlayUI and HidePlayUI zero the combo distance, so each showing starts from 0.
    /// </summary>
    public override void ShowPlayUI()
    {
        _homerunStatus.Show();
        _homerunCombo.gameObject.SetActive(true);
        ResetDistance();
    }

    public override void HidePlayUI()
    {
        _homerunStatus.Hide();
        _homerunCombo.gameObject.SetActive(false);
        ResetDistance();
    }
}
