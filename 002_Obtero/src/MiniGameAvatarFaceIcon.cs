/*
 * Shows an avatar face icon on a background sprite whose look follows the chosen face.
 */
using UnityEngine;
using Obtero.Models.Data;

public class MiniGameAvatarFaceIcon : Beltelio.Scene.BaseScript {

    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private AvatarFaceIcon _faceIcon;

    /// <summary>
    /// Missing children are created before base.Awake: an empty sprite for the background, and a
    /// face icon loaded from Resources and parented under this object.
    /// </summary>
    public override void Awake() {
        // An icon nested deep in a scene held its background and face as children, as the scene file built it.
        if (_background == null) _background = NGUITools.AddChild<UISprite>(gameObject);
        if (_faceIcon == null) _faceIcon = Instantiate(Resources.Load<AvatarFaceIcon>("AvatarFaceIcon"), transform);
        base.Awake();
    }

    /// <summary>
    /// Smiley and any face not listed share the first background; Angry and Sad each get their own.
    /// </summary>
    public void Setup(UIAtlas atlas, PlayerAvatarAnimationData data, BaseAvatarAnimation.Face face = BaseAvatarAnimation.Face.Normal) {
        _faceIcon.SetUp(atlas, data, face);
        switch (face)
        {
            case BaseAvatarAnimation.Face.Smiley:
            _background.spriteName = "icon_base_01";
            break;
            case BaseAvatarAnimation.Face.Angry:
            _background.spriteName = "icon_base_02";
            break;
            case BaseAvatarAnimation.Face.Sad:
            _background.spriteName = "icon_base_03";
            break;
            default:
            _background.spriteName = "icon_base_01";
            break;
        }
    }
}
