/*
 * Opens a talk scene whose talk object must be a Monologue and whose completion is always by tap.
 * Opening loads an asset bundle atlas before the shared talk initialisation. A load failure is
 * reported, but initialisation still carries on, so the scene opens either way. Once the scene has
 * started, the talk object is passed to the tutorial's layer handling when the tutorial has
 * changed layers.
 */
using System;
using Obtero.Models.Data;
using UnityEngine;

public class MonologueScene : TalkSceneBase
{
    /// <summary>
    /// Unlike TalkScene.Open, the caller can't pick the completion type here: it is fixed to Tap,
    /// and the background and companion fields keep their defaults.
    /// </summary>
    public static void Open(StoryData story, TalkBase.TalkCompleteDelegate onComplete = null,
                            TalkBase.TalkCompleteDelegate onTalkComplete = null,
                            CloseType closeType = CloseType.Auto, bool shield = false)
    {
        var sceneParam = new TalkSceneParam
        {
            story = story,
            onComplete = onComplete,
            talkCompleteType = TalkBase.CompleteType.Tap,
            onTalkComplete = onTalkComplete,
            closeType = closeType,
            shield = shield
        };

        SceneManager.Instance.AddScene<MonologueScene>(null, sceneParam);
    }

    public override void Awake()
    {
        // The scene file's talk object was a Monologue (with its balloon), not the field's bare TalkBase.
        if (!(_talk is Monologue)) { Monologue talk = Instantiate(Resources.Load<Monologue>("Monologue"), _talk.transform.parent); talk.name = _talk.name; Destroy(_talk.gameObject); _talk = talk; }
        // The swap above runs before base.Awake, so everything from here on works with the
        // Monologue.
        base.Awake();
    }

    public override void InitAsync(Action onComplete)
    {
        LoadAssetBundleAtlas(success =>
                             {
                                 if (success)
                                 {
                                     base.InitAsync(onComplete);
                                 }
                                 else
                                 {
                                     SystemMessageManager.Instance.HandleError(Metadata
                                                                                   .CreateError(ErrorData
                                                                                                    .ErrorId
                                                                                                    .ClientCantLoadAssetBundle));
                                     // Both branches continue into base.InitAsync, so onComplete
                                     // is reached whether or not the atlas loaded.
                                     base.InitAsync(onComplete);
                                 }
                             }
        );
    }

    public override void StartScene()
    {
        // The base start has already started the talk before the layer change is applied.
        base.StartScene();
        if (TutorialManager.Instance.isLayerChanged)
        {
            TutorialManager.Instance.ChangeLayer(_talk.gameObject,false);
        }
    }
}
