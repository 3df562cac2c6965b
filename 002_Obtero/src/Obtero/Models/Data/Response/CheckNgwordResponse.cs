/*
 * Declares nothing of its own, so it relies entirely on its base type.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CheckNgwordResponse : AbstractEntity
  {
  }
}
