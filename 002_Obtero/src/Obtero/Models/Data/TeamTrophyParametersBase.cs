/*
 * An empty base type that GetTypedParameter requires its type argument to derive from.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamTrophyParametersBase : AbstractEntity
	{

	}
}
