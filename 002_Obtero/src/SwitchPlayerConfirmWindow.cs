/*
 * A confirmation window for switching to a player. Open packs the player and two callbacks into a
 * WindowParam and asks the SceneManager to add the window; InitWithParam unpacks them. Init
 * attaches a pooled avatar the first time it runs. StartScene, which needs the unpacked player
 * data, poses the avatar standing and fills in the name, stamina, weather icon and equipment
 * parameters. The switch button runs its callback before closing, while the close button closes
 * first and runs its callback afterwards.
 */
#region

using System;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

#endregion

public class SwitchPlayerConfirmWindow : WindowSceneRoot
{
    [SerializeField] private UILabel _charaName;
    [SerializeField] private StaminaSlider _stamina;
    [SerializeField] private PersonalEquipedParameters _equipedParams;
    [SerializeField] private Transform _avatarContainer;
    [SerializeField] private UISprite _weatherIcon;

    /// <summary>
    /// Set once in Init and reused for the life of this window.
    /// </summary>
    private PlayerAvatarAnimation _avatar;
    private GamePlayerData _playerData;
    private Action _onClickSwitch;
    private Action _onClickClose;

    public static void Open(GamePlayerData player, Action onClickSwitch, Action onClickClose)
    {
        var param = new WindowParam(player, onClickSwitch, onClickClose);
        Singleton<SceneManager>.Instance.AddScene<SwitchPlayerConfirmWindow>(null, param);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the switch and close buttons
        WireTaps("OnClickSwitch", "OnClickClose");
    }

    public override void Init()
    {
        // The pooled avatar is taken only once and reused across openings; Format releases its bone
        // animation, and the avatar stays for the next opening.
        if (_avatar == null)
        {
            _avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _avatar.transform.parent = _avatarContainer.transform;
            _avatar.gameObject.layer = gameObject.layer;
            _avatar.transform.localPosition = Vector3.zero;
            _avatar.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        base.Init();
    }

    public override void InitWithParam(object sceneParam)
    {
        // sceneParam must be the WindowParam built by Open; any other object becomes null here and
        // the next line throws.
        var param = sceneParam as WindowParam;
        _playerData = param.playerData;
        _onClickSwitch = param.onClickSwitch;
        _onClickClose = param.onClickClose;

        base.InitWithParam(sceneParam);
    }

    public override void StartScene()
    {
        // Reads _playerData, so InitWithParam must run before StartScene.
        _avatar.SetUp(PlayerAvatarAnimationData.Create(_playerData.player, PlayerAvatarAnimationData.CostumeType.Normal));
        _avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        _avatar.Play(PlayerAvatarAnimation.AnimationName.Stand);

        _charaName.text = _playerData.name;

        _stamina.SetStamina(_playerData.stamina, _playerData.maxStamina);

        Weather.SetWeatherIcon(_weatherIcon, _playerData.player.playerWeatherAttribute, Weather.IconSize.Normal);

        _equipedParams.SetParameter(_playerData.positionType, _playerData.player.validAbility, _playerData.stamina);

        base.StartScene();
    }

    private void OnClickSwitch()
    {
        // The switch callback runs while the window is still open, and the window closes
        // afterwards.
        if (_onClickSwitch != null)
            _onClickSwitch();

        Close();
    }

    private void OnClickClose()
    {
        // Here the order is reversed: the window closes first, and then the close callback runs.
        Close();

        if (_onClickClose != null)
            _onClickClose();
    }

    public override void Format()
    {
        // Guarded because _avatar is only assigned once Init has run.
        if (_avatar != null)
            _avatar.Release();

        base.Format();
    }

    /// <summary>
    /// Carries the player and both callbacks from Open to InitWithParam; either callback may be
    /// null.
    /// </summary>
    public class WindowParam
    {
        public GamePlayerData playerData;
        public Action onClickSwitch;
        public Action onClickClose;

        public WindowParam(GamePlayerData playerData, Action onClickSwitch, Action onClickClose)
        {
            this.playerData = playerData;
            this.onClickSwitch = onClickSwitch;
            this.onClickClose = onClickClose;
        }
    }
}
