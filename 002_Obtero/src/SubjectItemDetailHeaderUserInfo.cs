/*
 * Fills the user header with the sender name and team name, and remembers which user GoToProfile
 * opens.
 */
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class SubjectItemDetailHeaderUserInfo : SubjectItemDetailHeaderBase
{
    [SerializeField]
    private UILabel _schoolName;

    [SerializeField]
    private UILabel _senderName;

    /// <summary>
    /// Profile target: the sender by default, but mail.userId for sent mail, where the name line
    /// uses the receive template.
    /// </summary>
    private long _targetUserId;

    /// <summary>
    /// SubjectItemDataBaseを受け取ってセットアップする
    /// </summary>
    public override void SetUp (SubjectItemDataBase data) {
        _senderName.text = string.Format(
            Localization.instance.Get("subject_detail_header_sender_name"),
            data.senderName
        );
        _schoolName.text = data.teamName;
        _targetUserId = data.senderId;


        // 送信ボックスの場合差出人の表示を変える
        if (data is MailItemData) {
            MailItemData mail = data as MailItemData;
            if (mail.category == MailService.Category.Sent) {
                _targetUserId = mail.userId;
                _senderName.text = string.Format(Localization.instance.Get("subject_detail_header_receive_name"), data.senderName);
            }
        }
    }

    void GoToProfile()
    {
        // Changes scene to the profile of the user chosen by the last SetUp; before any SetUp the
        // id is 0.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ProfileScene>(new ProfileScene.Param(_targetUserId, null, null, false), true);
    }
}
