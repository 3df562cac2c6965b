#pragma warning disable 0169
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
    /// <summary>
    /// プレイヤートロフィーパラメータ
    /// </summary>
    [Serializable]
    public class PlayerTrophyParametersBase : AbstractEntity
    {
    }
}
