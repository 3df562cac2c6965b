/*
 * Adds no fields, so deserialization fills only what AbstractEntity declares.
 */
using System;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetRenameUnitResponse : AbstractEntity {
  }
}
