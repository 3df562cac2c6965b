/*
 * Animates a neighbor's dependability rank gauge from a before snapshot to an after snapshot of
 * the mission. Setup draws the before state on either the single or the bulk layout; ShowProgress
 * then tweens the gauge. The single path fills rank by rank by calling ShowProgressInternal again,
 * while the bulk path fills once up to the after rank's threshold and then hands over to
 * ShowProgressInternal for the remaining points. A level-up animation plays when the rank rose,
 * and _onComplete runs when the sequence ends. SkipAnimation completes the current tween and sets
 * _isSkipState, which later steps read.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class NeighborLevel : BaseScript
{
    [SerializeField]
    private GameObject _bulk;
    [SerializeField]
    private MissionNpcFaceIcon _faceIcon;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private NumberImage _number;
    [SerializeField]
    private UISlider _gauge;
    [SerializeField]
    private GameObject _maxLevel;
    [SerializeField]
    private GameObject _noBulk;
    [SerializeField]
    private NumberImage _beforeNumberForBulk;
    [SerializeField]
    private NumberImage _afterNumberForBulk;
    [SerializeField]
    private UISlider _gaugeForBulk;
    [SerializeField]
    private GameObject _maxLevelForBulk;

    private MissionInfoData _beforeData;
    private MissionInfoData _afterData;
    private OnCompleteShowProgress _onComplete;
    private Tweener _tweener;
    /// <summary>
    /// Stays false until the first tween starts, so SkipAnimation does nothing before ShowProgress.
    /// </summary>
    private bool _isEnableSkip;
    /// <summary>
    /// Set by SkipAnimation; gauge steps then wait a short time, and CoPlayLevelUp jumps its clip
    /// to the end and clears the flag.
    /// </summary>
    private bool _isSkipState;
    private bool _isBulk;
    /// <summary>
    /// Gauge units per second: a full fill of 1.0 takes 1/1.2, about 0.83 s.
    /// </summary>
    readonly float GaugeParSecond = 1.2f;
    readonly float WaitDurationOnGaugeUp = 0.15f;
    /// <summary>
    /// LevelUp tints a rank number that has risen; NormalNum is the starting tint.
    /// </summary>
    readonly Color LevelUp = new Color(1f, 0.25f, 0.1f);
    readonly Color NormalNum = new Color(0.267f, 0f, 0f);

    public delegate void OnCompleteGaugeUp();
    public delegate void OnCompleteShowProgress();

    public void Setup(MissionInfoData before, MissionInfoData after, MissionNpcFaceIcon.FaceIconCreationCompleted onComplete, bool isBulk)
    {
        _beforeData = before;
        _afterData = after;
        _isBulk = isBulk;

        _name.text = string.Format(Localization.instance.Get("mission_neighbor_dependabillity"), before.userNeighbor.neighbor.name);
        _bulk.SetActive(_isBulk);
        _noBulk.SetActive(!_isBulk);
        _number.SetNumber(before.userNeighbor.rank);
        _number.color = NormalNum;
        _beforeNumberForBulk.SetNumber(before.userNeighbor.rank);
        _beforeNumberForBulk.color = NormalNum;
        _afterNumberForBulk.gameObject.SetActive(false);

        int growthType = before.userNeighbor.neighbor.growthType;
        // Below max rank both gauges show experience over the next rank's border; e.g. 30 points
        // toward a border of 120 gives 0.25.
        if (before.userNeighbor.rank < MasterDataManager.GetNeighborMaxRank(growthType))
        {
            int border = MasterDataManager.GetNeighborRankBoarder(before.userNeighbor.rank+1, growthType);
            _gauge.value = (float)before.userNeighbor.experiencePoint / (float)border;
            _maxLevel.SetActive(false);
            _gauge.foregroundWidget.color = Color.white;
            _gauge.backgroundWidget.color = Color.white;
            _gaugeForBulk.value = (float)before.userNeighbor.experiencePoint / (float)border;
            _maxLevelForBulk.SetActive(false);
            _gaugeForBulk.foregroundWidget.color = Color.white;
            _gaugeForBulk.backgroundWidget.color = Color.white;
        }
        else
        {
            // SetMaxLevel greys only the gauge of the layout chosen by _isBulk.
            SetMaxLevel();
        }
        _faceIcon.Setup(before.userNeighbor.neighbor.npcId, BaseAvatarAnimation.Face.Smiley, onComplete);
        // The skip flags are reset so a reused instance starts without skip.
        _isEnableSkip = false;
        _isSkipState = false;
    }

    public void ShowProgress(OnCompleteShowProgress onComplete = null)
    {
        _onComplete = onComplete;
        // Both paths start from the before rank and points, and growthType chooses the rank table.
        if (_isBulk) {
            ShowBulkProgressInternal(_beforeData.userNeighbor.rank, _beforeData.userNeighbor.experiencePoint, _beforeData.userNeighbor.neighbor.growthType);
        } else {
            ShowProgressInternal(_beforeData.userNeighbor.rank, _beforeData.userNeighbor.experiencePoint, _beforeData.userNeighbor.neighbor.growthType);
        }
    }

    /// <summary>
    /// Fills the single gauge from currentPoint; each time it reaches 1 it calls itself with rank+1
    /// and 0 points, until the after rank is reached or the max rank stops it.
    /// </summary>
    private void ShowProgressInternal(int currentRank, int currentPoint, int growthType)
    {
        if (currentRank < MasterDataManager.GetNeighborMaxRank(growthType))
        {
            int border = MasterDataManager.GetNeighborRankBoarder(currentRank+1, growthType);
            SoundManager.Instance.PlayLoopSE(SeId.GaugeUp);
            // At the after rank the gauge fills only to the after experience; e.g. from 40 to 100
            // with a border of 200 it tweens to 0.5 over (60/200)/1.2 = 0.25 s.
            if (currentRank >= _afterData.userNeighbor.rank)
            {
                //まわりくどいが、フォーマットで出したかったので以下この算出法に
                int diff = _afterData.userNeighbor.experiencePoint - currentPoint;
                float diffTime = (float)diff/ (float)border;
                float toValue =(float) _afterData.userNeighbor.experiencePoint / (float)border;
                _tweener = HOTween.To(_isBulk ? _gaugeForBulk : _gauge, diffTime / GaugeParSecond, new TweenParms().Prop("value", toValue)
                        //ゲージ移動完了
                        .OnComplete(delegate ()
                        {
							SoundManager.Instance.StopLoopSE();
                            // Whether to play the level-up depends on the two snapshots, not on
                            // currentRank.
                            if (_beforeData.userNeighbor.rank < _afterData.userNeighbor.rank)
                            {
                                StartCoroutine(CoPlayLevelUp());
                            }
                            else if (_onComplete != null)
                            {
                                _onComplete();
                            }
                        }));
                _isEnableSkip = true;
            }
            else
            {
                //前回からの差分時間はしてきぬ
                float diffTime =(float)(border - currentPoint) / (float)border;

                _tweener = HOTween.To(_gauge, diffTime / GaugeParSecond, new TweenParms().Prop("value", 1f).Ease(EaseType.Linear)
                        //ゲージ移動完了
                        .OnComplete(delegate()
                        {
                            SoundManager.Instance.PlaySE(SeId.GaugeUp, 2); 
                            // The pause is 0.15 s while skipping and none otherwise.
                            float waitDuration = _isSkipState ? WaitDurationOnGaugeUp : 0f;
                            StartCoroutine(CoWait(waitDuration, delegate()
                            {
                                //早回し中なら少し待つ
                                _number.color = LevelUp;
                                _number.SetNumber(currentRank + 1);
                                // The gauge empties and the next rank starts from 0 points.
                                _gauge.value = 0;
                                ShowProgressInternal(currentRank + 1, 0, growthType);
                            }));
                        }));
                _isEnableSkip = true;
            }
        }
        else
        {
            // At max rank the gauge is greyed and the level-up celebrated only if the rank rose;
            // StopLoopSE ends the loop sound started by the previous rank's call.
            if (_beforeData.userNeighbor.rank < _afterData.userNeighbor.rank)
            {
				SoundManager.Instance.StopLoopSE();
                SetMaxLevel();
                StartCoroutine(CoPlayLevelUp());
            }
            else if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }

    /// <summary>
    /// Fills the bulk gauge in one tween from currentPoint to the after rank's border, shows the
    /// after rank number, then goes on in ShowProgressInternal from the after rank at 0 points.
    /// </summary>
    private void ShowBulkProgressInternal(int currentRank, int currentPoint, int growthType)
    {
        if (currentRank < _afterData.userNeighbor.rank)
        {
            SoundManager.Instance.PlayLoopSE(SeId.GaugeUp);

            // The border here is the one for the after rank itself; e.g. 30 of 120 points leaves
            // (120-30)/120 = 0.75, so the fill lasts 0.625 s.
            var boarder = MasterDataManager.GetNeighborRankBoarder(_afterData.userNeighbor.rank, growthType);
            //残り時間
            var diffTime = (float)(boarder - currentPoint) / (float)boarder;

            _tweener = HOTween.To(_gaugeForBulk, diffTime / GaugeParSecond, new TweenParms().Prop("value", 1f).Ease(EaseType.Linear)
                    //ゲージ移動完了
                    .OnComplete(delegate ()
                                {
                                    SoundManager.Instance.PlaySE(SeId.GaugeUp, 2);
                                    // The level-up animation and _onComplete run from the follow-up
                                    // ShowProgressInternal.
                                    float waitDuration = _isSkipState ? WaitDurationOnGaugeUp : 0f;
                                    StartCoroutine(CoWait(waitDuration, delegate ()
                                                          {
                                                              // The loop sound stops before the handover;
                                                              // ShowProgressInternal starts it again if the after
                                                              // rank is below max.
                                                              SoundManager.Instance.StopLoopSE();
                                                              _afterNumberForBulk.color = LevelUp;
                                                              _afterNumberForBulk.SetNumber(_afterData.userNeighbor.rank);
                                                              _afterNumberForBulk.gameObject.SetActive(true);
                                                              _gaugeForBulk.value = 0;
                                                              ShowProgressInternal(_afterData.userNeighbor.rank, 0, growthType);
                                                          }));
                                }));
            _isEnableSkip = true;
        }
        else
        {
            // Max rank is shown and celebrated only if the rank actually rose to the max rank.
            if (_beforeData.userNeighbor.rank < _afterData.userNeighbor.rank && _afterData.userNeighbor.rank == MasterDataManager.GetNeighborMaxRank(growthType))
            {
				SoundManager.Instance.StopLoopSE();
                SetMaxLevel();
                StartCoroutine(CoPlayLevelUp());
            }
            else if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }

    /// <summary>
    /// Fills and greys the gauge of the current layout and shows its max label.
    /// </summary>
    private void SetMaxLevel()
    {
        if (_isBulk) {
            _gaugeForBulk.value = 1f;
            _maxLevelForBulk.SetActive(true);
            _gaugeForBulk.foregroundWidget.color = Color.gray;
            _gaugeForBulk.backgroundWidget.color = Color.gray;
        } else {
            _gauge.value = 1f;
            _maxLevel.SetActive(true);
            _gauge.foregroundWidget.color = Color.gray;
            _gauge.backgroundWidget.color = Color.gray;
        }
    }

    private IEnumerator CoPlayLevelUp()
    {
        // Needs an Animation component with a ShowLevelUp clip on this object.
        Animation animation = GetComponent<Animation>();
        animation.Play("ShowLevelUp");
        while (animation.isPlaying)
        {
            // A skip jumps the clip to its end and clears the flag, so the loop ends on the next
            // frame and _onComplete runs.
            if (_isSkipState)
            {
                _isSkipState = false;
                animation["ShowLevelUp"].time = animation.GetClip("ShowLevelUp").length;
            }
            yield return null;
        }
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    public void SkipAnimation()
    {
        if (_isEnableSkip)
        {
            _isSkipState = true;
            // Jumps the running tween to its end; later steps then go on with _isSkipState set.
            if (_tweener != null && !_tweener.isComplete)
            {
                _tweener.Complete();
            }
            // Dropping the reference makes a repeated skip do nothing until the next tween assigns
            // _tweener.
            _tweener = null;
        }
    }

    private IEnumerator CoWait(float duration, OnCompleteGaugeUp onComplete)
    {
        // Even with a duration of 0, the callback runs on a later frame, not right away.
        yield return new WaitForSeconds(duration);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
