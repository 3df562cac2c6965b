/*
 * Shows the practice success animation and, once it has expanded, finishes the practice and opens
 * the result scene. Init goes on to the base after the atlas loads, or after a failed load is
 * reported. When the expand ends, the caller's callback runs and the practice scene is removed.
 * Then either the tutorial checkpoint or the server Complete call leads to ShowResult.
 */
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;

public class PracticeSuccessScene : PracticeSuccessSceneBase {
    #region ISceneContract

    public override void InitAsync(Action onComplete) {
        // まず先にアトラスだけ読み込む
        LoadAssetBundleAtlas(success => {
            if (success) {
                base.InitAsync(onComplete);
            } else {
                // アトラスが読み込めなかった場合はエラー
                // サーバーから送られた metadata が優先的に表示されてしまうため、
                // 便宜的にここで HandleError を行う
                SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
        }, null);
    }
    #endregion

    #region Static methods

    /// <summary>
    /// Typed entry points to the base helpers. Expand works only after Play has added the scene.
    /// </summary>
    public static void Play(OnComplete onShowComplete = null) {
        PracticeSuccessSceneBase.Play<PracticeSuccessScene>(onShowComplete);
    }

    public static void Expand(OnComplete onExpandComplete = null) {
        PracticeSuccessSceneBase.Expand<PracticeSuccessScene>(onExpandComplete);
    }
    #endregion

    protected override void OnExpandComplete() {
        base.OnExpandComplete();
        if (onExpandComplete != null) {
            onExpandComplete();
            onExpandComplete = null;
        }
        // With no current practice, nothing happens after the callback.
        var practiceState = PracticeServiceGenerated.New().GetState();
        if (practiceState.practice == null) {
            return;
        }
        // PracticeSceneを削除して新しく作り直す
        SceneManager.Instance.RemoveScene<PracticeScene>(false);

        if (MyUserData.Instance.IsInFirstTutorial()) {
            var tutService = TutorialServiceGenerated.New();
            // In the tutorial, the state records that the practice is complete and how much
            // fielding gauge was gained before the result is shown.
            tutService.PassCheckPoint(TutorialService.CheckPoint.PracticeComplete, () => {
                var firstTutorialState = tutService.GetFirstTutorialState();
                var afterFieldingGauge = practiceState.GetIncreasedAbilityGauge(Const.AbilityType.Fielding);

                firstTutorialState.isPracticeComplete = true;
                firstTutorialState.receivedFieldingGauge = afterFieldingGauge;

                ShowResult();
            }, SystemMessageManager.Instance.HandleError);
        } else {
            PracticeServiceGenerated.New().Complete(ShowResult, SystemMessageManager.Instance.HandleError);
        }
    }

    private void ShowResult() {
        if (MyUserData.Instance.IsInFirstTutorial()) {
            var practiceState = PracticeServiceGenerated.New().GetState();
            var beforeFieldingGauge = practiceState.GetInitialAbilityGauge(Const.AbilityType.Fielding);
            var afterFieldingGauge = practiceState.GetIncreasedAbilityGauge(Const.AbilityType.Fielding);

            var firstTutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
            // Worked example: a starting gauge of 30, a gain of 80 and a max scale of 100 give the
            // after-player a fielding gauge of 10.
            firstTutorialState.afterPlayer.fieldingGauge = beforeFieldingGauge + afterFieldingGauge - practiceState.player.fieldingGaugeMaxScale; // マスでゲージを使用した場合は、ゲージ量を考慮しなければならない

            MyUserData.Instance.UpdatePlayer(firstTutorialState.afterPlayer);
        }
        SceneManager.Instance.AddScene<PracticeResultScene>(null, null, true);
    }
}
