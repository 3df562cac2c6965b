/*
 * Shows one neighbor NPC for a mission. Setup stores the mission data and tap callback, takes an
 * avatar from the shared pool, sets the clear and occur indicator sprites from the mission
 * progress, and starts an animation at a random point. Awake adds a button message component so
 * taps call OnTap, which hides the indicators of an uncleared mission and passes the mission data
 * to the callback. Hide turns off the indicators and the object, and Release calls the avatar's
 * Release and drops the reference, so the next Setup takes another avatar from the pool.
 */
using System.Collections;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// ご近所管理クラス.
/// </summary>
public class NeighborController : MonoBehaviour
{
    /// <summary>
    /// Plain clear mark; with bulk completion enabled it shows only when cumulateStatus is 0 and
    /// status is 2.
    /// </summary>
    [SerializeField]
    private UISprite _clearIndicator;

    [SerializeField]
    private UISprite _cumulateClearIndicator;

    [SerializeField]
    private UISprite _cumulateCompleteIndicator;

    /// <summary>
    /// Mark for a mission whose progress has not been read yet.
    /// </summary>
    [SerializeField]
    private UISprite _occurIndicator;

    /// <summary>
    /// アバター プレハブ.
    /// </summary>
    [SerializeField]
    private NpcAvatarAnimation _neighborAvatarPrefab;

    /// <summary>
    /// アバターを追加するオブジェクト
    /// </summary>
    [SerializeField]
    private UIWidget _avatarAdjustTarget;

    [SerializeField]
    private int _neighborPosition;

    private int _neighborId;

    /// <summary>
    /// ミッションセットデータ.
    /// </summary>
    private MissionInfoData _missionInfoData;

    /// <summary>
    /// アバター.
    /// </summary>
    private NpcAvatarAnimation _neighborAvatar;

    /// <summary>
    /// タップ時に呼び出すコールバック.
    /// </summary>
    private OnTapNeighbor _onTapNeighbor;

    public int? neighborId
    {
        // Null when no mission data is set or the mission has no user neighbor.
        get { return _missionInfoData == null ? null : (_missionInfoData.userNeighbor != null ? (int?)_missionInfoData.userNeighbor.neighborId : null); }
    }

    public int neighborPosition
    {
        get { return _neighborPosition; }
        set { _neighborPosition = value; }
    }

    private void Awake()
    {
        // The prefab wired its tap to OnTap, as the scene file wired it.
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTap";
    }

