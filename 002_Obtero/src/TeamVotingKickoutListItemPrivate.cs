/*
 * A kickout-vote row for private teams. UpdateNomineeStatus first lets the base class apply the
 * nominee and then sets the leader or member frames. Next it writes how many approvals remain and
 * picks the vote button sprite from the nominee's remaining admin and member counts. The expel
 * button withdraws the user's vote when it has already been accepted, and otherwise falls through
 * to the base handler.
 */
using System;
using System.Diagnostics;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class TeamVotingKickoutListItemPrivate : TeamVotingKickoutListItemBase
{
    [SerializeField] private GameObject _remain;
    [SerializeField] private UILabel _remainExpel;
    [SerializeField] private UISprite _kickoutButtonSprite;
    [SerializeField] private Transform _buttons;
    [SerializeField] private GameObject _leaderFlame;
    [SerializeField] private GameObject _memberFlame;

    public override void UpdateNomineeStatus(TeamVotingKickoutNomineeData nominee)
    {
        base.UpdateNomineeStatus(nominee);

        bool isLeader = MyUserData.Instance.isPrivateLeader;
        _remain.SetActive(isLeader);
        _leaderFlame.SetActive(isLeader);
        _memberFlame.SetActive(!isLeader);
        // With _remain hidden for members, the buttons move down to y -78.
        if (!isLeader)
            _buttons.transform.localPosition = new Vector3(0, -78f, 0);

        // The frames are set even without a param; the texts and the button below need it.
        if (_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }

        // Only the leader's approval remains: member count 0 or null and admin exactly 1; the text
        // then shows remainExpelAdmin.
        if ((nominee.remainAcceptInfo.member == 0 || nominee.remainAcceptInfo.member == null) && nominee.remainAcceptInfo.admin == 1)
        {
            var format = Localization.instance.Get("team_kickout_remain_expel_need_leader");
            _remainExpel.text = string.Format(format, _param.remainExpelAdmin);
        }
        else if (nominee.remainAcceptInfo.admin != 0 &&
                 nominee.remainAcceptInfo.member != 0 &&
                 MyUserData.Instance.team.isPrivate)
        {
            // Reached when both counts are non-zero on a private team; a null count also passes as
            // non-zero here, since a lifted null != 0 is true.
            var format = Localization.instance.Get("team_kickout_remain_expel_need_leader_member");
            _remainExpel.text = string.Format(format, _param.remainExpelMember);
        }
        else
        {
            var format = Localization.instance.Get("team_kickout_remain_expel_need_member");
            _remainExpel.text = string.Format(format, _param.remainExpelMember);
        }

        if (_param.nominee.hasAccepted)
        {
            _kickoutButtonSprite.spriteName = "btn_sub_brown_txt_cancel_agree";
        }
        else if (nominee.remainAcceptInfo.admin == 1 && (nominee.remainAcceptInfo.member == 0 || nominee.remainAcceptInfo.member == null) ||
                 nominee.remainAcceptInfo.member == 1 && (nominee.remainAcceptInfo.admin == 0 || nominee.remainAcceptInfo.admin == null))
        {
            // && binds before ||, so one side must be exactly 1 and the other 0 or null; for
            // example, admin 1 with member null shows the plain kick sprite.
            _kickoutButtonSprite.spriteName = "btn_sub_brown_txt_kick";
        }
        else
        {
            // Any other mix, such as both counts above 0, gets the agree-and-kick sprite.
            _kickoutButtonSprite.spriteName = "btn_sub_brown_txt_agree_kick";
        }

        _kickoutButtonSprite.MakePixelPerfect();
    }

    protected override void OnExpelButtonClick()
    {
        // An accepted vote turns the button into a cancel; if onCancel is unset, the tap does
        // nothing.
        if (_param.nominee.hasAccepted)
        {
            _param.onCancel?.Invoke(_param.nominee, this);
        }
        else
        {
            base.OnExpelButtonClick();
        }
    }
}
