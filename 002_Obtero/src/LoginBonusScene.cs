/*
 * Drives the login-reward screen. InitWithParam takes a MyPageResponse, keeps its first bonus and
 * sets up the cumulative-bonus notice. StartScene then runs Play only if that response was
 * present. Play starts the character animation, whose completion calls the detail's PlayBonusGet,
 * and prepares the detail without a next-reward preview. When the detail reports the reward shown,
 * the trailer slides in with the next reward, and its start tap opens MyPageMainScene and removes
 * this scene.
 */
using UnityEngine;
using Beltelio;

using Obtero;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;


public class LoginBonusScene : SceneRoot
{
    [SerializeField]
    LoginBonusDetail _detail;

    [SerializeField]
    LoginBonusTrailer _trailer;

    [SerializeField]
    LoginBonusAnimation _animation;

    [SerializeField]
    CumulativeLoginBonusNotice _notice;


    MyPageResponse _myPageResponseData;
    BonusData _bonusData;
    bool _isInit;

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.Empty;
    }

    public override void InitWithParam(object sceneParam)
    {
        // Reset on every init so a scene reused without a valid response does not replay stale
        // data.
        _isInit = false;
        _myPageResponseData = null;

        if (sceneParam is MyPageResponse)
            _myPageResponseData = (MyPageResponse)sceneParam;

        if (_myPageResponseData != null)
        {
            _isInit = true;
            // Assumes the response holds at least one bonus; only the first one is shown.
            _bonusData = _myPageResponseData.bonuses[0];
        }

        _detail.gameObject.SetActive(false);
        _trailer.gameObject.SetActive(false);

        // The notice is shown only when the whole chain down to nextCumulativeLoginBonus is
        // non-null.
        if (_myPageResponseData != null && _myPageResponseData.cumulativeLoginBonus != null && _myPageResponseData.cumulativeLoginBonus.nextCumulativeLoginBonus != null)
        {
            _notice.gameObject.SetActive(true);
            _notice.Setup(_myPageResponseData.cumulativeLoginBonus);
        }
        else
        {
            _notice.gameObject.SetActive(false);
        }

        base.InitWithParam(sceneParam);
    }

    public override void StartScene()
    {
        _detail.gameObject.SetActive(true);
        _animation.gameObject.SetActive(false);
        _trailer.gameObject.SetActive(false);

        base.StartScene();

        if(_isInit)
            Play();
    }

    public void Play()
    {
        CutieData cutieData = MyUserData.Instance.GetCurrentCutieData();

        _animation.SetupWithoutImpact(
            cutieData,
            () => {
                // The detail's reveal is triggered by the animation finishing rather than by
                // sliding the detail in.
                _detail.PlayBonusGet();
            }
        );

        // Always uses the no-next path, so the detail ends with the skippable wait and hands over
        // to the trailer through OnShowBonus.
        _detail.SetupWithoutNext(_bonusData, OnShowBonus);

        _animation.gameObject.SetActive(true);

        _animation.Play();
    }

    void OnTapStart()
    {
        SceneManager.Instance.AddScene<MyPageMainScene>(
            () => { Remove(false); },
            _myPageResponseData,
            false
        );
    }

    void OnShowBonus()
    {
        _trailer.Setup(_bonusData, OnTapStart);
        _trailer.gameObject.SetActive(true);

        // Prepares slide direction before both slides below, so the detail leaves and the trailer
        // enters moving left together.
        SlideObject.Ready(SlideObject.SlideDirection.Left);

        _detail.SlideOut();
        _trailer.SlideIn();
    }

}
