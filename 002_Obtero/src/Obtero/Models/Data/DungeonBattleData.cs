/*
 * A dungeon battle as sent by the server: monsters, an optional ally, and battle commands encoded
 * as colon-separated strings that GetCommandList turns into typed CommandParam values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Obtero.Models.Data.Response;
using UnityEngine;

namespace Obtero.Models.Data
{
	/// <summary>
	/// バトルデータ
	/// </summary>
	[Serializable]
	public class DungeonBattleData : AbstractEntity
	{
		public enum CommandType
		{
			None = 0,
			PlayerAttack = 1,
			MonsterAttack = 2,
			PlayerDie = 3,
			MonsterDie = 4,
			PlayerCriticalAttack = 5,
			PlayerComboAttack = 6,
			PlayerComboCriticalAttack = 7,
			PlayerLevelUp = 8,
		};

		[Serializable]
		public struct CommandParam
		{
			public CommandType type
			{
				get;
				set;
			}

			public int[] args
			{
				get;
				set;
			}
		};

		/// <summary>
		/// Monsters
		/// </summary>
		[JsonProperty("monsters")]
		public List<DungeonBattleMonsterData> monsters;

		/// <summary>
		/// Battle commands
		/// </summary>
		[JsonProperty("battle_commands")]
		public List<string> battleCommands;

		/// <summary>
		/// Encounter ally player
		/// </summary>
		[JsonProperty("encounter_ally_player")]
		public DungeonAllyData encounterAllyPlayer;

		/// <summary>
		/// コマンド解析
		/// </summary>
		public List<CommandParam> GetCommandList ()
		{
			List<CommandParam> list = new List<CommandParam>();
			// battleCommands must not be null; a null list makes the foreach throw
			// NullReferenceException.
			foreach (string command in battleCommands)
			{
				string[] data = command.Split(':');
				CommandParam param = new CommandParam();

				int typeValue;
				// The first field is the type and the rest are integer args: "1:3:120" gives
				// PlayerAttack with args [3, 120], and "8" gives PlayerLevelUp with no args. A
				// non-numeric type is logged and the entry skipped; the cast does not check the
				// range.
				if (int.TryParse (data [0], out typeValue))
				{
					param.type = (CommandType)typeValue;
					param.args = new int[data.Length - 1];
					for (int i = 0; i < data.Length - 1; i++) 
					{
						// Args go through int.Parse, so a non-numeric arg throws FormatException
						// and ends the whole parse.
						param.args [i] = int.Parse (data [i + 1]);
					}
				    list.Add (param);
				} 
				else
				{
					UnityEngine.Debug.LogError ("Command type is invalid:" + data [0]);
				}
			}

			return list;
		}

		/// <summary>
		/// Contruct
		/// </summary>
		public DungeonBattleData () : base()
		{
		}
	}
}
