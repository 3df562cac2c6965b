/*
 * Empty base for item effect types; ItemData.GetItemEffect accepts only types derived from it.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class ItemAttrsBase : AbstractEntity
    {
    }
}
