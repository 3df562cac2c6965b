/*
 * Catches exception log messages from Unity's log callback, then on the next Update reports each
 * distinct message plus stack trace once to the error service, and turns two known file errors
 * into error dialogs. HandleLog only stores the latest strings, and Update uses them and then
 * clears them. If several exceptions arrive before one Update, only the last one is handled.
 * RecordException keeps a count for each combined text, so repeats are counted but not reported
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Logic;
using Beltelio.Util;
using Beltelio;

public class GlobalExceptionHandler : MonoBehaviour
{
    private string _logString; // ログ文字列
    private string _stackTrace; // スタックトレース
   
    // 一意のものであるログ文字列とスタックトレースを記録しておく
    private Dictionary<string, int> _recordedTrace = new Dictionary<string, int>();

    void Start()
    {
        // Only exceptions logged after Start subscribes here are seen.
        Application.logMessageReceived += HandleLog;
    }

    // 例外ログを受け取ったら、変数にログとスタックトレースを格納しておき、
    // メインスレッドで実行するUpdate()の中で非同期リクエストを行う
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type != LogType.Exception) return; // 例外ログ以外は無視
        _logString = logString;
        _stackTrace = stackTrace;
    }

    void Update()
    {
        // Both fields null means no exception is waiting to be handled.
        if (_logString == null || _stackTrace == null) return;
        if (RecordException(_logString, _stackTrace))
        {
            ReportException(_logString, _stackTrace);
            HandleException(_logString);
        }

        // 毎回初期化しておく
        _logString = null;
        _stackTrace = null;
    }

    // ログとスタックトレースを使って、独自IDを生成して
    // 記録しているトレースにあるか確認する
    // あれば2回目以降の例外なので、処理を中断する
    // なければ記録する
    bool RecordException(string logString, string stackTrace)
    {
        // The key is the plain concatenation of message and trace, so only byte-identical text
        // counts as a repeat.
        string newTrace = logString + stackTrace;

        Debug.Log(newTrace);

        if (_recordedTrace.ContainsKey(newTrace))
        {
            _recordedTrace[newTrace] += 1;
            return false;
        }
        else
        {
            _recordedTrace[newTrace] = 1;
            return true;
        }
    }

    void ReportException(string logString, string stackTrace)
    {
        long? userId = null;

        // Any exception while reading the user id leaves userId null, so the report is still sent
        // without it.
        try {
            userId = MyUserData.Instance.mainPlayer.userId;
        } catch {
            userId = null;
        }

        var service = ErrorServiceGenerated.New();
        // The success and failure callbacks are empty, so the result of the report is not used.
        service.Report(
            "game_logic",
            null,
            logString,
            null,
            stackTrace,
            userId,
            () => {
            },
            (Metadata metadata) => {
            }
        );
    }

    void HandleException(string logString)
    {
        // Metadata stays null unless the message starts with one of the two prefixes below; any
        // other exception is only reported and shows no dialog.
        Metadata metadata = null;

        // PC上では確認できない
        if (logString.StartsWith("UnauthorizedAccessException: Access to the path"))
        {
            metadata = Metadata.CreateError(ErrorData.ErrorId.ClientCantAccessFile);
        }
        else if (logString.StartsWith("IOException: Disk full"))
        {
            metadata = Metadata.CreateError(ErrorData.ErrorId.ClientDiskFull);
        }

        if (metadata != null)
        {
            // エラー送信はReportExceptionで行っている
            metadata.errorReportRequired = false;
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        }
    }
}
