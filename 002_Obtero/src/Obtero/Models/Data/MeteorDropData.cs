/*
 * Carries one meteor drop as exchanged in JSON: the kind of drop, the meteor subtype, points
 * before and after the ratio, amounts, ability type, fever and cheer data, and a start position
 * for the effect. The drop type is stored as a raw int for serialization and exposed through an
 * enum-typed property. SetAnimationName picks a fragment animation from the drop's column and row,
 * and the two subtype helpers sort boss meteors from the rest.
 */
namespace Obtero.Models.Data
{
    using System;
    using System.Collections.Generic;
    using static Obtero.Const;

    [Serializable]
    public class MeteorDropData
    {
        /// <summary>
        /// Unity and Json.NET both serialize this int, the latter under "int_drop_type"; dropType
        /// is JsonIgnore and only casts to and from it, so any int passes through, even one with no
        /// named Type.
        /// </summary>
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("int_drop_type")]
        private int _dropType;

        [Newtonsoft.Json.JsonProperty("mk")]
        public long mk { get; set; }

        [Newtonsoft.Json.JsonProperty("is_in_fever")]
        public bool isInFever { get; set; }

        /// <summary>
        /// Nullable; the parameterless constructor sets it to 1.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cheer_ratio")]
        public float? cheerRatio { get; set; }

        [Newtonsoft.Json.JsonProperty("players_num")]
        public int friendNum { get; set; }
        
        /// <summary>
        /// ドロップアイテム
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Type dropType { get { return (Type)_dropType; } set { _dropType = (int)value; } }

        /// <summary>
        /// 隕石のサブタイプ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("meteor_type")]
        public MeteorData.MeteorSubType meteorType { get { return _meteorType; } set { _meteorType = value; } }

        /// <summary>
        /// 入手したエキサイトP
        /// </summary>
        [Newtonsoft.Json.JsonProperty("drop_point")]
        public int dropPoint { get { return _dropPoint; } set { _dropPoint = value; } }

        /// <summary>
        /// 入手(減算)したメダル、アイテム、ブラシアビリティ、パワーアビリティの数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("drop_value")]
        public int dropValue { get { return _dropValue; } set { _dropValue = value; } }

        /// <summary>
        /// ドロップされた隕石の破片アニメーションの開始オフセット
        /// </summary>
        [Newtonsoft.Json.JsonProperty("animation_name")]
        public string animationName { get { return _animationName; } set { _animationName = value; } }

        /// <summary>
        /// 入手したアビリティの種類
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ability_type")]
        public AbilityType abilityType { get { return _abilityType; } set { _abilityType = value; } }

        /// <summary>
        /// ドロップされたアイテムの出現演出初期位置 (null なら画面上中央部に出現)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("position")]
        public UnityEngine.Vector3? position { get { return _position; } set { _position = value; } }

        /// <summary>
        /// 比率適用前のエキサイトP
        /// </summary>
        [Newtonsoft.Json.JsonProperty("raw_point")]
        public int rawPoint { get { return _rawPoint; } set { _rawPoint = value; } }

        MeteorData.MeteorSubType _meteorType;

        int _dropPoint;
        int _dropValue;

        string _animationName;

        AbilityType _abilityType;


        UnityEngine.Vector3? _position;

        int _rawPoint;

        /// <summary>
        /// Numbered from 0, so a stored 0 is None and a stored 5 is Ball.
        /// </summary>
        public enum Type
        {
            None,
            BP,
            Coin,
            Ability,
            Goods,
            Ball,
        }

        /// <summary>
        /// Json.NET uses this public parameterless constructor when reading a drop, so these are
        /// the values for any key missing from the JSON; animationName is left null.
        /// </summary>
        public MeteorDropData()
        {
            this.mk = 0;
            this.isInFever = false;
            this.cheerRatio = 1;
            this.friendNum = 0;
            this.meteorType = MeteorData.MeteorSubType.None;
            this.dropType = MeteorDropData.Type.None;
            this.dropPoint = 0;
            this.dropValue = 0;
            this.position = null;
            this.abilityType = AbilityType.None;
            this.rawPoint = 0;
        }

