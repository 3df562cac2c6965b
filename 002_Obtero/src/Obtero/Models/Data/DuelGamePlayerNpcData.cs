/*
 * An NPC member of the opposing duel team that carries only npcId and batting and pitching power;
 * its NpcData record is read from master data through npcData.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGamePlayerNpcData : AbstractEntity, DuelGamePlayerMinimumDataEntity
	{
		private NpcData _npcData;
		
		[JsonIgnore]
		public NpcData npcData
		{
			get
			{
				// Looked up once by npcId and cached; a later change to npcId does not refresh it,
				// and a null result is looked up again on the next read.
				if (_npcData == null)
				{
					_npcData = Obtero.Common.MasterDataManager.GetNpc(this.npcId);
				}
				return this._npcData;
			}
		}

		/// <summary>
		/// The animation is built from the cached NpcData, so it depends on npcId being set before
		/// the first read of npcData.
		/// </summary>
		public NpcAvatarAnimationData GetAnimation ()
		{
			return new NpcAvatarAnimationData (this.npcData);
		}
		
		/// <summary>
		/// NPC ID
		/// </summary>
		[JsonProperty("npc_id")]
		public int npcId;
		
		private int _battingPoint;
		/// <summary>
		/// 打撃力
		/// </summary>
		[JsonProperty("batting_point")]
		public virtual int battingPoint
		{
			get
			{
				return this._battingPoint;
			}
			set
			{
				this._battingPoint = value;
			}
		}

		private int _pitchingPoint;
		/// <summary>
		/// 投球力
		/// </summary>
		[JsonProperty("pitching_point")]
		public virtual int pitchingPoint
		{
			get
			{
				return this._pitchingPoint;
			}
			set
			{
				this._pitchingPoint = value;
			}
		}

		public DuelGamePlayerNpcData () : base()
		{
		}
	}
}
