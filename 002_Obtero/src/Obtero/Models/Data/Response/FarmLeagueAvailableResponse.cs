/*
 * Farm league availability reply that declares no fields of its own.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmLeagueAvailableResponse : AbstractEntity
	{
		public FarmLeagueAvailableResponse()
		{
		}
	}
}
