/*
 * Row for a normal team's voting kickout. It shows how many member agreements remain and turns the
 * expel button into a cancel button once the nominee's hasAccepted flag is set.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;

public class TeamVotingKickoutListItemNormal : TeamVotingKickoutListItemBase
{
    [SerializeField]
    UILabel _remainExpel;
    [SerializeField]
    UISprite _kickoutButtonText;
    
    public override void UpdateNomineeStatus(TeamVotingKickoutNomineeData nominee)
    {
        base.UpdateNomineeStatus(nominee);
        if (_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }
        var text = Localization.instance.Get("team_kickout_remain_expel");
        // A null member count is formatted as an empty string, not as 0.
        _remainExpel.text = string.Format(text, _param.nominee.remainAcceptInfo.member);

        _kickoutButtonText.spriteName = _param.nominee.hasAccepted ? "btn_sub_brown_txt_cancel_agree" : "btn_sub_brown_txt_agree_kick";
        _kickoutButtonText.MakePixelPerfect();
    }

    protected override void OnExpelButtonClick()
    {
        // hasAccepted is read from the nominee data that UpdateNomineeStatus stored last, so the
        // button follows the latest refresh.
        if (_param.nominee.hasAccepted)
        {
            if(_param.onCancel != null)    _param.onCancel(_param.nominee, this);
        }
        else
        {
            base.OnExpelButtonClick();
        }
    }
}
