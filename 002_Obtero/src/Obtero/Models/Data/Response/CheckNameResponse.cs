/*
 * Adds no fields, so deserialization fills only what AbstractEntity declares.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CheckNameResponse : AbstractEntity
  {
  }
}
