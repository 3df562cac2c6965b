/*
 * Deserialized collaboration-code response with incentive display data; Merge overwrites the
 * header, background, story, description and gift values with those of another
 * IncentiveInfoResponseData.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コラボコードのレスポンス
    /// </summary>
    [Serializable]
    public class CollaborationCodeResponse : IncentiveInfoResponseData
    {
        /// <summary>
        /// 報酬情報で、レスポンスを上書きする
        /// </summary>
        /// <param name="data"></param>
        public virtual void Merge(IncentiveInfoResponseData data)
        {
            // A null data throws here, before any value on this object has changed.
            headerAssetName = data.headerAssetName;
            backgroundAssetName = data.backgroundAssetName;
            backgroundAtlasName = data.backgroundAtlasName;
            backgroundSpriteName = data.backgroundSpriteName;
            standingStory = data.standingStory;
            story = data.story;
            incentiveDescription = data.incentiveDescription;
            userGifts = data.userGifts;
        }
    }
}
