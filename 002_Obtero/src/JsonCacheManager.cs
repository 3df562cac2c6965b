/*
 * Loads, saves and deletes one named JSON file of type T through JsonExporter, and turns
 * exceptions into bool results. Each method passes the fileName fixed at construction to
 * JsonExporter; nothing is cached between calls.
 */
using UnityEngine;
using Obtero.Models.Data;

public class JsonCacheManager<T> where T : class, IExportable
{
    private readonly string fileName;

    /// <summary>
    /// JSONファイルを管理するクラスのインスタンスを生成
    /// </summary>
    /// <param name="fileName"></param>
    public JsonCacheManager(string fileName)
    {
        this.fileName = fileName;
    }

    // ローカルファイルのパス
    public string filePath
    {
        get
        {
            // The path is worked out by JsonExporter on every read.
            return JsonExporter.GetFilePath(fileName);
        }
    }

    /// <summary>
    /// ファイルがローカルに保存されているか
    /// </summary>
    /// <returns></returns>
    public bool Exists()
    {
        return JsonExporter.ExistsJsonFile(fileName);
    }

    /// <summary>
    /// 保存されているJSONファイルをロードします
    /// 失敗した場合は、nullを設定し、falseを返します
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool TryLoad(out T data)
    {
        Debug.Log("Load: " + this.fileName);

        // A missing file returns false without trying the import; data is set to null on every
        // failure path because the out parameter must be assigned.
        if (JsonExporter.ExistsJsonFile(this.fileName) == false)
        {
            data = null;
            return false;
        }

        try
        {
            // Any exception thrown by the import is caught below and gives false with data null.
            data = JsonExporter.ImportJsonFile<T>(this.fileName);
            return true;
        }
        catch (System.Exception)
        {
            data = null;
            return false;
        }
    }

    /// <summary>
    /// JSONファイルを保存
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool TrySave(T data)
    {
        Debug.Log("Save: " + this.fileName);

        try
        {
            // Saving does not check whether the file exists first; any exception from the export
            // gives false.
            JsonExporter.ExportJsonFile(this.fileName, data);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 保存しているJSONファイルを削除
    /// ファイルがない場合は、falseを戻します。
    /// 削除が失敗した場合は、falseを戻します。
    /// </summary>
    /// <returns></returns>
    public bool TryRemove()
    {
        Debug.Log("Remove: " + this.fileName);

        // False is returned both for a missing file and for a failed delete, so callers cannot
        // tell the two apart.
        if (JsonExporter.ExistsJsonFile(this.fileName) == false)
        {
            return false;
        }

        try
        {
            JsonExporter.DeleteJsonFile(this.fileName);
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
}
