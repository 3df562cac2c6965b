/*
 * Names where a Unity asset can be loaded from: an asset bundle name, the asset's name inside that
 * bundle, and, for a few assets, a path under Resources. Static factory methods build these names
 * from ids, enum values, data records or localized format strings, and every factory goes through
 * the one private constructor, which falls back to the bundle name when no asset name is given.
 * Values are read-only after construction. Equality and hashing look only at the bundle and asset
 * names, so two values that differ only in their Resources path count as the same asset in
 * comparisons and hashed collections.
 */
using System;
using System.IO;
using Obtero.Models.Data;
using Beltelio.Util;
using UnityEngine;

namespace Obtero.Assets
{
    /// <summary>
    /// Being a struct, a variable of this type is never null; the "no asset" case is the all-null
    /// default held in None.
    /// </summary>
    internal struct AssetInfo
    {
        /// <summary>
        /// Identifies the bundle to load. The asset name below selects an entry inside it and,
        /// after the constructor runs, is non-null whenever this is non-null.
        /// </summary>
        private readonly string _assetBundleName;
        private readonly string _assetName;
        /// <summary>
        /// Only FromResourcesPath, FromCharacterId and GetTipAtlas set this; every other factory
        /// leaves it null. It takes no part in Equals or GetHashCode.
        /// </summary>
        private readonly string _resourcesPath;

        /// <summary>
        /// new on a struct with no arguments gives the default value and skips the private
        /// constructor, so all three fields stay null here and the asset name is not filled in from
        /// the bundle name.
        /// </summary>
        public static readonly AssetInfo None = new AssetInfo();

        /// <summary>
        /// Every factory funnels through here, so the fallback on the next lines applies to all of
        /// them: leaving the asset name out, or passing null, gives an asset named after its
        /// bundle. For example, new AssetInfo("icon_cutie") has bundle and asset both "icon_cutie".
        /// </summary>
        private AssetInfo(string assetBundleName, string assetName = null, string resourcesPath = null)
        {
            this._assetBundleName = assetBundleName;
            this._assetName = assetName ?? assetBundleName;
            this._resourcesPath = resourcesPath;
        }

        public string AssetBundleName
        {
            get { return this._assetBundleName; }
        }

        public string AssetName
        {
            get { return this._assetName; }
        }

        public string ResourcesPath
        {
            get { return this._resourcesPath; }
        }

        /// <summary>
        /// The bundle comes from the proxy's mapping of the full path, the asset name is the last
        /// path segment, and the original path is kept for Resources loading. For example,
        /// "A/B/foo" gives asset name "foo". Path.GetFileName returns null for a null path, and the
        /// constructor then makes the asset name equal to the bundle name.
        /// </summary>
        public static AssetInfo FromResourcesPath(string path)
        {
            var assetBundleName = ObteroAssetBundleProxy.MapResourcePathToAssetBundleName(path);
            var assetName = Path.GetFileName(path);

            return new AssetInfo(assetBundleName, assetName, path);
        }

