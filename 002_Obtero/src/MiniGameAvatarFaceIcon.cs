using UnityEngine;
using Obtero.Models.Data;

public class MiniGameAvatarFaceIcon : Beltelio.Scene.BaseScript {

    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private AvatarFaceIcon _faceIcon;

    public void Setup(UIAtlas atlas, PlayerAvatarAnimationData data, BaseAvatarAnimation.Face face = BaseAvatarAnimation.Face.Normal) {
        _faceIcon.SetUp(atlas, data, face);
        // Smiley and any unlisted face share the icon_base_01 background.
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
