/*
 * Turns game values such as ids, counts, enum members and ranks into sprite and atlas names by
 * plugging them into fixed prefixes, often with zero-padding. Enum-based names use the member name
 * run through StringUtil.CamelToSnake, so the asset names are tied to the enum spellings. The
 * class keeps no state of its own. Only the stamina lookup reads master data, and its result also
 * picks the infirmary background. Values that have no mapped case get a fallback, which depending
 * on the method is null, an empty string or a default name.
 */
using System;
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public static class SpriteNameUtil
{
	public const string ThumbCoinSpriteName = "thumb_item_coin";
	public const string ThumbGoldSpriteName = "thumb_item_gold_1";
	public const string ThumbItemAtlasName = "item_other_thumbs_0";
	public const string ThumbGachaPointSpriteName = "thumb_item_gacha";
	public const string ThumbGachaVoucherSpriteName = "thumb_item_gacha_voucher";
	public const string ThumbMedalSpriteName = "thumb_item_medal_3";
    public const string WindowBackgroundSpriteName = "window_bg_panel";
    public const string trophyBaseAtlasName = "trophy_base_0";
    public const string trophyBeltAtlasName = "trophy_belt_0";
    public const string trophyTeamAtlasName = "trophy_team_0";

	/// <summary>
	/// Walks the stamina status entries in list order and returns the type of the first entry whose
	/// inclusive min..max range contains stamina, so the first of any overlapping ranges wins. Null
	/// entries are skipped. If the list is null or nothing matches, the result is 1.
	/// </summary>
	public static int GetStaminaIconNumber(int stamina)
	{
		var stamina_list = MasterDataManager.GetStaminaStatusData();

		if (stamina_list != null)
		{
			foreach (var stamina_status in stamina_list)
			{
				if (stamina_status == null) continue;
                if (stamina_status.min <= stamina && stamina <= stamina_status.max)
				{
					return stamina_status.type;
				}
			}
		}

		return 1;
	}

	public static string GetStaminaIconSpriteName(int iconSize, int stamina)
	{
		// For example, icon size 2 with a stamina that falls in a type-3 range gives
		// "icon_stamina_2_3".
		return string.Format("icon_stamina_{0}_{1}", iconSize, GetStaminaIconNumber(stamina));
	}

	public static string GetPositionIconSpriteName(int iconSize, DefencePosition position)
	{
		// D2 pads the enum's numeric value to two digits, so a position with value 3 at size 1
		// gives "icon_position_1_03". Values of 100 or more keep all their digits.
		return string.Format("icon_position_{0}_{1:D2}", iconSize, (int)position);
	}

    public static string GetPositionTypeIconSpriteName(int iconSize, FieldingPositionType positionType)
    {
        // Unlike the position icon, the numeric value here is not padded.
        return string.Format("icon_positiontype_{0}_{1}", iconSize, (int)positionType);
    }

	public static string GetOrderIconSpriteName(int iconSize, int order)
	{
		return string.Format("icon_order_{0}_{1:D2}", iconSize, order);
	}

    public static string GetLeagueIcon(int id)
    {
        // D3 pads to three digits, so id 7 gives "league_icon_007".
        return string.Format("league_icon_{0:D3}", id);
    }

    public static string GetLeagueSmallIcon(int id)
    {
        return string.Format("league_icon_small_{0:D3}", id);
    }

	// リーグ選択ページ
    public static string GetLeagueSelectButtonSpriteName(int id)
    {
        return string.Format("league_btn_{0}", id);
    }
	// ファーム用リーグ選択ページ
	public static string GetFarmLeagueSelectButtonSpriteName(int id)
    {
        return string.Format("league_btn_{0}_farm", id);
    }

    public static string GetListCharaThumbName(int id)
    {
        // The custom "000" format pads non-negative ids to three digits, the same as D3.
        return string.Format("list_chara_thumb_{0:000}", id);
    }

    public static string GetItemIconName(int imageNumber)
    {
        // D5 pads to five digits, so image number 42 gives "icon_item_00042". The thumb and
        // multi-item thumb names below use the same padding.
        return string.Format("icon_item_{0:D5}", imageNumber);
    }

    public static string GetItemThumbName(int imageNumber)
    {
        return string.Format("thumb_item_{0:D5}", imageNumber);
    }
    
    public static string GetMultiItemThumbName(int imageNumber)
    {
        return string.Format("thumb_multi_item_{0:D5}", imageNumber);
    }
    
    public static string GetCardItemThumbName(int imageNumber)
    {
        // The card name is not padded, unlike the other item thumbs.
        return string.Format("card_{0}", imageNumber);
    }

    public static string GetGameItemSortTypeSpriteName(SortType type)
    {
        // The sort type's member name becomes the suffix. Renaming an enum member therefore
        // changes which sprite is requested.
        var enumName = StringUtil.CamelToSnake(Enum.GetName(typeof(SortType), type));
        return string.Format("btn_sort_type_txt_{0}", enumName);
    }
    
    public static string GetGameItemSortOrderSpriteName(SortOrder order)
    {
        var enumName = StringUtil.CamelToSnake(Enum.GetName(typeof(SortOrder), order));
        return string.Format("sort_order_icon_{0}", enumName);
    }
    
    public static string GetSortTypeSpriteName(SortType type)
    {
        // Uses the same name conversion as GetGameItemSortTypeSpriteName, but with the
        // "btn_sort_txt_" prefix.
        var enumName = StringUtil.CamelToSnake(Enum.GetName(typeof(SortType), type));
        return string.Format("btn_sort_txt_{0}", enumName);
    }

	public static string GetGoldIconName(int amount){
		// Thresholds are checked from the highest down and each is inclusive: 5000 and up gives 5,
		// 3000–4999 gives 4, 1000–2999 gives 3, 500–999 gives 2, and anything lower, including
		// negative amounts, falls to the base gold thumb. For example, 3000 gives
		// "thumb_item_gold_4".
		if(amount >= 5000){ 
			return "thumb_item_gold_5";
		}else if(amount >= 3000){
			return "thumb_item_gold_4";
		}else if(amount >= 1000){
			return "thumb_item_gold_3";
		}else if(amount >= 500){
			return "thumb_item_gold_2";
		}else{
			return ThumbGoldSpriteName;
		}
	}

    public static string GetStampName(int id)
    {
        return string.Format("stamp_{0:D4}", id);
    }

    public static string NumToOrdinal(int num)
    {
        // Only 1, 2 and 3 are mapped. Every other number returns null, which callers must handle.
        switch (num)
        {
            case 1: return "first";
            case 2: return "second";
            case 3: return "third";
        }
        return null;
    }

    public static readonly string serialCampaignBanner = "banner";
    public static readonly string serialCampaignHeader = "header";
    public static string GetSerialCampaignAtlasName(int serialId)
    {
        return string.Format("serial_{0}", serialId);
    }

    public static readonly string commonSerialCampaignBanner = "banner";
    public static string GetCommonSerialCampaignAtlasName(int commonSerialCampaignId)
    {
        // The campaign id sits between a fixed prefix and the "Atlas" suffix, so id 5 gives
        // "common_serial_campaign_asset_bundle_view_5Atlas".
        return string.Format ("common_serial_campaign_asset_bundle_view_{0}Atlas", commonSerialCampaignId);
    }

    public static string GetWishPositionIconSpriteName(WishPosition position)
    {
        var enumName = default(string);
        // Catcher, the outfield and the pitching roles each get their own snake-case name. The
        // four infield positions share "infield". Any other value leaves enumName null, and the
        // method returns null instead of a name.
        switch (position)
        {
            case WishPosition.Catcher:
            case WishPosition.Left:
            case WishPosition.Center:
            case WishPosition.Right:
            case WishPosition.Starter:
            case WishPosition.Relief:
            case WishPosition.Closer:
                enumName = StringUtil.CamelToSnake(position.ToString());
                break;
            case WishPosition.First:
            case WishPosition.Second:
            case WishPosition.Third:
            case WishPosition.Short:
                enumName = "infield";
                break;
        }
        if (enumName == null) { return null; }
        return string.Format("position_thumb_{0}", enumName);
    }

    /// <summary>
    /// 能力の画像
    /// 通常画像の画像を使用している。
    /// </summary>
    /// <returns>The ability icon.</returns>
    /// <param name="ability">Ability.</param>
    public static string GetAbilityIcon(AbilityType ability)
    {
        return string.Format("ability_icon_{0}", StringUtil.CamelToSnake(ability.ToString()));
    }

    /// <summary>
    /// ソートタイプから能力の画像を取る
    /// </summary>
    /// <returns>The ability icon.</returns>
    /// <param name="sortType">Sort type.</param>
    public static string GetAbilityIcon(SortType sortType)
    {
        // Shares the "ability_icon_" prefix with the AbilityType overload, so it only finds a
        // sprite when the sort type's member name converts to an existing ability icon name.
        return string.Format("ability_icon_{0}", StringUtil.CamelToSnake(sortType.ToString()));
    }

    public static string GetStatusIcon(AbilityType ability)
    {
        return string.Format("status_icon_{0}", StringUtil.CamelToSnake(ability.ToString()));
    }
    public static string GetAbilityName(AbilityType ability)
    {
        return string.Format("status_txt_{0}", StringUtil.CamelToSnake(ability.ToString()));
    }

	public static string GetTeamMultiRaidFace(TeamMultiRaidLargeData teamMultiRaid) {
		// Joins the multi raid character id with the value of GetFaceStatus. A character id of 12
		// and a face status of 2 would give "thumb_12_2".
		return string.Format("thumb_{0}_{1}",
			teamMultiRaid.multiRaid.GetAttrsData().characterId,
			teamMultiRaid.GetFaceStatus());
	}

	public static string GetTeamCorpsBossFace(TeamCorpsRaidEnemyData corpsBoss) {
		// Same pattern as the multi raid face, but keyed by the enemy's NPC id.
		return string.Format("thumb_{0}_{1}",
			corpsBoss.enemyData.npcData.id,
			corpsBoss.GetFaceStatus());
	}

    // region for canvas
    public static string GetTrophyBaseSpriteName(int leagueId, long rank)
    {
        // Rank 1 gives gold, and every other rank, including 0 or negative ranks, gives silver.
        // The colour comes before the league id, so league 4 at rank 2 gives
        // "trophy_base_silver_4".
        return string.Format("trophy_base_{0}_{1}", 
            (rank == 1)?"gold":"silver",
            leagueId);
    }

    public static string GetTrophyBeltSpriteName(long trophyId)
    {
        return string.Format("trophy_belt_{0}", trophyId);
    }
    public static string GetTrophyTeamSpriteName(long trophyId)
    {
        return string.Format("trophy_team_{0}", trophyId);
    }

    public static string GetTrophyDetailTrophyNameBackground(long rank)
    {
        // Uses the same rank rule: only rank 1 is gold.
        return string.Format("title_detail_ttl_bg_{0}", 
            (rank == 1)?"gold":"silver");
    }

    public static string GetTrophyDetailLeagueNameBackground(int leagueId)
    {
        return string.Format("title_detail_ttl_league_{0}", 
            leagueId);
    }

    public static string GetTrophyFrame(long rank)
    {
        //prof_img_title_gold
        //prof_img_title_silver

        return string.Format("prof_img_title_{0}", 
                             (rank == 1)?"gold":"silver");
    }
    // endregion for canvas

    public static string GetActivityCharacterIconSpriteName(long characterId)
    {
        // D3 pads the long id as well, so character 9 gives "activity_list_icon_009".
        return "activity_list_icon_" + string.Format("{0:D3}", characterId);
    }

	public enum ColorType {
		Default,
		Blue,
		Pink,
		Yellow,
	}

	public static string GetColorSuffix(ColorType colorType) {
		// Default and any unmapped value return an empty suffix, which leaves the base sprite name
		// unchanged.
		switch(colorType) {
		case ColorType.Blue:
			return "_blue";
		case ColorType.Pink:
			return "_pink";
		case ColorType.Yellow:
			return "_yellow";
		}
		return string.Empty;
	}

	public static string GetSortOrderSuffix(SortOrder order) {
		// Any order other than ascending or descending returns an empty suffix.
		switch (order) {
		case SortOrder.Ascending:
			return "_asc";
		case SortOrder.Descending:
			return "_desc";
		}
		return string.Empty;
	}

    public static string GetAvatarIconSpriteName(long avatarId)
    {
        return string.Format("icon_member_{0:000}", avatarId);
    }

    public static string GetCutieIconSpriteName(long cutieId)
    {
        return string.Format("icon_cutie_{0:000}", cutieId);
    }

	public static readonly string CutieButtonNormalSpritePrefix = "cutie_normal_";
	public static readonly string CutieButtonBadSpritePrefix = "cutie_bad_";
	public static readonly string CutieButtonClearSpritePrefix = "cutie_clear_";

    public static string GetPracticeStageIconName(int stageId)
    {
        // The stage id is appended without padding.
        return "map_thumb_" + stageId;
    }

	public static string GetPracticeStzageDefaultFierceStageIconName() {
		return "map_thumb_default_cheer";
	}

	public static string GetFishingStageIconName(bool isBoss) {
		return isBoss ? "fishing_thumb_boss" : "fishing_thumb_normal";
	}

    // コース評価遷移先プレイヤー一覧ページのキャンペーンタイトル
    public static readonly string rankImprovementPracticeList = "rank_improvement_practice_list";

	public static string GetInfirmaryPlayerBackground(int staminaIconNumber) {
		return string.Format("chara_bg_{0}", staminaIconNumber);
	}

	public static string GetMiniGameCutinActionResult(MiniGameAnimationController.ActionResultType actionResultType)
    {
        // Each hit direction shares "txt_hit", and every homerun variant, plain or precision,
        // shares "txt_homerun". Unlisted results fall back to "txt_miss", the same as Miss.
        switch (actionResultType)
        {
            case MiniGameAnimationController.ActionResultType.Miss: return "txt_miss";
            case MiniGameAnimationController.ActionResultType.Ball: return "txt_ball";
            case MiniGameAnimationController.ActionResultType.HitLeft: return "txt_hit";
            case MiniGameAnimationController.ActionResultType.HitCenter: return "txt_hit";
            case MiniGameAnimationController.ActionResultType.HitRight: return "txt_hit";
            case MiniGameAnimationController.ActionResultType.HomerunLeft: return "txt_homerun";
            case MiniGameAnimationController.ActionResultType.HomerunCenter: return "txt_homerun";
            case MiniGameAnimationController.ActionResultType.HomerunRight: return "txt_homerun";
			case MiniGameAnimationController.ActionResultType.PrecisionHomerunLeft: return "txt_homerun";
			case MiniGameAnimationController.ActionResultType.PrecisionHomerunCenter: return "txt_homerun";
			case MiniGameAnimationController.ActionResultType.PrecisionHomerunRight: return "txt_homerun";
			case MiniGameAnimationController.ActionResultType.StrikeExcellent: return "txt_strike_excellent";
			case MiniGameAnimationController.ActionResultType.StrikeGood: return "txt_strike_good";
			case MiniGameAnimationController.ActionResultType.Good: return "txt_good";
			case MiniGameAnimationController.ActionResultType.Excellent: return "txt_excellent";
			case MiniGameAnimationController.ActionResultType.MissHit: return "txt_miss_hit";
		}
        return "txt_miss";
    }

    public static string GetRareZakoIconName(CorpsEnemySpecialityData.Type type)
    {
        // Unlisted types return an empty string rather than null.
        switch (type) {
        case CorpsEnemySpecialityData.Type.BattlePointRatio:         return "icon_rare_zako_battle_point_ratio";
        case CorpsEnemySpecialityData.Type.AbilityPointRatio:        return "icon_rare_zako_ability_point_ratio";
        case CorpsEnemySpecialityData.Type.DropItemQuantity:         return "icon_rare_zako_drop_item_quantity";
        case CorpsEnemySpecialityData.Type.RarityRatio:              return "icon_rare_zako_rarity_ratio";
        case CorpsEnemySpecialityData.Type.BossAppearanceRatio:      return "icon_rare_zako_boss_appearance_ratio";
        case CorpsEnemySpecialityData.Type.KnockDownPointRatio:      return "icon_rare_zako_knock_down_point_ratio";
        }
		return string.Empty;
    }

	public static string GetGameInfirmaryIconName(int infirmaryCount) {
		var iconName = "icon_hokensihtsu";
		// A count of zero or less appends "_grayout". Any positive count uses the normal icon. The
		// yell icon below follows the same rule.
		return infirmaryCount <= 0 ? iconName + "_grayout" : iconName;
	}

	public static string GetGameYellIconName(int yellCount) {
		var iconName = "yell_icon";
		return yellCount <= 0 ? iconName + "_grayout" : iconName;
	}

	public static string GetPersonalityIconName(int personalityId) {
		return "personality_" + personalityId;
	}

	public static string GetTeamTopBackgroundName(int imageNumber) {
		// Pads to two digits, so image 3 gives "team_top_background_03".
		return string.Format("team_top_background_{0:00}", imageNumber);
	}

	public static string GetWishBattingNumberIconSpriteName(int imageNumber) {
		// The number is not padded, unlike the two-digit order icons.
		return string.Format("position_thumb_order_{0}", imageNumber);
	}
}
