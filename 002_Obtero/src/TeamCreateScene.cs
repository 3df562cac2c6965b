/*
 * Parent scene of the team creation steps. It sets the title header, publishes itself in the
 * static instance so each step can reach it, and owns the character speech bar that the steps
 * share. Steps register their back handler through onTapBack, and OnGlobalBack runs it once and
 * then clears it. PlayCharacterMessage makes the speaker appear for the first message after each
 * Format and only replays text after that.
 */
using Beltelio;
using static Obtero.Const;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チーム作成のクラスです
/// </summary>
public class TeamCreateScene : SceneRoot
{
    //インスタンス，何個もいらないので共通で使う
    public static TeamCreateScene instance = null;

    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;

    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;

    private CharacterSerifScene _characterSerif;

    private bool _talkerShowed;

    private System.Action _onTapBack;

    public System.Action onTapBack
    {
        set { _onTapBack = value; }
    }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        // チーム作成
        return Localization.instance.Get("header_team_create");
    }

    public override void Init()
    {
        base.Init();
        // Init must run before any step calls PlayCharacterMessage, because _characterSerif is
        // only assigned here.
        instance = this;
        _characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();
        _characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
    }

    public override void Format()
    {
        _talkerShowed = false;
        base.Format();
    }

    public void PlayCharacterMessage(string message, CharacterExpression exprecction = CharacterExpression.Normal)
    {
        _characterSerif.character.expression = exprecction;
        if (!_talkerShowed)
        {
            _characterSerif.Appear(message, null);
            _talkerShowed = true;
        }
        else
        {
            _characterSerif.character.PlayMessage(message, null);
        }
    }

    public override void OnDestroy()
    {
        instance = null;
        _onTapBack = null;
        base.OnDestroy();
    }

    public void OnGlobalBack()
    {
        if (_onTapBack != null)
        {
            _onTapBack();
            // Clearing after the call means a second global back does nothing until a step
            // registers a handler again, which TeamCreateSceneBase does in its StartScene.
            _onTapBack = null;
        }
    }
}
