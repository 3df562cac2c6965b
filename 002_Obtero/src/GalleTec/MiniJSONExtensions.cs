/*
 * Adds extension methods that serialize a Hashtable or a string dictionary with MiniJSON and parse
 * a JSON string back. The parse helpers use as, so JSON whose top level is of the other kind
 * yields null instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;
namespace GalleTec
{
    public static class MiniJsonExtensions
    {
        public static string toJson(this Hashtable obj)
        {
            return MiniJSON.jsonEncode(obj);
        }
        public static string toJson(this Dictionary <string,string>obj)
        {
            return MiniJSON.jsonEncode(obj);
        }
        public static ArrayList arrayListFromJson(this string json)
        {
            return MiniJSON.jsonDecode(json) as ArrayList;
        }
        public static Hashtable hashtableFromJson(this string json)
        {
            return MiniJSON.jsonDecode(json) as Hashtable;
        }
    }
}
