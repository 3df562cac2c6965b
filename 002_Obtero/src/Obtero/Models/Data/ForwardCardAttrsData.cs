/*
 * Card attributes for a card whose JSON forward value is a step count. The card always reports
 * itself usable, its description inserts that count into a fixed format string, and its Merge
 * leaves the object unchanged.
 */
using System;

using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class ForwardCardAttrsData : CardAttrsBase
    {
        // マス数
        [JsonProperty("forward")]
        public int forward;

        #region コンストラクタ
        public ForwardCardAttrsData() {
        }
        #endregion

        /// <summary>
        /// 現在、このカードを使用出来るかどうかのフラグ
        /// </summary>
        /// <returns><c>true</c>, if use was caned, <c>false</c> otherwise.</returns>
        public override bool CanUse() {
            // 基本的にすごろく中は常にtrueになる
            return true;
        }

        #region IEffectCard
        /// <summary>
        /// カードの説明文
        /// </summary>
        public override string effectDesciption {
            get {
                // The forward value fills the {0} placeholder, so a forward of 3 puts 3 into the
                // format text.
                return string.Format("前進{0}格", this.forward);
            }
        }
        #endregion

        #region IMergeAttrsData
        /// <summary>
        /// ユーザーが所持しているデータをマージする
        /// </summary>
        public virtual void Merge(CardAttrsBase data) {
            // ユーザーの情報を適用しないなら何もしない
        }
        #endregion
    }
}