        /// <summary>
        /// The item type switch runs first and returns for every type it handles, so the category
        /// is only consulted for types not listed there. The eight equipment types each get a
        /// per-image bundle, zero-padded to five digits, with the sprite name utility choosing the
        /// asset inside it. For example, Bat with image 3 gives bundle "bat_00003". The two cutie
        /// types share fixed bundles whatever the image number.
        /// </summary>
        public static AssetInfo GetThumbAssetInfo(ItemData.Category itemCategory, ItemBase.ItemType itemType, int imageNumber)
        {
            switch (itemType)
            {
                case ItemBase.ItemType.Glove:
                    return new AssetInfo(
                        assetBundleName: string.Format("glove_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Bat:
                    return new AssetInfo(
                        assetBundleName: string.Format("bat_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Spike:
                    return new AssetInfo(
                        assetBundleName: string.Format("spike_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Cap:
                    return new AssetInfo(
                        assetBundleName: string.Format("cap_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                // The Face type maps to the "glasses_" bundle prefix, not to one named after the
                // type.
                case ItemBase.ItemType.Face:
                    return new AssetInfo(
                        assetBundleName: string.Format("glasses_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Belt:
                    return new AssetInfo(
                        assetBundleName: string.Format("belt_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Uniform:
                    return new AssetInfo(
                        assetBundleName: string.Format("uniform_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.Emblem:
                    return new AssetInfo(
                        assetBundleName: string.Format("emblem_{0:D5}", imageNumber),
                        assetName: SpriteNameUtil.GetItemThumbName(imageNumber)
                    );
                case ItemBase.ItemType.CutieGrowth:
                    return new AssetInfo("item_cutie_growth_thumbs_0");
                case ItemBase.ItemType.CutieCure:
                    return new AssetInfo("item_cutie_cure_thumbs_0");
            }

            // Reached only for item types not handled above. Any category not listed falls to the
            // shared "other" bundle instead of throwing.
            switch (itemCategory)
            {
                case ItemData.Category.RecoveryItem:
                    return new AssetInfo("item_recovery_thumbs_0");
                case ItemData.Category.CardItem:
                    return new AssetInfo("item_card_thumbs_0");
                case ItemData.Category.EventItem:
                    return new AssetInfo("item_event_thumbs_0");
                // These two categories share one rule. The bundle is named by the sprite name
                // utility for the image number, and the asset name defaults to that same name.
                case ItemData.Category.CollectionItem:
                case ItemData.Category.GachaTicket:
                    return new AssetInfo(SpriteNameUtil.GetItemThumbName(imageNumber));
                case ItemData.Category.RaidTicket:
                    return new AssetInfo("item_raid_ticket_thumbs_0");
                default:
                    return new AssetInfo("item_other_thumbs_0");
            }
        }

        public static AssetInfo GetThumbAssetInfo(ShopMultiItemLargeData shopMultiItem)
        {
            // The bundle name comes from the image number of the shop record, so a null record
            // throws before any name is built.
            return new AssetInfo(SpriteNameUtil.GetMultiItemThumbName(shopMultiItem.GetImageNumber()));
        }

        public static AssetInfo GetItemIconAssetInfo()
        {
            return new AssetInfo("item_icon_0");
        }


        /// <summary>
        /// Both the bundle name and the asset name are the id padded to three digits, and the id
        /// also fills the directory part of the Resources path. For example, id 7 gives path
        /// "Atlases/CharacterPicture/character_picture_007/character_picture_007". Ids of 1000 or
        /// more are not cut down, so they give four or more digits.
        /// </summary>
        public static AssetInfo FromCharacterId(int characterId)
        {
            var atlasName = string.Format("character_picture_{0:000}", characterId);
            var path = string.Format("Atlases/CharacterPicture/character_picture_{0:000}/" + atlasName, characterId);
            var assetInfo = new AssetInfo(atlasName, atlasName, path);
            return assetInfo;
        }

        public static AssetInfo FromPracticeStageForThumb(int practiceStage)
        {
            return new AssetInfo("practice_stage_thumbs");
        }

        public static AssetInfo FromPracticeStage(int practiceStage)
        {
            var atlasName = string.Format("practice_stage_{0}", practiceStage);
            var assetInfo = new AssetInfo(atlasName);
            return assetInfo;
        }

        /// <summary>
        /// One bundle per raid holds several face atlases. The asset name picks one by the face
        /// type's enum member name in lower case, so renaming an enum member changes which asset is
        /// requested. FromRaidFaceIcon below reads the "_icon" entry from the same bundle.
        /// </summary>
        public static AssetInfo FromRaidFace(int raidId, Const.RaidFaceType faceType)
        {
            var bundleName = string.Format("minigame_raid_face_{0}", raidId);
            var atlasName = string.Format("raid_face_{0}_{1}", raidId, faceType.ToString().ToLower());
            var assetInfo = new AssetInfo(bundleName, atlasName);
            return assetInfo;
        }

		/// <summary>
		/// For example, raid 4 gives bundle "minigame_raid_face_4" and asset "raid_face_4_icon",
		/// the same bundle that FromRaidFace uses.
		/// </summary>
		public static AssetInfo FromRaidFaceIcon(int raidId)
		{
			var bundleName = string.Format("minigame_raid_face_{0}", raidId);
			var atlasName = string.Format("raid_face_{0}_icon", raidId);
			var assetInfo = new AssetInfo(bundleName, atlasName);
			return assetInfo;
		}

        public static AssetInfo FromMinigameBackground(int backgroundId)
        {
            var bundleName = string.Format("minigame_raid_bg_{0}", backgroundId);
            return new AssetInfo(bundleName);
        }

        public static AssetInfo FromMinigameStageBackground(int backgroundId)
        {
            var bundleName = string.Format("minigame_stage_bg_{0}", backgroundId);
            return new AssetInfo(bundleName);
        }

        /// <summary>
        /// Unlike FromRaidFace, the face type is a string and is inserted as given, with no change
        /// of case.
        /// </summary>
        public static AssetInfo FromDerbyFace(int derbyId, string faceType)
        {
            var bundleName = string.Format("minigame_derby_face_{0}", derbyId);
            var atlasName = string.Format("derby_face_{0}_{1}", derbyId, faceType);
            var assetInfo = new AssetInfo(bundleName, atlasName);
            return assetInfo;
        }

        public static AssetInfo ExtraIncentiveHeader(string assetName)
        {
            return new AssetInfo(assetName);
        }

        public static AssetInfo FormEventAssetBundleView(int eventId)
        {
            var assetName = string.Format("event_asset_bundle_view_{0}", eventId);
            var assetInfo = new AssetInfo(assetName);
            return assetInfo;
        }

        public static AssetInfo FromCommonSerialCampaignId(int eventId)
        {
            var assetName = string.Format("common_serial_campaign_asset_bundle_view_{0}", eventId);
            var assetInfo = new AssetInfo(assetName);
            return assetInfo;
        }

        public static AssetInfo FormGroundCharaButton(int eventId)
        {
            var assetName = string.Format("ground_chara_button_{0}", eventId);
            var assetInfo = new AssetInfo(assetName);
            return assetInfo;
        }

        public static AssetInfo FromMultiRaidFace(int multiRaidCharacterId)
        {
            var atlasName = string.Format("multi_raid_thumb_{0}", multiRaidCharacterId);
            var assetInfo = new AssetInfo(atlasName);
            return assetInfo;
        }

        public static AssetInfo FromPracticeDerbyFace(int stageId)
        {
            var atlasName = string.Format("practice_derby_thumb_{0}", stageId);
            var assetInfo = new AssetInfo(atlasName);
            return assetInfo;
        }

        public static AssetInfo FromEventTeamMultiRaid(int eventId)
        {
            var bundleName = string.Format("event_team_multi_raid_atlas_{0}", eventId);
            return new AssetInfo(bundleName);
        }

        /// <summary>
        /// The bundle comes from the fish record's image number, not from a fish id, and a null
        /// record throws.
        /// </summary>
        public static AssetInfo FromFish(FishLargeData fishData)
        {
            var atlasName = string.Format("fish_{0}", fishData.imageNumber);
            return new AssetInfo(atlasName);
        }

        public static AssetInfo FromCutInAnimation(string bundleName)
        {
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetActivityListIconAssetInfo()
        {
            return new AssetInfo("activity_list_icon");
        }

        public static AssetInfo GetAvatarIconAssetInfo()
        {
            return new AssetInfo("icon_member_l");
        }

        public static AssetInfo GetCutieIconAssetInfo()
        {
            return new AssetInfo("icon_cutie");
        }

        public static AssetInfo GetListCharaThumbAssetInfo()
        {
            return new AssetInfo("list_character_thumb");
        }

        /// <summary>
        /// The cutie id is padded to three digits, so id 5 gives "cutie_005", used as both bundle
        /// and asset name.
        /// </summary>
        public static AssetInfo FromCutieId(int cutieId)
        {
            var atlasName = string.Format("cutie_{0:000}", cutieId);
            return new AssetInfo(atlasName);
        }

        /// <summary>
        /// The bundle name is taken straight from the banner record. If that field is null, the
        /// result equals None, because the asset name fallback copies the null.
        /// </summary>
        public static AssetInfo FromShopTopBanner(BannerLargeData banner)
        {
            var bundleName = banner.assetbundleName;
            return new AssetInfo(bundleName);
        }

        public static AssetInfo FromEventPopup(string bundleName)
        {
            return new AssetInfo(bundleName);
        }

        public static AssetInfo FromExplanationName(string name)
        {
            var bundleName = string.Format("explanation_{0}", name);
            return new AssetInfo(bundleName);
        }

        public static AssetInfo FromPracticeListThumbnail()
        {
            return new AssetInfo("practice_list_thumbnail");
        }

        public static AssetInfo FromPracticeCorpsStageThumb(int eventId)
        {
            var bundleName = string.Format("practice_corps_stage_thumb_{0}", eventId);
            return new AssetInfo(bundleName);
        }

        /// <summary>
        /// The format pattern is read from the localization table under a fixed key, and the event
        /// id is placed into that pattern. Changing the table entry therefore changes which bundle
        /// is requested, without any code change.
        /// </summary>
        public static AssetInfo FromEventUniqueUIAtlas(int eventId)
        {
            return new AssetInfo(string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), eventId));
        }

        /// <summary>
        /// These default atlases are also named by localization entries, here used as literal
        /// bundle names with no formatting.
        /// </summary>
        public static AssetInfo GetDefaultSingleRaidUniqueUIAtlas()
        {
            return new AssetInfo(Localization.instance.Get("event_unique_ui_atlas_single_raid_default_name"));
        }

        public static AssetInfo GetDefaultDungeonUniqueUIAtlas()
        {
            return new AssetInfo(Localization.instance.Get("event_unique_ui_atlas_dungeon_default_name"));
        }

        public static AssetInfo GetDefaultMeteorUniqueUiAtlas()
        {
            return new AssetInfo(Localization.instance.Get("event_unique_ui_atlas_meteor_default_name"));
        }

        public static AssetInfo GetMeteorItemAtlasInfo(int eventId)
        {
            var bundleName = string.Format("meteor_item_atlas_{0}", eventId);
            var assetInfo = new AssetInfo(bundleName);
            return assetInfo;
        }

        public static AssetInfo GetMeteorItemBossAtlasInfo(int eventId)
        {
            var bundleName = string.Format("meteor_item_boss_atlas_{0}", eventId);
            var assetInfo = new AssetInfo(bundleName);
            return assetInfo;
        }

        public static AssetInfo GetMeteorItemBossAddtiveAtlasInfo(int eventId)
        {
            var bundleName = string.Format("meteor_item_boss_addtive_atlas_{0}", eventId);
            var assetInfo = new AssetInfo(bundleName);
            return assetInfo;
        }

        /// <summary>
        /// The weather enum member's name in lower case forms the suffix, and the same rule is used
        /// by the five background factories that follow. Renaming a WeatherAttribute member changes
        /// every bundle name built from it.
        /// </summary>
        public static AssetInfo GetGameWaitingInningBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("game_waiting_inning_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetGameResultWinBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("game_result_win_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetGameResultDrawBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("game_result_draw_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetGameMainBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("game_main_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetGameMainWaveBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("game_main_wave_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetKoshienOpeningBg(Const.WeatherAttribute weather)
        {
            var bundleName = string.Format("koshien_opening_bg_{0}", weather.ToString().ToLower());
            return new AssetInfo(bundleName);
        }

        /// <summary>
        /// A missing book record falls back to a fixed default bundle rather than throwing. The
        /// three factories below follow the same rule, each with its own default.
        /// </summary>
        public static AssetInfo GetExperienceAndBattlePointUpAssetInfo(EventAssetBundleBookData assetBundleBookData)
        {
            var bundleName = assetBundleBookData == null ? "showdown_experience_and_battle_point_up_1" : assetBundleBookData.assetbundleName;
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetRankImprovementAssetInfo(EventAssetBundleBookData assetBundleBookData)
        {
            var bundleName = assetBundleBookData == null ? "fishing_rank_improvement_1" : assetBundleBookData.assetbundleName;
            return new AssetInfo(bundleName);
        }

        public static AssetInfo GetFishingBossAssetInfo(EventAssetBundleBookData assetBundleBookData)
        {
            if (assetBundleBookData == null)
            {
                return new AssetInfo("event_asset_bundle_book_fishing_boss_1");
            }

            return new AssetInfo(assetBundleBookData.assetbundleName);
        }

        public static AssetInfo GetFishingBackgroundAssetInfo(EventAssetBundleBookData assetBundleBookData)
        {
            if (assetBundleBookData == null)
            {
                return new AssetInfo("event_asset_bundle_book_fishing_background_1");
            }

            return new AssetInfo(assetBundleBookData.assetbundleName);
        }

        public static AssetInfo GetDataTransferSendMailText()
        {
            return new AssetInfo("text_data_transfer_send_mail");
        }

        public static AssetInfo GetNeighborNoteIcon(int neighborId)
        {
            return new AssetInfo("neighbor_note_icon");
        }

        /// <summary>
        /// Every background id shares the same asset name inside its own bundle, so these values
        /// differ only in bundle name and still compare as unequal.
        /// </summary>
        public static AssetInfo GetDuelNpcTeamboardBackground(int backgroundId)
        {
            var bundleName = string.Format("background_duel_npc_team_board_{0}", backgroundId);
            return new AssetInfo(bundleName, "DuelNpcTeamboardBackgroundCompressedAtlas");
        }

        public static AssetInfo GetUserAgreementText()
        {
            return new AssetInfo("text_user_agreement_android");
        }

        public static AssetInfo GetSpecifiedCommercialTransactionsText()
        {
            return new AssetInfo("text_specified_commercial_transactions_android");
        }

        public static AssetInfo GetPaymentServicesActText()
        {
            return new AssetInfo("text_payment_services_act");
        }

        public static AssetInfo GetHelpSectionText(int helpSectionId)
        {
            return new AssetInfo(string.Format("text_help_section_{0}", helpSectionId));
        }

        public static AssetInfo GetFriendshipEpisodeText(int episodeId)
        {
            return new AssetInfo(string.Format("text_friendship_episode_{0}", episodeId));
        }

        public static AssetInfo GetKoshienWinningTeamFriendshipEpisodeText(int episodeId)
        {
            return new AssetInfo(string.Format("text_koshien_winning_team_friendship_episode_{0}", episodeId));
        }

        public static AssetInfo GetCreditText()
        {
            return new AssetInfo("text_credit");
        }

        public static AssetInfo GetCopyrightText()
        {
            return new AssetInfo("text_copyright_android");
        }

        /// <summary>
        /// The image number is padded to at least two digits, so 3 gives bundle
        /// "team_top_background_03". The asset inside is always the shared compressed atlas name.
        /// </summary>
        public static AssetInfo GetTeamTopBackground(int imageNumber)
        {
            return new AssetInfo(string.Format("team_top_background_{0:00}", imageNumber), "TeamTopBackgroundCompressedAtlas");
        }

        /// <summary>
        /// Passing explicit nulls has the same effect as leaving them out: the asset name falls
        /// back to the bundle name and no Resources path is set. For example, 42 gives
        /// "comic_000042".
        /// </summary>
        public static AssetInfo GetComic(int imageNumber)
        {
            return new AssetInfo(string.Format("comic_{0:000000}", imageNumber), null, null);
        }

        public static AssetInfo GetDungeonEnemyAvatar(int enemyId)
        {
            return new AssetInfo(
                string.Format("dungeon_avatar_{0}", enemyId),
                null,
                null);
        }

        public static AssetInfo CharacterSerifBackgroundOption(string assetName)
        {
            return new AssetInfo(assetName, null, null);
        }

        /// <summary>
        /// This and GetWheelBalloonAtlas point at the same bundle but at different assets, so they
        /// are unequal and hash differently.
        /// </summary>
        public static AssetInfo GetGachaWheelAtlas()
        {
            return new AssetInfo("gacha_wheel_ui", "GachaWheelAtlas");
        }

        public static AssetInfo GetWheelBalloonAtlas()
        {
            return new AssetInfo("gacha_wheel_ui", "GachaWheelBalloonAtlas");
        }

        /// <summary>
        /// The prefab here and the atlas from GetGachaDrawAnimationWheelAtlas are two assets in one
        /// bundle, named from the gacha's wheel image name plus "_animation". A null gacha record
        /// throws.
        /// </summary>
        public static AssetInfo GetGachaDrawAnimationWheelPrefab(GachaData gachaData)
        {
            return new AssetInfo(gachaData.gachaWheelImageName + "_animation", "GachaWheel");
        }

        public static AssetInfo GetGachaDrawAnimationWheelAtlas(GachaData gachaData)
        {
            return new AssetInfo(gachaData.gachaWheelImageName + "_animation", "GachaWheelAnimationAtlas");
        }

        public static AssetInfo GetTipAtlas(int tipId)
        {
            var assetBundleName = string.Format("tips_img_{0:00}", tipId);
            // The padded bundle name is joined in before formatting, and the tip id fills only the
            // directory part, so tip 5 gives "Tips/tips_img_05/tips_img_05".
            var path = string.Format("Tips/tips_img_{0:00}/" + assetBundleName, tipId);
            return new AssetInfo(assetBundleName, assetBundleName, path);
        }

        /// <summary>
        /// The asset name is the bundle name with "Atlas" appended. For example, design 2 gives
        /// bundle "game_result_live_watching_2" and asset "game_result_live_watching_2Atlas".
        /// </summary>
        public static AssetInfo GetGameResultLiveWatchingAtlas(int koshienDesignNumber)
        {
            var bundleName = string.Format("game_result_live_watching_{0}", koshienDesignNumber);

            return new AssetInfo(bundleName, bundleName + "Atlas");
        }

        /// <summary>
        /// Null names hash as 0, so None and other partly null values can be hashed without
        /// throwing. Like Equals, the hash leaves the Resources path out, which keeps equal values
        /// hashing alike.
        /// </summary>
        public override int GetHashCode()
        {
            var bundleHash = _assetBundleName == null ? 0 : _assetBundleName.GetHashCode();
            var nameHash = _assetName == null ? 0 : _assetName.GetHashCode();
            return Hash.Combine(nameHash, bundleHash);
        }

        /// <summary>
        /// The names are compared as exact, case-sensitive strings. A boxed AssetInfo of any other
        /// value returns false, and None equals any value whose bundle and asset names are both
        /// null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is AssetInfo)) return false;
            var other = (AssetInfo) obj;
            return _assetBundleName == other._assetBundleName && _assetName == other._assetName;
        }

        /// <summary>
        /// This goes through the static object.Equals, which boxes both sides and calls the
        /// override above, so == and Equals always agree.
        /// </summary>
        public static bool operator ==(AssetInfo left, AssetInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AssetInfo left, AssetInfo right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// The result is meant for display, as bundle and asset name joined by a slash. The
        /// Resources path is not shown, matching what equality compares.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}/{1}", AssetBundleName, AssetName);
        }
    }
}
