/*
 * Describes a neighbor character: its NPC id, background type, animation bit pattern, name,
 * explanation, growth type and position. Helpers turn these values into sprite names and pick an
 * idle animation at random from the bits set in animationPatternType.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;


namespace Obtero.Models.Data
{
    [Serializable]
    public class NeighborLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        // 背景コンスト
        public enum BackgroundType
        {
            Ground = 1,  // 野外
            Street = 2,  // 街
        }

        [JsonProperty("npc_id")]
        public int npcId;

        [JsonProperty("background_image_type")]
        public int backgroundImageType;

        [JsonProperty("animation_pattern_type")]
        public int animationPatternType;

        [JsonProperty("name")]
        public string name;

        [JsonProperty("explanation")]
        public string explanation;

        [JsonProperty("growth_type")]
        public int growthType;

        [JsonProperty("position")]
        public int position;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Casts the int to BackgroundType and lower-cases its name, so 1 gives parts_photo_ground
        /// and 2 gives parts_photo_street. An undefined value such as 3 prints as its number and
        /// gives parts_photo_3.
        /// </summary>
        public string GetBackgroundSpriteName() {
            return "parts_photo_" + ((BackgroundType)this.backgroundImageType).ToString().ToLower();
        }

        /// <summary>
        /// For npcId 12 this gives neighbor_note_icon_12.
        /// </summary>
        public string GetPortrateSpriteName() {
            return string.Format("neighbor_note_icon_{0}", this.npcId);
        }

        /// <summary>
        /// Index i of this array matches bit i of animationPatternType, so reordering the array
        /// changes which animation each bit selects.
        /// </summary>
        static readonly NpcAvatarAnimation.AnimationName[] _randomAnimationArray = new NpcAvatarAnimation.AnimationName[]{
            NpcAvatarAnimation.AnimationName.CafeIdleJuice,
            NpcAvatarAnimation.AnimationName.CafeIdleCup,
            NpcAvatarAnimation.AnimationName.CafeIdleCake,
            NpcAvatarAnimation.AnimationName.CafeIdleNewsPaper,
            NpcAvatarAnimation.AnimationName.CafeIdleOmletRice
        };

        /// <summary>
        /// 近所データのanimationPatternType情報を元に、
        /// ランダムに近所のアニメーションを返却する
        /// </summary>
        public NpcAvatarAnimation.AnimationName GetAnimationAtRandom()
        {
            var anims = new System.Collections.Generic.List<NpcAvatarAnimation.AnimationName>();

            for (int i = 0; i < _randomAnimationArray.Length; i++) {
                // A set bit i selects entry i. A pattern of 5 (binary 101) gives CafeIdleJuice and
                // CafeIdleCake as candidates. Bits above the fifth are ignored.
                if ((animationPatternType & (1 << i)) > 0) {
                    anims.Add(_randomAnimationArray[i]);
                }
            }
            if (anims.Count > 0) {
                // UnityEngine.Random.Range with int bounds excludes the upper bound, so each
                // candidate index can be picked and none is out of range.
                return anims[UnityEngine.Random.Range(0, anims.Count)];
            }
            // Reached when none of the five low bits is set, for example with a pattern of 0.
            return NpcAvatarAnimation.AnimationName.CafeIdleJuice; // fallback
        }

        #endregion
    }
}