        /// <summary>
        /// Neither position nor animationName is set here, so both stay null.
        /// </summary>
        public MeteorDropData(long mk, bool isInFever , float? cheerRatio, int friendNum, MeteorData.MeteorSubType meteorType, MeteorDropData.Type dropType, int dropPoint, int dropValue, AbilityType abilityType, int rawPoint)
        {
            this.mk = mk;
            this.isInFever = isInFever;
            this.cheerRatio = cheerRatio;
            this.friendNum = friendNum;
            this.meteorType = meteorType;
            this.dropType = dropType;
            this.dropPoint = dropPoint;
            this.dropValue = dropValue;
            this.abilityType = abilityType;
            this.rawPoint = rawPoint;
        }

        /// <summary>
        /// Copies every value except position and animationName, which start null on the copy.
        /// </summary>
        public MeteorDropData(MeteorDropData dropData)
        {
            this.mk = dropData.mk;
            this.isInFever = dropData.isInFever;
            this.cheerRatio = dropData.cheerRatio;
            this.friendNum = dropData.friendNum;
            this.meteorType = dropData.meteorType;
            this.dropType = dropData.dropType;
            this.dropPoint = dropData.dropPoint;
            this.dropValue = dropData.dropValue;
            this.abilityType = dropData.abilityType;
            this.rawPoint = dropData.rawPoint;
        }

        /// <summary>
        /// Column x narrows the choices: 0 leaves out LeftLarge, 2 leaves out RightLarge, and any
        /// other value offers all four; row y is then appended. For example, x 0, y 1 and r.Next(3)
        /// returning 2 give "RightLarge1".
        /// </summary>
        public void SetAnimationName(Random r, int x, int y)
        {
            var spriteNameList = new List<string>();

            switch (x)
            {
                case 0:
                    spriteNameList.Add("LeftSmall");
                    spriteNameList.Add("RightSmall");
                    spriteNameList.Add("RightLarge");
                    break;
                case 2:
                    spriteNameList.Add("LeftLarge");
                    spriteNameList.Add("LeftSmall");
                    spriteNameList.Add("RightSmall");
                    break;
                default:
                    spriteNameList.Add("LeftLarge");
                    spriteNameList.Add("LeftSmall");
                    spriteNameList.Add("RightSmall");
                    spriteNameList.Add("RightLarge");
                    break;
            }

            // The caller's Random is used, so repeated calls share one generator.
            this._animationName = spriteNameList[r.Next(spriteNameList.Count)] + y;
        }

        /// <summary>
        /// True only for the four boss subtypes; Goods counts as non-boss here, although
        /// MeteorDrawnLotsData draws items for it too.
        /// </summary>
        public bool IsBossDrop()
        {
            switch (this.meteorType)
            {
                case MeteorData.MeteorSubType.Boss:
                case MeteorData.MeteorSubType.BossFever:
                case MeteorData.MeteorSubType.SpecialBoss:
                case MeteorData.MeteorSubType.SpecialBossFever:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the same four boss subtypes to the Boss condition and every other subtype to
        /// Normal.
        /// </summary>
        public EventFriendBonusData.ConditionType GetFriendBonusConditionType()
        {
            switch (this.meteorType)
            {
                case MeteorData.MeteorSubType.Boss:
                case MeteorData.MeteorSubType.BossFever:
                case MeteorData.MeteorSubType.SpecialBoss:
                case MeteorData.MeteorSubType.SpecialBossFever:
                    return EventFriendBonusData.ConditionType.Boss;
                default:
                    return EventFriendBonusData.ConditionType.Normal;
            }
        }

        /// <summary>
        /// Builds JSON-like text by concatenation: booleans print as True or False, a null
        /// cheerRatio or position prints as an empty quoted string, and animationName is left out.
        /// </summary>
        public override string ToString()
        {
            string strValue = string.Empty;

            strValue += "{ \"mk\":" + this.mk + ", \"isInFever\":" + this.isInFever + ", \"cheerRatio\":\"" + this.cheerRatio +
                "\", \"friendNum\":" + friendNum + ", \"meteorType\":\"" + meteorType.ToString() + "\", \"dropType\":\"" + dropType.ToString() + "\", \"dropPoint\":\"" + this.dropPoint.ToString() +
                    "\", \"dropValue\":\"" + this.dropValue.ToString() + "\", \"position\":\"" + this.position +
                    "\", \"abilityType\":\"" + this.abilityType + "\", \"rawPoint\":" + this.rawPoint + " }";

            return strValue;
        }
    }
}
