/*
 * Describes how to draw an NPC avatar: its figure, costume and school uniform id, and whether a
 * back view exists. All properties are set in the constructor and are read-only from outside.
 */
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	[Serializable]
	public class NpcAvatarAnimationData
	{
		public enum CostumeType
		{
			Normal = 0,
			SchoolUniform = 1,
		}

		public int npcId {
			get;
			private set;
		}

		public BaseAvatarAnimation.Figure figure {
			get;
			private set;
		}

		public CostumeType costumeType {
			get;
			private set;
		}

		public int schoolUniformId {
			get;
			private set;
		}

		public bool hasBack {
			get;
			private set;
		}

		public NpcAvatarAnimationData (int npcId, BaseAvatarAnimation.Figure figure, bool hasBack, CostumeType costumeType = CostumeType.Normal, int schoolUniformId = 0)
		{
			this.npcId = npcId;
			this.figure = figure;
			this.hasBack = hasBack;
			this.costumeType = costumeType;
			this.schoolUniformId = schoolUniformId;
		}

		/// <summary>
		/// Builds from master NPC data with no back view, the normal costume and uniform id 0.
		/// </summary>
		public NpcAvatarAnimationData (NpcData npc)
			: this (npc.id, (BaseAvatarAnimation.Figure)npc.figure, false, CostumeType.Normal, 0)
		{
		}
	}
}
