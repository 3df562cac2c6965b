using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// プレイヤーの顔を生成する ListItemBase<br />
/// inheriting struct: ListItemBase <- PlayerInfo <- ( PlayerInfo1, PlayerInfo2 )<br />
/// use in prefab: GameMenu_MissionAward02.prefab <br />
/// </summary>
public class PlayerFaceListItemBase : ListItemBase
{
    [SerializeField]
    protected AvatarFaceIcon _playerFaceIcon;

    public virtual PlayerAvatarAnimationData avatarAnimationData
    {
        // The base returns null; subclasses supply the data that is rendered and shown.
        get { return null; }
    }


    public virtual void ShowFace(UIAtlas faceAtlas, BaseAvatarAnimation.Face faceType = BaseAvatarAnimation.Face.Normal)
    {
        _playerFaceIcon.gameObject.SetActive(true);
        _playerFaceIcon.SetUp(faceAtlas, avatarAnimationData, faceType);
    }

    public virtual void HideFace()
    {
        _playerFaceIcon.gameObject.SetActive(false);
    }
}
