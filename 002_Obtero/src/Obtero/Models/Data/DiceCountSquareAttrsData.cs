/*
 * Square attributes that add a dice count; Merge copies only stories from another attribute set
 * and leaves diceCount unchanged.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DiceCountSquareAttrsData : SquareAttrsBase
	{
		/// <summary>
		/// Dice count
		/// </summary>
		[JsonProperty("dice_count")]
		public int diceCount;
		
		public DiceCountSquareAttrsData () : base ()
		{

		}

		public virtual void Merge (SquareAttrsBase data)
		{
			this.stories = data.stories;
		}
	}
}
