/*
 * Saves objects as encrypted JSON files under the document path and reads them back, with optional
 * rotation across generations of one save. Export serializes with Newtonsoft.Json, encrypts with
 * the configured pass phrase and writes the file; import reads, decrypts and deserializes. Rotated
 * saves append an index to the key, shift older copies up before writing index 0, and are read
 * from index 0 upward.
 */
using Beltelio.Util;
using Obtero;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.IO;

//暗号化jsonのファイル保存用
public static class JsonExporter {
    /// <summary>
    /// Generations are kept at indexes 0 to 2, and index 3 is the spare slot that holds the oldest
    /// copy during a rotated write.
    /// </summary>
    private const int _rotateCount = 3;

    public static string GetFilePath(string fileName) {
        return TextFileUtil.DocumentPath() + "/" + fileName + ".dat";
    }

    /// <summary>
    /// Appends the index with no separator: key "save" and index 1 give save1.dat.
    /// </summary>
    private static string GetRotateFileName(string key, int index) {
        return key + index;
    }

    private static string GetRotateFilePath(string key, int index) {
        return GetFilePath(GetRotateFileName(key, index));
    }

    public static bool CreateNewJsonFile(string key) {
        var filepath =  GetFilePath(key);
        return TextFileUtil.CreateNewFile(filepath);
    }

    public static void ExportJsonFile(string key, IExportable export) {
        //ファイルパスを取得
        string filePath = GetFilePath(key);

        string exportJson = JsonConvert.SerializeObject(export);
        exportJson = EncryptUtil.EncryptString(exportJson, Config.ENCRYPT_PASS_PHRASE);

        TextFileUtil.WriteAllToFile(filePath, exportJson);
    }

    public static bool ExportJsonFileWithRotate(string key, IExportable export) {
        // File.Move fails when the target exists, so the spare slot is cleared before shifting.
        DeleteFileIfExists(GetRotateFilePath(key, _rotateCount));

        // Runs from the highest index down so each move lands in a slot already vacated: 2→3, then
        // 1→2, then 0→1.
        for(var i = _rotateCount - 1; 0 <= i; i--) {
            if (File.Exists(GetRotateFilePath(key, i))) {
                try {
                    File.Move(GetRotateFilePath(key, i), GetRotateFilePath(key, i + 1));
                } catch(Exception e) {
                    Debug.LogError("failed to move file" + "\n" + e);
                }
            }
        }

        var success = false;

        try {
            ExportJsonFile(GetRotateFileName(key, 0), export);
            success = true;
        } catch (Exception e) {
            Debug.LogError("failed to save state" + "\n" + e);
        }

        // Success drops the copy shifted into index 3; failure moves each copy back one slot, 1→0,
        // 2→1, 3→2.
        if (success) {
            DeleteFileIfExists(GetRotateFilePath (key, _rotateCount));
        } else {
            for(var i = 1; i <= _rotateCount; i++) {
                if (File.Exists(GetRotateFilePath(key, i))) {
                    try {
                        File.Move(GetRotateFilePath(key, i), GetRotateFilePath(key, i - 1));
                    } catch(Exception e) {
                        Debug.LogError("failed to move file" + "\n" + e);
                    }
                }
            }
        }

        return success;
    }

    public static T ImportJsonFile<T>(string key) where T : IExportable {
        string filePath = GetFilePath(key);

        var jsonString = TextFileUtil.ReadAllFromFile(filePath);
        jsonString = EncryptUtil.DecryptString(jsonString, Config.ENCRYPT_PASS_PHRASE);

        return JsonConvert.DeserializeObject<T>(jsonString);
    }

    /// <summary>
    /// The newest readable generation wins. An unreadable one is logged and the next older one is
    /// tried, and default(T) is returned if none can be read.
    /// </summary>
    public static T ImportJsonFileWithRotate<T>(string key) where T : IExportable {
        T ret = default(T);

        for(var i = 0; i < _rotateCount; i++) {
            if (File.Exists(GetRotateFilePath(key, i))) {
                try {
                    ret = ImportJsonFile<T>(GetRotateFileName(key, i));
                    break;
                } catch {
                    Debug.LogError("fail to read data");
                }
            }
        }

        return ret;
    }

    public static bool ExistsJsonFile(string key) {
        return File.Exists(GetFilePath(key));
    }

    public static bool ExistsRotateJsonFile(string key) {
        for(var i=0; i<_rotateCount; i++) {
            if (File.Exists(GetRotateFilePath(key, i))) {
                return true;
            }
        }

        return false;
    }

    public static void DeleteJsonFile(string key) {
        string filePath = GetFilePath(key);
        DeleteFileIfExists (filePath);
    }

    /// <summary>
    /// Includes index 3 so a leftover spare slot is removed too.
    /// </summary>
    public static void DeleteRotateJsonFile(string key) {
        for(var i = 0; i <= _rotateCount; i++) {
            DeleteFileIfExists(GetRotateFilePath(key, i));
        }
    }

    /// <summary>
    /// File.Delete ignores a missing file, so only a missing directory is caught; other exceptions
    /// propagate.
    /// </summary>
    private static void DeleteFileIfExists(string filePath) {
        try {
            File.Delete(filePath);
        } catch (DirectoryNotFoundException) {
            Debug.LogError("directory in this path[" + filePath + "] not found.");
        }
    }
}
