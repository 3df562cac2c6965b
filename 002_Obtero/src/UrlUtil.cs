/*
 * Pulls named values out of a URL by splitting it on '?', '&' and '=' and pairing each wanted name
 * with the piece that follows it.
 */
using System;
using System.Collections.Generic;

public static class UrlUtil
{
    public static readonly char[] pathSeparator = new char[] { '?', '&', '=' };

    /// <summary>
    /// CLOVER-4998 対象：LOBIのtoken,world
    /// </summary>

    public static readonly List<string> lobiParameters = new List<string>() { "token","world"};

    /// <summary>
    /// Urlから指定文字列の文字列を取得する。Ex.http://www.example.org/?token=TOKEN_TEST&amp;world=WORLD_TEST
    /// </summary>
    /// <param name="url"></param>
    /// <param name="parameters">取得するパラメータのパス名</param>
    /// <returns>パラメータの値</returns>
    public static Dictionary<string, string> GetParametersFromUrl(string url, List<string> parameters)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();

        var wkUrl = url.Split(pathSeparator);
        for (int i = 0;i < wkUrl.Length; i ++)
        {
            if (parameters.Contains(wkUrl[i]) && i + 1 < wkUrl.Length && wkUrl[i + 1] != null)
            {
                result.Add(wkUrl[i], wkUrl[i + 1]);
            }            
        }

        return result;
    }
}
