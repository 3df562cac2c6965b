/*
 * Writes an object's public property values, or a message with a stack trace, to the Unity
 * console.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

public class LogObject {
    public static void Log(System.Object obj) {
        UnityEngine.Debug.Log(Serialize(obj));
    }

    /// <summary>
    /// Lists public non-indexed instance properties only, one "name: value" line each; fields are skipped, and
    /// a getter that throws propagates out.
    /// </summary>
    public static string Serialize(System.Object obj) {
        string description = string.Empty;

        if (obj != null) {
            PropertyInfo[] properties = GetProperties(obj);

            foreach (PropertyInfo pi in properties) {
                if (pi.GetIndexParameters().Length > 0) continue;
                string name = pi.Name;
                object value = pi.GetValue(obj,null);

                // String concatenation turns a null value into empty text, so such a line reads
                // "Name: " with nothing after it.
                description += name + ": " + value + "\n";
            }
        }
        else {
            description += "NULL";
        }
        
        return description;
    }

    private static PropertyInfo[] GetProperties(System.Object obj) {
        // Parameterless GetProperties returns the runtime type's public properties, including
        // inherited and static ones.
        return obj.GetType().GetProperties();
    }

    public static void LogWithLine(string msg) {
        StackTrace curStackTrace = new StackTrace();
        // The trace is taken here, so its first frame is LogWithLine itself.
        UnityEngine.Debug.LogWarning(msg + "at:\n" + curStackTrace);
    }
}
