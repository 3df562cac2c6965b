/*
 * Shows the cumulative login bonus. InitWithParam must run first to store the MyPageResponse, and
 * InitAsync finishes only after the animation setup and a BGM crossfade. The next button reaches
 * OpenNextBonusWindow, which shows the bonus notice, then adds the login bonus scene and removes
 * this one.
 */
using UnityEngine;
using Obtero.Models.Data.Response;

public class CumulativeLoginBonusScene : SceneRoot
{
  [SerializeField]
  private CumulativeLoginBonusAnimation _animation;
  private MyPageResponse _myPageResponseData;

  public override void InitWithParam(object sceneParam)
  {
    base.InitWithParam(sceneParam);

    _myPageResponseData = (MyPageResponse)sceneParam;
  }

  public override void InitAsync(System.Action onComplte)
  {
    _animation.Setup(_myPageResponseData.cumulativeLoginBonus, () =>
    {
      ChangeBgm(() =>
      {
        base.InitAsync(onComplte);
      });
    });
  }

  public override void StartScene()
  {
    base.StartScene();

    _animation.Play();
  }

  private void ChangeBgm(System.Action onComplete)
  {
    Beltelio.Singleton<SoundManager>.Instance.Crossfade(BgmId.Common, CumulativeLoginBonusAnimation.DURATION_TIME_ANIMATION, () =>
    {
      onComplete();
    });
  }

  private void OpenNextBonusWindow()
  {
    // Hiding the button first keeps a second tap from opening another notice.
    _animation.SetActiveNextButton(false);

    BonusNotifyWindow.Open(_myPageResponseData.cumulativeLoginBonus, () =>
    {
      Beltelio.Singleton<SceneManager>.Instance.AddScene<LoginBonusScene>(() =>
      {
        this.Remove(false);
      }, _myPageResponseData, false);
    });
  }
}
