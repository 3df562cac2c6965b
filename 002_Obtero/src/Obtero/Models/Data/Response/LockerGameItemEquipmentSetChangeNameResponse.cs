/*
 * Has an empty body, so nothing is bound beyond what AbstractEntity declares.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerGameItemEquipmentSetChangeNameResponse : AbstractEntity {
		
	}
}
