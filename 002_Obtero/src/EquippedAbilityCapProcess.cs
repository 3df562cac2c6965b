/*
 * Lists which of the given items have the chosen ability capped in the given league, in one dialog
 * with a close button and a second button that opens help at the equipment-limit section.
 */
using System.Collections.Generic;

using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;


public static class EquippedAbilityCapProcess
{
    public static void StartProcess(AbilityType abilityType, List<UserGameItemLargeData> userGameItes, LeagueMinimumData league, SpriteNameUtil.ColorType colorType)
    {
        var messageFormat = Localization.instance.Get("game_item_ability_cap_message");
        var itemNameList = new List<string>();

        foreach (var eachItem in userGameItes)
        {
            // league must not be null, because its id, name and maximum are read directly.
            var isAbilityCapped = eachItem.IsAbilityCapped(abilityType, league.id);
            if (isAbilityCapped)
            {
                // Each capped name is wrapped in 「」 and the names are joined with 、 for the
                // message's {0}; {1} is the ability name, {2} the league name and {3} the league's
                // maximum for that ability.
                itemNameList.Add("「" + eachItem.masterData.name + "」");
            }
        }

        var abilityName = Localization.instance.Get(abilityType.ToSnakeString());
        var message = string.Format(messageFormat, string.Join("、", itemNameList.ToArray()), abilityName, league.name, league.GetMaxGameItemAbility(abilityType).ToString());

        var linkTomeDialogParam = DialogBase.CreateSpriteButtonParams("btn_txt_read_help", colorType, () =>
        {
            SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutLimitofBaseballequipment);
        });

        DialogWindow.Open(
            Localization.instance.Get("game_item_ability_cap_title"),
            message,
            DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Close, colorType, null),
            linkTomeDialogParam,
            null,
            true,
            null,
            colorType
        );
    }
}
