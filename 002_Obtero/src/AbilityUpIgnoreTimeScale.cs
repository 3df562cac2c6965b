/*
 * Runs a tutorial tap prompt while the game is paused. PlayIgnoreTimeScale sets Time.timeScale to
 * 0 and drives the balloon's intro clip by hand from realtimeSinceStartup, since scaled time no
 * longer moves. Once the intro reaches its length, the loop clip takes over from Update, and the
 * tutorial spotlight is shown on the hand target. After the spotlight finishes, Update raycasts
 * from the cut-in UI camera on each mouse press. Only a hit on the tap button runs the callback,
 * restores timeScale 1, hides the spotlight and plays the button's tap effect.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class AbilityUpIgnoreTimeScale : BaseScript
{
  // インスペクタ用
  [SerializeField] private Animation _tapBalloon; // 指の吹き出し用アニメーション

  // スポットライトを当てるターゲット（手）
  [SerializeField] private Transform _spotLightTarget;

  // UI用Camera
  [SerializeField] private Camera _cutinUiCamera;

  // タップボタン
  [SerializeField] private AbilityUpButton _tapButton;

  // 次のアニメーションに移るまでの時間
  private float _tapBalloonTime;

  // アニメーションを再生し始めた時間
  private float _tapBalloonStartTime;

  // マウスに反応するかどうか
  private bool _isTapActive;

  // Time.Scalaが止まったかどうか
  private bool _isIgnoreTimeScale;

  // ループアニメーションがかかったかどうか
  private bool _isBalloonLoop;

  // マウスのクリックが反応しているかどうか
  private static bool _onMouseDown;

  // 完了時のディレゲート
  private OnCompleteDelegate _callback;

  public override void Awake()
  {
    base.Awake();

    // Taps are ignored until the spotlight completes in a later PlayIgnoreTimeScale.
    _isTapActive = false;

    _tapBalloon.gameObject.SetActive(false);
  }

  public void PlayIgnoreTimeScale(OnCompleteDelegate callback)
  {
    _callback = callback;

    // コマが静止したときにアニメションが発生するように
    Time.timeScale = 0;

    // 吹き出しのアニメーションを出現させる
    _tapBalloon.gameObject.SetActive(true);
    _tapBalloonStartTime = Time.realtimeSinceStartup;
    _tapBalloonTime = 0;
    // Both clips are rewound so a repeated prompt starts from the beginning.
    _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonAnimation"].time = 0;
    _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonLoopAnimation"].time = 0;
    _tapBalloon.Play("AbilityUpTutorialBalloonAnimation");


    _isIgnoreTimeScale = true;
    _isBalloonLoop = false;
    _isTapActive = false;

    StartCoroutine(CoPlayIgnoreTimeScale());
  }

  public void StopIgnoreTimeScale()
  {
    _tapBalloon.gameObject.SetActive(false);
    Time.timeScale = 1;
    _isTapActive = false;
    _isIgnoreTimeScale = false;
  }

  private IEnumerator CoPlayIgnoreTimeScale()
  {

    bool isBalloonReady = false;
    bool isButtonReady = false;

    while(!isBalloonReady)
    {
      // 吹き出しのアニメーション
      // 吹き出しを浮かせて手を出現させるために計測を行う
      // Time.deltaTimeを使用すると処理が進まないので、
      // realtimeSinceStartupを用いて処理を進める
      float tapLength = _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonAnimation"].length;
      // Time is measured with the real-time clock because deltaTime is zero while timeScale is 0.
      _tapBalloonTime += Time.realtimeSinceStartup - _tapBalloonStartTime;
      if(_tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonAnimation"].time < tapLength)
      {
        _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonAnimation"].time = _tapBalloonTime;
      }
      else
      {
        // The clock restarts at zero for the loop clip that Update drives.
        _tapBalloonStartTime = Time.realtimeSinceStartup;
        _tapBalloonTime = 0;
        _tapBalloon.Play("AbilityUpTutorialBalloonLoopAnimation");
        isBalloonReady = true;
        _isBalloonLoop = true;
      }
      // WaitForEndOfFrame still resumes while timeScale is 0, which keeps this loop advancing.
      yield return new WaitForEndOfFrame();
    }


    // スポットライト
    Beltelio.Singleton<TutorialManager>.Instance.spotlight.Show(_spotLightTarget, ()=> {
      isButtonReady = true;
      // Taps are accepted only from here on, after the spotlight has finished showing.
      _isTapActive = true;
    }, 0, 1.2f);


    while(!isButtonReady)
    {
      yield return new WaitForEndOfFrame();
    }
  }


  public void Update()
  {
    // ボタンを指で押さえるアニメーション
    if(_isIgnoreTimeScale && _isBalloonLoop)
    {
      // The accumulated time wraps around the loop length; for example, with a 1 s loop, 2.3 s
      // plays at 0.3 s.
      _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonLoopAnimation"].time = _tapBalloonTime % _tapBalloon.GetComponent<Animation>()["AbilityUpTutorialBalloonLoopAnimation"].length;
      _tapBalloonTime += Time.realtimeSinceStartup - _tapBalloonStartTime;
      _tapBalloonStartTime = Time.realtimeSinceStartup;
    }

    if(_isTapActive)
    {
      // The field is static, so every instance shares the last read.
      _onMouseDown = Input.GetMouseButtonDown (0);
      if(_onMouseDown)
      {
        // The collider is enabled only for this raycast and switched off again below, so it stays
        // off between checks.
        _tapButton.GetComponent<Collider>().enabled = true;
        Ray ray = _cutinUiCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit) && hit.collider != null)
        {
          if(hit.collider.gameObject == _tapButton.gameObject)
          {
            // The callback runs before timeScale is restored, so it still sees the game paused.
            _callback();
            StopIgnoreTimeScale();
            Beltelio.Singleton<TutorialManager>.Instance.spotlight.Hide(null);
            _tapButton.PlayTapEffect();
          }
        }
        _tapButton.GetComponent<Collider>().enabled = false;
      }
    }
  }

  public delegate void OnCompleteDelegate();
}