    /// <summary>
    /// アバターをセットアップする.
    /// </summary>
    public void Setup(MissionInfoData missionInfoData, OnTapNeighbor onTapNeighbor = null)
    {
        _missionInfoData = missionInfoData;
        _onTapNeighbor = onTapNeighbor;
        gameObject.SetActive(true);
        // SetupAvatar reads _missionInfoData, so the field must be assigned before this call.
        SetupAvatar();
        if (missionInfoData.userMissionProgress.IsCleared())
        {
            // With bulk completion enabled, cumulateStatus picks the mark: 0 with status 2 shows
            // the plain clear, 1 the cumulate clear and 2 the cumulate complete; any other
            // combination shows no mark.
            if(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete))
            {
                var status = _missionInfoData.userMissionProgress.status;
                var cumulateStatus = _missionInfoData.userMissionProgress.cumulateStatus;
                _clearIndicator.gameObject.SetActive(cumulateStatus == 0 && status == 2);
                _cumulateClearIndicator.gameObject.SetActive(cumulateStatus == 1);
                _cumulateCompleteIndicator.gameObject.SetActive(cumulateStatus == 2);
            }
            else
            {
                _clearIndicator.gameObject.SetActive(true);
                _cumulateClearIndicator.gameObject.SetActive(false);
                _cumulateCompleteIndicator.gameObject.SetActive(false);
            }
            _occurIndicator.gameObject.SetActive(false);
            // Cleared missions play CafeComplete instead of a random animation from the neighbor.
            StartCoroutine(CoPlayAnimationWithRandomDelay(NpcAvatarAnimation.AnimationName.CafeComplete));
        }
        else
        {
            _clearIndicator.gameObject.SetActive(false);
            _cumulateClearIndicator.gameObject.SetActive(false);
            _cumulateCompleteIndicator.gameObject.SetActive(false);
            // The occur mark shows only while the progress is unread.
            if (missionInfoData.userMissionProgress.HasRead())
            {
                _occurIndicator.gameObject.SetActive(false);
            }
            else
            {
                _occurIndicator.gameObject.SetActive(true);
            }
            StartCoroutine(CoPlayAnimationWithRandomDelay(missionInfoData.userNeighbor.neighbor.GetAnimationAtRandom()));
        }
        // Read is called on the neighbor record, not on userMissionProgress, whose HasRead chose
        // the occur mark above.
        missionInfoData.userNeighbor.Read();
    }

    /// <summary>
    /// 全部のアバターが重なって動き出さないように、ちょっと遅延させてアニメーションデータを再生する
    /// </summary>
    private IEnumerator CoPlayAnimationWithRandomDelay(NpcAvatarAnimation.AnimationName animationName)
    {
        // Play starts at the end of the frame, and one more frame passes before GotoTime jumps to
        // a random point between 0 and 1, so neighbors set up together do not move in step.
        yield return new WaitForEndOfFrame();
        _neighborAvatar.Play(animationName);
        yield return null;
        _neighborAvatar.GotoTime(UnityEngine.Random.Range(0f, 1f));
    }

    /// <summary>
    /// アバターを設定する.d
    /// </summary>
    private void SetupAvatar()
    {
        // The prefab is registered with the pool once, by whichever controller sets up first.
        if (!PoolingManager.Instance.IsPooling<NpcAvatarAnimation>())
        {
            PoolingManager.Instance.AddPoolingObject(_neighborAvatarPrefab);
        }

        // A second Setup keeps the existing avatar, so new mission data with another NPC does not
        // rebuild its look.
        if (_neighborAvatar == null)
        {
            _neighborAvatar = PoolingManager.Instance.GetPoolingObject<NpcAvatarAnimation>();
            NpcAvatarAnimationData avatarData = new NpcAvatarAnimationData(MasterDataManager.GetNpc(_missionInfoData.userNeighbor.neighbor.npcId));
            // Parented at zero position and unit scale so it sits on this controller, with its
            // draw order tied to _avatarAdjustTarget.
            _neighborAvatar.transform.parent = transform;
            _neighborAvatar.renderQueueAdjuster.targetWidget = _avatarAdjustTarget;
            _neighborAvatar.transform.localPosition = Vector3.zero;
            _neighborAvatar.transform.localScale = Vector3.one;
            _neighborAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            _neighborAvatar.SetUp(avatarData);
        }

        Show();
    }

    /// <summary>
    /// タップされた時に呼ぶ.
    /// </summary>
    private void OnTap()
    {
        // Tapping an uncleared mission turns every indicator off; a cleared mission keeps its
        // marks.
        if (!_missionInfoData.userMissionProgress.IsCleared())
        {
            //ミッションはまだクリアしてない
            _clearIndicator.gameObject.SetActive(false);
            _cumulateClearIndicator.gameObject.SetActive(false);
            _cumulateCompleteIndicator.gameObject.SetActive(false);
            _occurIndicator.gameObject.SetActive(false);
        }

        // The callback is optional; without one, a tap only updates the indicators.
        if (_onTapNeighbor != null)
        {
            _onTapNeighbor(_missionInfoData);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Indicators go off together with the object, so Show alone brings it back without marks
        // until Setup runs again.
        _clearIndicator.gameObject.SetActive(false);
        _cumulateClearIndicator.gameObject.SetActive(false);
        _cumulateCompleteIndicator.gameObject.SetActive(false);
        _occurIndicator.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Release()
    {
        // A repeated call does nothing, because the field is nulled after the first.
        if (_neighborAvatar != null)
        {
            _neighborAvatar.Release();
            _neighborAvatar = null;
        }
    }

    /// <summary>
    /// タップ時に呼び出すディレゲート.
    /// </summary>
    public delegate void OnTapNeighbor(MissionInfoData missionInfoData);
}
