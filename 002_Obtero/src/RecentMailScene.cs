/*
 * Shows the player's mail as a paged list with tabs for all, manager, avatar, other and sent mail,
 * plus a detail view that slides in a reply or send button for user mail. The current category
 * decides which service call runs: received categories use List, Pickup and Detail with the
 * category as an int id, while Sent uses SentList and SentDetail and turns off the unread counter,
 * the filter button and the read-all button. _sinceSeqNumber holds the last loaded item's sequence
 * id, so each GetList carries on from the end of the list, and ResetList clears it. Read-all asks
 * for confirmation, fetches sequence numbers for the affected tabs, marks them read locally and
 * refreshes the list and its header.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Obtero.Service;
using Obtero.Models.Data;

public class RecentMailScene : SubjectSceneBase
{
  [SerializeField]
  private TabController _tabController;

  /// <summary>
  /// Slides between _outPosSendMailButton and _inPosSendMailButton over _slideDuration seconds, and
  /// is active only while a user mail's detail is shown.
  /// </summary>
  [SerializeField]
  private GameObject _sendMailButton;
  [SerializeField]
  private Vector3 _inPosSendMailButton = Vector3.zero;
  [SerializeField]
  private Vector3 _outPosSendMailButton = Vector3.zero;
  [SerializeField]
  private float  _slideDuration = 0.4f;
  [SerializeField]
  private UISprite _sendMailLabelSprite;

  /// <summary>
  /// Label sprite on the send button in a received mail's detail; the next one is used in a sent
  /// mail's detail.
  /// </summary>
  private static readonly string _replayLabelSpriteName = "btn_sub_brown_txt_reply";
  private static readonly string _sendChainLabelSpriteName = "btn_sub_brown_txt_send_chain";
  [SerializeField]
  private UILabel _noticeMessage = null;

  [SerializeField]
  private UILabel _unreadLabel = null;
  [SerializeField]
  private GameObject _unreadCount = null;

  [SerializeField]
  private Button _showSwitchButton = null;
  [SerializeField]
  private Button _readAllButton = null;

  private MailService.Category _mailCategory;

  /// <summary>
  /// Sequence id of the last loaded item, passed to the service as the paging cursor; null means
  /// nothing has loaded yet.
  /// </summary>
  private int? _sinceSeqNumber;

  private MailService _service;

  protected override bool isShowOnlyUnread
  {
    // The Sent tab never filters to unread mail, whatever the base value holds.
    get { return _mailCategory != MailService.Category.Sent ? base.isShowOnlyUnread : false; }
    set { base.isShowOnlyUnread = value; }
  }
  public override BgmId bgmId {
    get { return BgmId.Common; }
  }

  public override CommonScene.HeaderType GetHeaderType()
  {
    return CommonScene.HeaderType.Title;
  }

  public override string GetHeader()
  {
    return Localization.instance.Get("header_recent_mail");
  }

  protected override CommonScene.NaviType GetNaviType()
  {
    return CommonScene.NaviType.NaviWithBack;
  }

  public override CommonScene.NaviTab GetNaviTab()
  {
    return CommonScene.NaviTab.MyPage;
  }

  public override void Awake()
  {
    // The scene file's list held a SubjectListItem prefab, and it wired the send button's tap.
    listContainer.SetListItemPrefab(Resources.Load<SubjectListItem>("SubjectListItem"));
    // A UIButtonMessage is added before base.Awake, so a tap on the send button calls
    // OnTapSendMail on this object.
    UIButtonMessage m = _sendMailButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSendMail";
    base.Awake();
    WireTaps(new GameObject[] { _readAllButton.gameObject }, new string[] { "OnClickReadAllButton" }); // as the scene file wired
  }

  public override void Init()
  {
    base.Init();
    // Each Init makes a new service instance that the later calls use.
    _service = MailServiceGenerated.New();

    _mailCategory = MailService.Category.All;
    // Every opening starts on the All tab, index 0.
    _tabController.ChangeTabView(GetTabIndexByMailCategory(_mailCategory), true);

    // The send button starts hidden and off-screen until a user mail detail slides in.
    _sendMailButton.SetActive(false);
    _sendMailButton.transform.localPosition = _outPosSendMailButton;
  }

  protected virtual void OnSelectTab(int tabIndex)
  {
    // The switch waits for any loading to end, so a fetch for the old tab can't overlap the reset.
    StartCoroutine(CoWaitEndLoading(delegate {
      ResetList();
      // The direction compares the new tab with the old category's tab before _mailCategory is
      // updated: from Manager (1) to Sent (4) slides left, from Sent back to All (0) slides right,
      // and the same tab slides left.
      SlideObject.SlideDirection direction = tabIndex >= GetTabIndexByMailCategory(_mailCategory) ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
      _mailCategory = GetCurrentMailCategory();
      SwitchUpdateList(ListEffectType.Slide, direction);
    }));
  }

  protected override void ResetList()
  {
    // Clearing the cursor makes the next fetch start from the top of the new list.
    _sinceSeqNumber = null;

    _sendMailButton.SetActive(false);
    _sendMailButton.transform.localPosition = _outPosSendMailButton;

    base.ResetList();
  }

  protected override void GetList(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
  {
    StartLoading();
    if (_mailCategory != MailService.Category.Sent)
    {
      // Received mail is listed with the category as an int id, and the notice text and colour are
      // set before the list updates.
      _service.List(_sinceSeqNumber, (int)_mailCategory, delegate(List<MailItemData> mailItemList) {
          _noticeMessage.text = Localization.instance.Get("receive_mail_notice");
          _noticeMessage.color = ColorSelector.GetColorByName("receive_mail_notice_color");
          UpdateList(mailItemList, onComplete, effect, slideDirection);
      }, delegate(Metadata metadata) {
        // On failure the loading indicator ends and onComplete still runs, so the caller goes on
        // before the error is handled.
        EndLoading();
        if (onComplete != null) {
          onComplete();
        }
        SystemMessageManager.Instance.HandleError(metadata);
      });
    } else {
      _service.SentList(_sinceSeqNumber, delegate(List<MailItemData> mailItemList) {
          _noticeMessage.text = Localization.instance.Get("sent_mail_notice");
          _noticeMessage.color = ColorSelector.GetColorByName("sent_mail_notice_color");
          UpdateList(mailItemList, onComplete, effect, slideDirection);
      }, delegate(Metadata metadata) {
        EndLoading();
        if (onComplete != null) {
          onComplete();
        }
        SystemMessageManager.Instance.HandleError(metadata);
      });
    }
  }

  protected override void GetPickup(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
  {
    StartLoading();
    if (_mailCategory != MailService.Category.Sent)
    {
      // Up to MAX_MAIL_COUNT locally known unread sequence ids are taken from the cursor, with
      // int.MaxValue standing for no cursor yet.
      List<int> ids = MyUserData.Instance.mailData.GetUnreadSeqIds(_mailCategory, (_sinceSeqNumber ?? int.MaxValue), MailService.MAX_MAIL_COUNT);
      _service.Pickup(ids, (int)_mailCategory,
      delegate(List<MailItemData> mailItemList) {
        UpdateList(mailItemList, onComplete, effect, slideDirection);
      }, delegate(Metadata metadata) {
        EndLoading();
        if (onComplete != null) {
          onComplete();
        }
        SystemMessageManager.Instance.HandleError(metadata);
      });
    }
  }

  protected override void AddList<T>(List<T> itemList)
  {
    base.AddList(itemList);
    MailItemData tail = GetTailItemData() as MailItemData;
    if (tail != null) {
      // The cursor moves to the tail item's sequence id for the current category, so the next page
      // follows on from it.
      _sinceSeqNumber = tail.GetSeqIdByCategory(_mailCategory);
    }
  }

  protected override void SetUpList(bool showOnlyUnread)
  {
    var data = MyUserData.Instance.mailData;
    int allCount = 0;
    int unreadCount = 0;
    // Without the filter, unread is total minus read, so 30 mails with 12 read give 30 and 18;
    // with the filter, both counts equal the unread count.
    if (!showOnlyUnread) {
      allCount = data.GetMailCount(_mailCategory);
      unreadCount = allCount - data.GetReadMailCount(_mailCategory);
    } else {
      unreadCount = data.GetUnreadMailCount(_mailCategory);
      allCount = unreadCount;
    }
    SetListHeaderParam(allCount, unreadCount);
  }

  protected override void SetListHeaderParam(int allCount, int unreadCount)
  {
    // For received categories the header controls are turned on and the counts go to the base; for
    // Sent they are hidden or disabled and the counts are not shown.
    if (_mailCategory != MailService.Category.Sent) {
      _unreadCount.gameObject.SetActive(true);
      _unreadLabel.gameObject.SetActive(true);
      _showSwitchButton.IsEnabled = true;
      _readAllButton.IsEnabled = true;
      base.SetListHeaderParam(allCount, unreadCount);
    } else {
      _unreadCount.gameObject.SetActive(false);
      _unreadLabel.gameObject.SetActive(false);
      _showSwitchButton.IsEnabled = false;
      _readAllButton.IsEnabled = false;
    }
  }

  protected override void ShowDetail(int moveOffset, SubjectItemDataBase itemData, SlideObject.SlideDirection direction, bool showOnlyUnread)
  {
    if (_mailCategory != MailService.Category.Sent)
    {
      MailItemData data = (MailItemData)itemData;
      // The target is the item moveOffset steps from the current one, counted within the unread
      // set when filtered; a non-positive result returns before loading starts.
      int seq = MyUserData.Instance.mailData.GetSeqIdOffsetIndex(_mailCategory, data.GetSeqIdByCategory(_mailCategory), moveOffset, showOnlyUnread);
      if (seq <= 0)
      {
        return;
      }
      StartLoading();
      _service.Detail(seq, (int)_mailCategory,
        delegate(MailItemData mailItemData) {
          // A received mail's detail gets the reply label on its send button.
          _sendMailLabelSprite.spriteName = _replayLabelSpriteName;
          _sendMailLabelSprite.MakePixelPerfect();
          StartCoroutine(CoCreateXmlPanel(mailItemData, direction));
        },
        delegate(Metadata metadata) {
          EndLoading();
          SystemMessageManager.Instance.HandleError(metadata);
        });
    } else {
      MailItemData data = (MailItemData)itemData;
      StartLoading();
      int seq = MyUserData.Instance.mailData.GetSeqIdOffsetIndex(_mailCategory, data.GetSeqIdByCategory(_mailCategory), moveOffset, showOnlyUnread);
      _service.SentDetail(seq,
        delegate(MailItemData mailItemData) {
          // A sent mail's detail gets the send-chain label on its send button.
          _sendMailLabelSprite.spriteName = _sendChainLabelSpriteName;
          _sendMailLabelSprite.MakePixelPerfect();
          StartCoroutine(CoCreateXmlPanel(mailItemData, direction));
        },
        delegate(Metadata metadata) {
          EndLoading();
          SystemMessageManager.Instance.HandleError(metadata);
        });
    }
  }

  protected override void SetUpDetail(SubjectItemDataBase itemData, bool showOnlyUnread)
  {
    MailItemData data = (MailItemData)itemData;

    var mailData = MyUserData.Instance.mailData;
    int allCount;
    // The footer total follows the filter for received mail, while Sent always counts all mail.
    if (_mailCategory != MailService.Category.Sent)
    {
      if (showOnlyUnread)
      {
        allCount = mailData.GetUnreadMailCount(_mailCategory);
      }
      else
      {
        allCount = mailData.GetMailCount(_mailCategory);
      }
    }
    else
    {
      allCount = mailData.GetMailCount(_mailCategory);
    }
    // GetIndex is zero-based, so one is added for the footer, where the first mail shows as 1 of
    // allCount.
    int index = mailData.GetIndex(_mailCategory, data.GetSeqIdByCategory(_mailCategory),  _mailCategory != MailService.Category.Sent ? showOnlyUnread : false) + 1;
    SetDetailFooterParam(allCount, index);

    // User mail gets a short body with a user header; other mail uses the base layout.
    if (data.IsUserMail())
    {
      SetUpDetail(itemData, SubjectItemDetail.BodyHeight.Short, SubjectItemDetail.HeaderType.User);
    }
    else
    {
      base.SetUpDetail(itemData, showOnlyUnread);
    }
  }

  protected override float StartSlideInDetail(SubjectItemDataBase itemData)
  {
    MailItemData listItemData = (MailItemData)itemData;
    // When the send button is showing and the next mail is not user mail, it slides out and is
    // hidden at the end, and its duration is returned in place of the base value.
    if (_sendMailButton.activeSelf && !listItemData.IsUserMail())
    {
      HOTween
        .To(_sendMailButton.transform, _slideDuration, new TweenParms()
          .Prop("localPosition", _outPosSendMailButton)
          .Ease(Holoville.HOTween.EaseType.Linear)
          .OnComplete(delegate() {
            _sendMailButton.SetActive(false);
          })
      );
      return _slideDuration;
    }
    return base.StartSlideInDetail(itemData);
  }

  protected override void EndSlideInDetail(SubjectItemDataBase itemData)
  {
    MailItemData listItemData = (MailItemData)itemData;
    // The button slides in only when it is hidden and the mail is user mail, so moving between
    // user mails leaves it in place.
    if (!_sendMailButton.activeSelf && listItemData.IsUserMail())
    {
      _sendMailButton.SetActive(true);

      // The clear shield is shown for the length of the slide-in and hidden when the tween
      // completes.
      ShieldManager.Instance.DisplayClearShield();
      HOTween
        .To(_sendMailButton.transform, _slideDuration, new TweenParms()
          .Prop("localPosition", _inPosSendMailButton)
          .Ease(Holoville.HOTween.EaseType.Linear)
          .OnComplete(delegate() {
            ShieldManager.Instance.HideClearShield();
          })
      );
    }
  }

  private void OnTapSendMail()
  {
    MailItemData data = GetCurrentDetailData() as MailItemData;
    // A received mail is answered to its senderId, while a sent mail uses its userId.
    if (data != null && data.IsUserMail())
    {
      if (_mailCategory != MailService.Category.Sent)
      {
        SendMailWindow.CheckAndOpen(data.senderId);
      }
      else
      {
        SendMailWindow.CheckAndOpen(data.userId);
      }
    }
  }

  private MailService.Category GetCurrentMailCategory()
  {
    var category = MailService.Category.All;
    // Tabs 1 to 4 map to Manager, Avatar, Other and Sent; tab 0 or any other index gives All.
    switch (_tabController.CurrentTab) {
    case 1: category = MailService.Category.Manager; break;
    case 2: category = MailService.Category.Avatar; break;
    case 3: category = MailService.Category.Other; break;
    case 4: category = MailService.Category.Sent; break;
    }
    return category;
  }

  private int GetTabIndexByMailCategory(MailService.Category category)
  {
    int index = 0;
    // This is the inverse of GetCurrentMailCategory, and All or any unlisted category maps to 0.
    switch (category) {
    case MailService.Category.Manager: index = 1; break;
    case MailService.Category.Avatar: index = 2; break;
    case MailService.Category.Other: index = 3; break;
    case MailService.Category.Sent: index = 4; break;
    }
    return index;
  }

  protected override string GetFilterOffButtonLabel()
  {
    return "btn_mail_filter_off";
  }

  protected override string GetFilterOnButtonLabel()
  {
    return "btn_mail_filter_on";
  }

  public void OnClickReadAllButton()
  {
    List<int> categoryList = new List<int>();

    var category = GetCurrentMailCategory();
    switch (category) {
    // All expands to the three received tabs; the list holds tab indexes from
    // GetTabIndexByMailCategory, so All sends {1, 2, 3}.
    case MailService.Category.All:
      categoryList.Add(GetTabIndexByMailCategory(MailService.Category.Manager));
      categoryList.Add(GetTabIndexByMailCategory(MailService.Category.Avatar));
      categoryList.Add(GetTabIndexByMailCategory(MailService.Category.Other));
      break;
    case MailService.Category.Manager:
    case MailService.Category.Avatar:
    case MailService.Category.Other:
      categoryList.Add(GetTabIndexByMailCategory(category));
      break;
    // On the Sent tab read-all does nothing and no dialog opens.
    default: return;
    }

    DialogWindow.Open(Localization.instance.Get("confirm")
      , Localization.instance.Get("read_all_mail_confirm_message")
      , new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel)
      , new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, delegate {
        // The sequence-number request is sent only when the player confirms with Yes.
        _service.SeqNumberList(categoryList, SeqNumberListOnSucess, SeqNumberListOnFailure);
      }, SeId.OK));
  }

  private void SeqNumberListOnSucess(List<UserMailSeqNumberData> userMailDatas)
  {
    // Local mail data is marked read first, then every loaded list item is flagged as read.
    MyUserData.Instance.mailData.ReadAllMail(userMailDatas);

    List<SubjectListItem.SubjectListItemParam> paramList = GetSubjectListItemParams();
    foreach (SubjectListItem.SubjectListItemParam param in paramList) {
      SubjectItemDataBase itemData = param.listItemData;
      itemData.SetAlreadyRead();
    }

    // With the unread filter on, the list is reloaded from the start; otherwise the loaded items
    // refresh their read state in place, and the header counts are worked out again either way.
    if (isShowOnlyUnread) {
      ResetList();
      SwitchUpdateList(ListEffectType.Slide, SlideObject.SlideDirection.Left);
    } else {
      UpdateAllReadState();
    }
    SetUpList(isShowOnlyUnread);
  }

  private void SeqNumberListOnFailure(Metadata metadeta)
  {
    SystemMessageManager.Instance.HandleError(metadeta);
    return;
  }
}
