/*
 * Fills the normal detail header with a sender-and-receiver line, the subject resized to fit, and
 * a name background colored by view type. For sent mail the line is rebuilt with a receive-name
 * template; both templates get the sender name first and then the main player's name.
 */
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class SubjectItemDetailHeader : SubjectItemDetailHeaderBase
{
    [SerializeField]
    private UILabel _senderName;

    [SerializeField]
    private UILabel _subject;

    [SerializeField]
    private UISprite _senderBG;

    /// <summary>
    /// SubjectItemDataBaseを受け取ってセットアップする
    /// </summary>
    public override void SetUp (SubjectItemDataBase data) {
        _senderName.text = string.Format(Localization.instance.Get("subject_detail_header_sender_name_receiver_name"), data.senderName, MyUserData.Instance.mainPlayer.name);
        _subject.text = data.subject;
        // Resizes after the text is set so the font fits the new subject.
        _subject.GetComponent<LabelFontResizer>().SetSize();

        string color = string.Format("bg_subject_item_name_bg_{0}", (int)data.viewType);
        _senderBG.color = ColorSelector.GetColorByName(color);

        // 送信ボックスの場合差出人の表示を変える
        if (data is MailItemData) {
            MailItemData mail = data as MailItemData;
            if (mail.category == MailService.Category.Sent) {
                _senderName.text = string.Format(Localization.instance.Get("subject_detail_header_receive_name_sender_name"), data.senderName, MyUserData.Instance.mainPlayer.name);
            }
        }
    }
}
