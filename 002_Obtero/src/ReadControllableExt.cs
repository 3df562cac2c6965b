/*
 * Tracks read state for IReadControllable objects, grouped by exportKey. Each key's ReadData is
 * loaded through ReadData.Load on first use and then cached. Objects with a null or empty
 * exportKey are ignored: HasRead returns false, and Read and Unread do nothing.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

public static class ReadControllableExt
{
    /// <summary>
    /// Static cache shared by all callers; entries are never removed here.
    /// </summary>
    private static Dictionary<string, ReadData> _readDataDic = new Dictionary<string, ReadData>();

    public static bool HasRead(this IReadControllable data)
    {
        var target = GetTargetReadDaata(data);
        return target != null ? _readDataDic[data.exportKey].HasRead(data.identity) : false;
    }

    public static void Read(this IReadControllable data)
    {
        var target = GetTargetReadDaata(data);
        if (target != null)
        {
            _readDataDic[data.exportKey].Read(new int[] { data.identity });
        }
    }

    public static void Unread(this IReadControllable data)
    {
        var target = GetTargetReadDaata(data);
        if (target != null)
        {
            _readDataDic[data.exportKey].Unread(new int[] { data.identity });
        }
    }

    private static ReadData GetTargetReadDaata(IReadControllable data)
    {

        if (string.IsNullOrEmpty(data.exportKey))
            return null;

        if (_readDataDic.ContainsKey(data.exportKey))
        {
            return _readDataDic[data.exportKey];
        }

        var newData = ReadData.Load(data.exportKey);
        _readDataDic[data.exportKey] = newData;
        return newData;
    }

}
