/*
 * Decoded gacha stage contents: gold, gachas with the user's records for them, draw actions, and
 * fielder and pitcher item lists. Its gachas field is not marked Obsolete, unlike the field of the
 * same name in GachaListResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GachaStageResponse : AbstractEntity
    {
        [JsonProperty("gold")]

        public Int32 gold;

        [JsonProperty("gachas")]

        public List<GachaData> gachas;

        [JsonProperty("user_gachas")]

        public List<UserGachaData> userGachas;

        [JsonProperty("gacha_draw_actions")]

        public List<GachaDrawActionData> gachaDrawActions;

        [JsonProperty("fielder_gacha_game_items")]

        public List<GachaGameItemData> fielderGachaGameItems;

        [JsonProperty("pitcher_gacha_game_items")]

        public List<GachaGameItemData> pitcherGachaGameItems;
    }
}
