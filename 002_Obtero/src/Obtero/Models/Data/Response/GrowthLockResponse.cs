/*
 * Has no members of its own, so only whatever AbstractEntity declares is bound.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GrowthLockResponse : AbstractEntity {
		
	}
}
