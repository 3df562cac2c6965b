/*
 * Plays a talk framed by a cut-in: the talk starts only once the cut-in has shown, and the scene
 * is removed only after the cut-in hides. Its shield is a black alpha shield, on by default, and
 * the background sprite is chosen from the parameter's Background value.
 */
using Obtero.Models.Data;
using UnityEngine;

public class TalkScene : TalkSceneBase
{
    [SerializeField]
    private CutinObject _cutin;

    [SerializeField]
    private AssetBundleSprite _background;

    /// <summary>
    /// Indexed by the Background enum's integer value, so the order here must follow the enum's
    /// declaration order.
    /// </summary>
    private readonly string[] bgSpriteNames = new string[]
    {
        "bg_ground",
        "101-BG18",
        "101-BG01_snow",
        "bg_sunset",
        "bg_dungeon"
    };

    /// <summary>
    /// The defaults differ from MonologueScene and TalkLargeScene: the shield is on, and the caller
    /// chooses the completion type, None by default.
    /// </summary>
    public static void Open(StoryData story, TalkBase.TalkCompleteDelegate onComplete = null,
                            TalkBase.CompleteType talkCompleteType = TalkBase.CompleteType.None,
                            TalkBase.TalkCompleteDelegate onTalkComplete = null,
                            CloseType closeType = CloseType.Auto, PlayerMinimumData companionPlayer = null,
                            bool shield = true,
                            Background background = Background.Default,
                            TalkBase.TalkStartDelegate onStartScene = null)
    {
        Debug.Log("[" + Time.time + "]OPEN TALK");
        var sceneParam = new TalkSceneParam
        {
            story = story,
            onComplete = onComplete,
            talkCompleteType = talkCompleteType,
            onTalkComplete = onTalkComplete,
            closeType = closeType,
            companionPlayer = companionPlayer,
            shield = shield,
            background = background,
            onStartScene = onStartScene
        };

        SceneManager.Instance.AddScene<TalkScene>(null, sceneParam);
    }

    public override void Awake()
    {
        // The scene file's talk object was a Talk (with its characters), not the field's bare TalkBase.
        if (!(_talk is Talk)) { Talk talk = Instantiate(Resources.Load<Talk>("Talk"), _talk.transform.parent); talk.name = _talk.name; Destroy(_talk.gameObject); _talk = talk; }
        base.Awake();
        
        // The cut-in starts hidden until TalkPlay shows it.
        _cutin.gameObject.SetActive(false);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        
        if (_sceneParam != null)
        {
            ChangeBackground(_sceneParam.background);    
        }
    }

    private void ChangeBackground(Background background)
    {
        var backgor = (int) background;
        // For example, Background.Sunset has value 3 and selects "bg_sunset".
        _background.UpdateSpriteName(bgSpriteNames[backgor]);
    }

    protected override void TalkPlay()
    {
        _talk.gameObject.SetActive(true);
        // base.TalkPlay is passed as the callback, so the story starts after the cut-in's show
        // completes.
        _cutin.Show(base.TalkPlay);
    }

    protected override void DisplayShield()
    {
        // Replaces the base's window shield with an alpha shield tinted black.
        ShieldManager.Instance.alphaShield.colors = Color.black;
        ShieldManager.Instance.DisplayAlphaShield();
    }

    protected override void HideShield()
    {
        ShieldManager.Instance.HideAlphaShield();
    }

    public override void Remove(bool isChangeScene = false)
    {
        // The reverse of TalkPlay: the talk object is deactivated and the base removal, which
        // hides the shield, runs only after the cut-in hides.
        _cutin.Hide(() =>
                    {
                        _talk.gameObject.SetActive(false);
                        base.Remove(isChangeScene);
                    }
        );
    }

    public override void Format()
    {
        base.Format();
    }
}
