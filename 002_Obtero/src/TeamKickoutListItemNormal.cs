/*
 * Kickout row that shows the remaining count and switches its button between agreeing to the
 * kickout and cancelling that agreement, depending on whether the nominee has already been
 * accepted.
 */
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class TeamKickoutListItemNormal : TeamKickoutListItemBase
{
    [SerializeField]
    private UILabel _remainExpel;
    [SerializeField]
    private UISprite _kickoutButtonText;

    public override void UpdateNomineeStatus(TeamKickoutNomineeData nominee)
    {
        base.UpdateNomineeStatus(nominee);
        if (_param == null)
        {
            Debug.LogError("_param is null");
            return;
        }
        string labelFormat = Localization.instance.Get("team_kickout_remain_expel");
        _remainExpel.text = string.Format(labelFormat, _param.remainExpel);

        _kickoutButtonText.spriteName = _param.nominee.hasAccepted ? "btn_sub_brown_txt_cancel_agree" : "btn_sub_brown_txt_agree_kick";
        // Resizes the sprite to the newly chosen image.
        _kickoutButtonText.MakePixelPerfect();
    }

    protected override void OnExpelButtonClick()
    {
        // An accepted nominee goes to onCancel; otherwise the base onKickout path runs.
        if (_param.nominee.hasAccepted)
        {
            if (_param.onCancel != null)
            {
                _param.onCancel(_param.nominee, this);
            }
        }
        else
        {
            base.OnExpelButtonClick();
        }
    }
}
