/*
 * Describes an API request: its path, its BackendRequest method, the parameter keys each mapped to
 * an AbstractRequest.Requirement, and whether the request must carry a signature.
 */
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// サーバにパラメータ付きのリクエストを送ることができる
    /// API 通信のリクエストのインターフェース
    /// </summary>
    public interface IAbstractRequest
    {
        string path { get; }
        BackendRequest.RequestMethod requestMethod { get; }

        /// <summary>
        /// APIリクエストパラメータのリスト
        /// </summary>
        Dictionary<string, AbstractRequest.Requirement> parameterKeys { get; }

        /// <summary>
        /// シグネットを付けるか
        /// </summary>
        bool isSignatureRequired { get; }
    }
}
