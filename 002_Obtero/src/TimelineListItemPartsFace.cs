using UnityEngine;
using Obtero.Models.Data;

#if Debug
#endif

public class TimelineListItemPartsFace : TimelineListItemPartsBase {
    private const string SPRITE_NAME_FACE_BG_TEAM = "icon_base_myteam";
    private const string SPRITE_NAME_FACE_BG_ENEMY = "icon_base_enemyteam";

    [SerializeField]
    UISprite _bgSprite = null;
    [SerializeField]
    GameObject _button = null;
    [SerializeField]
    AvatarFaceIcon _playerIcon = null;
    [SerializeField]
    GameObject _playerEmptyIcon = null;
    [SerializeField]
    SimpleCharacterFaceIcon _characterIcon = null;
    [SerializeField]
    GameObject _farmIcon = null;
    [SerializeField]
    GameObject _BraveEffectRoot = null;
    [SerializeField]
    int _height = 100;

    public override void Awake() {
        base.Awake();
        // as the prefab wired
        WireTaps(new GameObject[] { _button }, new string[] { "OnClickFaceIcon" });
    }

    public override int GetHeight() {
        return (int)transform.localPosition.y + (_height / 2);
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param) {
        base.SetParam(listItem, param);
        TimelineListItem.AvatarParam avatarParam = param.speaker == TimelineListItem.Speaker.Avatar ? (TimelineListItem.AvatarParam)param.characterParam : null;

        _bgSprite.spriteName = param.team == TimelineListItem.Team.Player ? SPRITE_NAME_FACE_BG_TEAM : SPRITE_NAME_FACE_BG_ENEMY;

        if (avatarParam != null) {
            bool emptyFlag = avatarParam.faceAtlas == null;
            _playerEmptyIcon.SetActive(emptyFlag);
            _playerIcon.gameObject.SetActive(!emptyFlag);
            _playerIcon.SetUp(avatarParam.faceAtlas, avatarParam.animationData, avatarParam.animationFace);
            _characterIcon.gameObject.SetActive(false);
            _button.SetActive(avatarParam.onClickFaceIcon != null);
            _farmIcon.SetActive(avatarParam.isFarm);
        } else {
            _playerEmptyIcon.SetActive(false);
            _playerIcon.gameObject.SetActive(false);
            _characterIcon.gameObject.SetActive(true);
            _characterIcon.SetFaceSpriteNmae(param.characterParam.senderId);
            _button.SetActive(false);
            _farmIcon.SetActive(false);
        }

        if (_BraveEffectRoot != null) {
            bool braveEffectSwitch = false;

            TimelineListItem.MessageActionParam messageActionParam = param.actionParam as TimelineListItem.MessageActionParam;
            if (messageActionParam != null && messageActionParam.UsedSkillMatchedToGameWehather()) {
                braveEffectSwitch = true;
            }

            _BraveEffectRoot.SetActive(braveEffectSwitch);
        }
    }

    void OnClickFaceIcon() {
        //チュートリアル中はタイムラインからプレイヤー情報に飛べないようにする
        if (MyUserData.Instance.IsInGameTutorial()) {
            return;
        }

        if (listItem.param.speaker == TimelineListItem.Speaker.Avatar) {
            TimelineListItem.AvatarParam avatarParam = (TimelineListItem.AvatarParam)listItem.param.characterParam;
            if (avatarParam != null && avatarParam.onClickFaceIcon != null) {
                avatarParam.onClickFaceIcon(listItem.param);
            }
        }
    }
}
