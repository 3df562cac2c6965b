/*
 * Parent scene shared by the league change steps. It holds the character speech bar and a static
 * instance that the steps use to show lines and receive the back button. Init sets the instance
 * and sets up the speech bar. The first line makes the bar appear, and later lines replace the
 * message. Each step's StartScene registers its back handler, which OnGlobalBack runs once.
 */
using System;
using Beltelio;
using UnityEngine;

public class LeagueChangeScene : SceneRoot
{
    /// <summary>
    /// Valid between Init and OnDestroy. The steps use it without a null check.
    /// </summary>
    public static LeagueChangeScene instance = null;

    [SerializeField]
    CharacterSerifScene.Param _characterSerifParam;

    [SerializeField]
    BarWithTitle.Param _barWithTitleParam;

    CharacterSerifScene _characterSerif;

    Action _onTapBack;

    bool _isFirstSerif;

    public Action onTapBack
    {
        set
        {
            this._onTapBack = value;
        }
    }

    public override void Awake()
    {
        // The character's speech bar comes with this scene, as its scene file named it.
        relativeScenes = new string[] { "CharacterSerifScene" };
        base.Awake();
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        LeagueChangeScene.instance = this;
        // Reset on each Init, so the first line after loading makes the bar appear again.
        this._isFirstSerif = true;

        this._characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        this._characterSerif.Setup(this._characterSerifParam, this._barWithTitleParam);
    }

    public void PlayCharacterMessage(string message)
    {
        if (this._isFirstSerif)
        {
            this._characterSerif.Appear(message);
            this._isFirstSerif = false;
        }
        else
        {
            // After the first line, the bar is already shown and only its message changes.
            this._characterSerif.character.PlayMessage(message);
        }

    }


    public override void OnDestroy()
    {
        LeagueChangeScene.instance = null;

        this._onTapBack = null;

        base.OnDestroy();
    }

    public void OnGlobalBack()
    {
        if (this._onTapBack != null)
        {
            this._onTapBack();
            // Cleared after the call, so a second back tap does nothing until a step's StartScene
            // registers a handler again.
            this._onTapBack = null;
        }
    }
}
