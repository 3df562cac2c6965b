/*
 * Parent scene of the team farm steps. It publishes itself through a static instance while alive
 * and plays lines through the shared character speech scene. The character appears on the first
 * line after Init, and later lines only play a message.
 */
using Beltelio;
using UnityEngine;

public class TeamFarmScene : SceneRoot
{
    public static TeamFarmScene instance = null;

    [Header("Team Farm")]
    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;

    private CharacterSerifScene _characterSerif;
    private bool _isFirstSerif;

    public override void Awake()
    {
        // The character's speech bar comes with this scene, as its scene file named it.
        relativeScenes = new string[] { "CharacterSerifScene" };
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
        // Cleared again in OnDestroy.
        instance = this;

        _isFirstSerif = true;
        _characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
    }

    public void PlayCharacterMessage(string message)
    {
        // The speech scene is reconfigured with this scene's parameters before every line.
        _characterSerif.Setup(_characterSerifParam, _barWithTitleParam);

        if (_isFirstSerif)
        {
            _characterSerif.Appear(message);
            _isFirstSerif = false;
        }
        else
        {
            _characterSerif.character.PlayMessage(message);
        }
    }

    public override void OnDestroy()
    {
        instance = null;
        base.OnDestroy();
    }
}
