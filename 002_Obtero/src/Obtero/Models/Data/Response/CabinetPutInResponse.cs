/*
 * Declares no fields of its own, so only members of its base type are mapped.
 */
using System;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CabinetPutInResponse : AbstractEntity {
  }
}
