/*
 * Lazily created shared loader that reads one JSON file mapping section names to entries.
 * Initialize must run before GetObject, which deserializes a section's values entry into key-to-T
 * objects and returns one of them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Beltelio.Util;

namespace Beltelio.Mock.StubbedData
{
    public class StubbedDataLoader
    {
        protected Dictionary<string, Dictionary<string, object>> content;

        protected static StubbedDataLoader _instance;

        public StubbedDataLoader()
        {
            /// 沒被一次起動化狀態的確認
            content = null;
        }

        public static StubbedDataLoader Instance()
        {
            if (_instance == null)
            {
                _instance = new StubbedDataLoader();
            }
            return _instance;
        }

        public void Initialize(string filePath)
        {
            var json = TextFileUtil.ReadAllFromFile(filePath);
            // Inner values deserialize as Json.NET tokens, which is why GetObject re-parses them
            // from ToString.
            content = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(json);
        }

        public T GetObject<T>(string name, string key)
        {
            if (content == null)
            {
                throw new Exception(string.Format("沒有被初始化。Initialize請事先叫出方法後再初始化。"));
            }

            if (!content.ContainsKey(name))
            {
                throw new Exception(string.Format("{0} 的資料沒有被登錄", name));
            }

            // Each call re-parses the whole section, so every call returns a new T; a section
            // without a values entry throws KeyNotFoundException.
            var values = JsonConvert.DeserializeObject<Dictionary<string, T>>(content[name]["values"].ToString());
            if (!values.ContainsKey(key))
            {
                throw new Exception(string.Format("{0} 的資料中 {1} 的鑰匙沒有被登錄", name, key));
            }

            return values[key];
        }
    }
}
