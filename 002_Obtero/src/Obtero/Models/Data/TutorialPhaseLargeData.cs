/*
 * The JSON model of a tutorial phase, with an id, an entry-point flag, a phase class name and an
 * optional next phase. The static helpers turn the PhaseClass and ExpansionPhaseClass enums into
 * the strings held in the parallel arrays.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TutorialPhaseLargeData : AbstractEntity, IdentifiableEntity
	{
		/// <summary>
		/// Each string here is read by enum position, so its order must match PhaseClass exactly. A
		/// new enum member without a string at the same index makes GetPhaseClassName throw
		/// IndexOutOfRangeException.
		/// </summary>
		private static string[] _phaseClassName = new string[] {
			"Independent" ,
			"TeamSelect" ,
			"FirstTimeGame" ,
			"Trainee" ,
			"ExtensionConvert",
			"ExtensionAttach",
			"End",
			"TeamKickout",
			"FarmExpiredKickout",
			"FarmKickout"
		};
		
		/// <summary>
		/// Parallel to ExpansionPhaseClass in the same way. Reordering either the array or the enum
		/// silently returns the wrong name.
		/// </summary>
		private static string[] _expansionPhaseClassName = new string[] {
			"FirstMission",
			"Mission",
			"Cutie",
			"PlayerSkill",
			"End",
		};
		
		public enum ExpansionPhaseClass
		{
			FirstMission,
			Mission,
			Cutie,
			PlayerSkill,
			End,
		}

		public enum PhaseClass
		{
			Independent,
			TeamSelect,
			FirstTimeGame,
			Trainee,
			ExtensionConvert,
			ExtensionAttach,
			End,
			TeamKickout,
			FarmExpiredKickout,
			FarmKickout,
			
		}

		private int _id;
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 出す配列を決めるベースパスかどうか
		/// </summary>
		[JsonProperty("is_entry_point")]
		[JsonConverter( typeof( Models.Data.Response.BoolConverter ) )]
		public bool isEntryPoint;

		/// <summary>
		/// フェーズクラス
		/// </summary>
		[JsonProperty("phase_class")]
		public string phaseClass;
		
		/// <summary>
		/// 次の誘導
		/// </summary>
		[JsonProperty("next_tutorial_phase_id")]
		public int? nextTutorialPhaseId;

		/// <summary>
		/// Indexes by the enum's int value. For example, PhaseClass.Trainee is 3 and returns
		/// "Trainee", which can then be compared against phaseClass.
		/// </summary>
		public static string GetPhaseClassName( PhaseClass phaseClass )
		{
			return _phaseClassName [(int)phaseClass];
		}

		/// <summary>
		/// Indexes the same way: ExpansionPhaseClass.Cutie is 2 and yields "Cutie".
		/// </summary>
		public static string GetExpansionPhaseClassClassName( ExpansionPhaseClass phaseClass )
		{
			return _expansionPhaseClassName [(int)phaseClass];
		}
	}
}
