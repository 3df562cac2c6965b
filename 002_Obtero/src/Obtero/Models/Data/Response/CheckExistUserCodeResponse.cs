/*
 * Declares no fields of its own, so only the base type's members are mapped.
 */
using System;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class CheckExistUserCodeResponse : AbstractEntity {
  }
}
