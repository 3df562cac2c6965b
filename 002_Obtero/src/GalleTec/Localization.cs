/*
 * Loads a JSON language file from Resources into a static table keyed by section, then entry, then
 * language code, and resolves display strings from it. The chosen language code is saved in
 * PlayerPrefs, and lookups read it from there rather than from the loaded table. GetString loads
 * the table on first use. A missing section, entry or language returns the entry key itself, and
 * the formatting overload relies on that to spot a miss.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace GalleTec
{
    /// <summary>
    /// 多语言功能类:通过本类获得各种语言的显示文字
    /// 注意:在切换语言后直接功能文本显示会优先走playerpref的本语言配置
    /// </summary>
    public class Localization
    {
        #region 多语言转换对应表
        //语言文件
        private const string LANGUAGE_PATH = "Language/";
        /// <summary>
        /// Top-level JSON object mapping section name to a Hashtable of entry key, which maps to a
        /// Hashtable of language code to text; it stays null until SetLanguage runs.
        /// </summary>
        private static Dictionary<string, object> languageTable;
        #endregion

        /// <summary>
        /// Hashtable => Dictionary
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <typeparam name="V"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        static Dictionary<K, V> ToDictionary<K, V>(Hashtable table)
        {
            // Each key and value is cast, so an entry of another type throws InvalidCastException.
            return table.Cast<DictionaryEntry>().ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="language">语言标识</param>
        public static void SetLanguage(string language)
        {
            //是否存在语言包
            if (Resources.Load(LANGUAGE_PATH + language) == null)
            {
                //使用初始值
                language = "zh";
            }
            //读取语言表
            languageTable = ToDictionary<string, object>((Hashtable)MiniJSON.jsonDecode(((TextAsset)Resources.Load(LANGUAGE_PATH + language)).text));
            //保存当前设备的语言设定
            PlayerPrefs.SetString("GalleTec_Language", language);
        }

        /// <summary>
        /// 获得当前设置的语言
        /// </summary>
        /// <returns></returns>
        public static string GetLanguage()
        {
            // When nothing has been saved, this returns "none"; SetLanguage then falls back to
            // "zh" unless a resource with that name exists.
            return PlayerPrefs.GetString("GalleTec_Language", "none");
        }

        /// <summary>
        /// 更新Label
        /// </summary>
        /// <param name="label"></param>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="args"></param>
        public static void UpdateLabel(UILabel label, string parent, string child, params object[] args)
        {
            label.text = GetString(parent, child, args);
        }

        /// <summary>
        /// 更新标签列表
        /// </summary>
        /// <param name="labels"></param>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="args"></param>
        public static void UpdateLabels(UILabel[] labels, string parent, string child, params object[] args)
        {
            // Every label receives the same formatted text.
            for (int counter = 0; counter < labels.Length; counter++)
            {
                labels[counter].text = GetString(parent, child, args);
            }
        }



        /// <summary>
        /// 获取该数据库项目下语言种类的语言数目
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static int GetTabCount(string parent)
        {
            // Unlike GetString, this does not load the table, so it returns 0 until SetLanguage or
            // a first GetString call has run.
            if (languageTable != null && languageTable.Count > 0)
            {
                // parent must be an existing section, since an unknown key gives null and Count
                // then throws.
                Hashtable pp = (Hashtable)languageTable[parent];
                return pp.Count;
            }
            return 0;
        }

        /// <summary>
        /// 获取该数据库项目下的语言表
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static Hashtable GetTabTable(string parent)
        {
            // This returns null until the table has been loaded elsewhere.
            if (languageTable != null && languageTable.Count > 0)
            {
                Hashtable pp = (Hashtable)languageTable[parent];
                return pp;
            }
            return null;
        }

        /// <summary>
        /// 获取可替换参数的语言（面向特殊辅助）
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetStringWithLanguage(string parent, string child, string language)
        {
            // Looks up the language given as an argument instead of the saved one.
            if (languageTable != null && languageTable.Count > 0)
            {
                if (!languageTable.ContainsKey(parent))
                    return child;

                //ID => {zh,jp,en}
                Hashtable pp = (Hashtable)languageTable[parent];

                //{"zh,jp,en"} //pp.Count 变长
                if (!pp.ContainsKey(child))
                    return child;

                // 知道有几种语言字符串
                Hashtable ppd = ((Hashtable)pp[child]);

                if (!ppd.ContainsKey(language))
                    return child;

                string jp = (string)ppd[language];
                // Turns the two-character sequence backslash-n from the JSON text into a real
                // newline, so "A\\nB" shows on two lines.
                jp = jp.Replace("\\n", "\n");
                return jp;
            }

            // Without a table, this falls back to GetString, which loads the saved language and
            // returns text in that language, not in the requested one.
            return GetString(parent, child);//递归调用
        }


        /// <summary>
        /// 获取该语言pp和child可显示的语言
        /// </summary>
        /// <param name="parent">项目区块</param>
        /// <param name="child">项目</param>
        /// <returns>语言</returns>
        public static string GetString(string parent, string child)
        {
            if (languageTable != null && languageTable.Count > 0)
            {
                if (!languageTable.ContainsKey(parent))
                    return child;

                //ID => {zh,jp,en}
                Hashtable pp = (Hashtable)languageTable[parent];

                //{"zh,jp,en"} //pp.Count 变长
                if (!pp.ContainsKey(child))
                    return child;

                // 知道有几种语言字符串
                Hashtable ppd = ((Hashtable)pp[child]);

                // GetLanguage reads PlayerPrefs on every call, so the code used here is whatever
                // was last saved.
                if (!ppd.ContainsKey(GetLanguage()))
                    return child;

                string jp = (string)ppd[GetLanguage()];
                jp = jp.Replace("\\n", "\n");
                return jp;
            }
            // 如果不存在语言表
            //读取语言表
            SetLanguage(GetLanguage());

            // SetLanguage fills the table, so when the file has at least one section the second
            // call takes the lookup branch.
            return GetString(parent, child);//递归调用
        }


        /// <summary>
        /// 获取该语言pp和child可显示的语言
        /// </summary>
        /// <param name="parent">项目区块</param>
        /// <param name="child">项目</param>
        /// <param name="args">转换参数</param>
        /// <returns>语言</returns>
        public static string GetString(string parent, string child, params object[] args)
        {
            string result = GetString(parent, child);
            // A result equal to child means a miss, so formatting is skipped and the key comes
            // back as is; for example, "Lv.{0}" with args {5} becomes "Lv.5".
            if (!child.Equals(result))
            {
                // With no args, placeholders such as {0} stay in the text.
                if (args.Length > 0)
                    result = string.Format(result, args);
            }

            return result;
        }
    }
}
