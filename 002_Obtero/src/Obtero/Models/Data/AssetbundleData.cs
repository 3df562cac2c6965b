/*
 * Describes one asset bundle by name, version number and size, mapped from JSON keys of the same
 * names.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {
    [Serializable]
    public class AssetbundleData : AbstractEntity {
        // アセットバンドル名
        [JsonProperty("name")]
        public string name;

        // バージョン
        [JsonProperty("version")]
        public int version;

        // 容量
        [JsonProperty("size")]
        public int size;

        public AssetbundleData() {
        }
    }
}
