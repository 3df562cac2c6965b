/*
 * An empty serializable team-trophy entity with no fields of its own.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamTrophyData : AbstractEntity
	{

	}
}
