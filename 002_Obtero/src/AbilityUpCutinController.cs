/*
 * A cut-in that shows the practice controller's shield when it opens and hides it after the base
 * close wait finishes. Without Setup, it behaves like the base cut-in.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class AbilityUpCutinController : CutinController
{
  private PracticeController _practiceController; // 練習場のコントローラー

  public void Setup(PracticeController practiceController)
  {
    _practiceController = practiceController;
  }

  // カットイン開始
  public override void Open(OnCompleteDelegate onComplete = null)
  {
    // The caller's onComplete is passed on to the base.
    base.Open(onComplete);
    if(_practiceController != null)
    {
      _practiceController.ShowShield(0);
    }
  }

  // 完了後にシールドを隠す
  protected override IEnumerator CoWaitClose()
  {
    // The shield stays up until the base close wait has fully ended.
    yield return StartCoroutine(base.CoWaitClose());
    if(_practiceController != null)
    {
      _practiceController.HideShield();
    }
  }
}
