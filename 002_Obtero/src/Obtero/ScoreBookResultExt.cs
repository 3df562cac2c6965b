/*
 * Maps a Const.ScoreBookResult to presentation resources: a localization key, a sprite name, an
 * animation name and a color. Most names are built from the enum member's name, lowercased for
 * keys and sprites. Explicit cases redirect results that share artwork or styling with another
 * result. Because of this, renaming an enum member changes which resources are requested.
 */
using System;
using UnityEngine;

namespace Obtero
{
    public static class ScoreBookResultExt
    {
        /// <summary>
        /// Key comes from the lowercased member name; for example, Hit_single gives
        /// "game_scorebook_result_hit_single".
        /// </summary>
        public static string Label(this Const.ScoreBookResult resultCode)
        {
            return Localization.instance.Get("game_scorebook_result_" + resultCode.ToString().ToLower());
        }

        /// <summary>
        /// By default the sprite is "img_txt_" plus the lowercased name. Infield_hit borrows the
        /// single-hit sprite "img_txt_hit_single", both homerun variants share the summary image,
        /// and touch-up and back-home results collapse to the generic safe or out sprites.
        /// </summary>
        public static string SpriteName(this Const.ScoreBookResult resultCode)
        {
            switch (resultCode)
            {
                case Const.ScoreBookResult.Homerun:
                case Const.ScoreBookResult.Homerun_with_fine_play:
                    return "img_summary_homerun";
                case Const.ScoreBookResult.Safety_bunt_success:
                    return "img_txt_bunt_safety";
                case Const.ScoreBookResult.Safety_bunt_fail:
                    return "img_txt_bounder";
                case Const.ScoreBookResult.Infield_hit:
                    return "img_txt_" + Const.ScoreBookResult.Hit_single.ToString().ToLower();
                case Const.ScoreBookResult.Touch_up_success:
                case Const.ScoreBookResult.Back_home_success:
                    return "img_txt_safe";
                case Const.ScoreBookResult.Touch_up_fail:
                case Const.ScoreBookResult.Back_home_fail:
                    return "img_txt_out";
                default:
                    return "img_txt_" + resultCode.ToString().ToLower();
            }
        }

        /// <summary>
        /// The enum name keeps its original casing here, so Hit_double gives
        /// "Text_Hit_doubleAnimation". The listed successes reuse the single-hit animation, and
        /// every other code, including both homerun variants, plays the negative animation.
        /// </summary>
        public static string AnimationName(this Const.ScoreBookResult resultCode)
        {
            switch (resultCode)
            {
                case Const.ScoreBookResult.Hit_single:
                case Const.ScoreBookResult.Hit_double:
                case Const.ScoreBookResult.Hit_triple:
                case Const.ScoreBookResult.Walk:
                    return "Text_" + resultCode.ToString() + "Animation";
                case Const.ScoreBookResult.Infield_hit:
                case Const.ScoreBookResult.Bunt_success:
                case Const.ScoreBookResult.Steal_success:
                case Const.ScoreBookResult.Steal_third_success:
                case Const.ScoreBookResult.Double_steal_success:
                case Const.ScoreBookResult.Safety_bunt_success:
                case Const.ScoreBookResult.Touch_up_success:
                case Const.ScoreBookResult.Back_home_success:
                // Back_home_fail is grouped with the successes here, and GetColor groups it the
                // same way.
                case Const.ScoreBookResult.Back_home_fail:
                    return "Text_" + Const.ScoreBookResult.Hit_single.ToString() + "Animation";
                default:
                    return "Text_NegativeAnimation";
            }
        }

        /// <summary>
        /// The listed results get the "game_result_hit" color, and any other code, including ones
        /// added to the enum later, gets "game_result_error".
        /// </summary>
        public static Color GetColor(this Const.ScoreBookResult resultCode)
        {
            switch (resultCode)
            {
                case Const.ScoreBookResult.Hit_single:
                case Const.ScoreBookResult.Hit_double:
                case Const.ScoreBookResult.Hit_triple:
                case Const.ScoreBookResult.Homerun:
                case Const.ScoreBookResult.Infield_hit:
                case Const.ScoreBookResult.Homerun_with_fine_play:
                case Const.ScoreBookResult.Bunt_success:
                case Const.ScoreBookResult.Steal_success:
                case Const.ScoreBookResult.Steal_third_success:
                case Const.ScoreBookResult.Double_steal_success:
                case Const.ScoreBookResult.Safety_bunt_success:
                case Const.ScoreBookResult.Touch_up_success:
                case Const.ScoreBookResult.Back_home_success:
                case Const.ScoreBookResult.Back_home_fail:
                    return ColorSelector.GetColorByName("game_result_hit");
                default:
                    return ColorSelector.GetColorByName("game_result_error");
            }
        }
    }
}
