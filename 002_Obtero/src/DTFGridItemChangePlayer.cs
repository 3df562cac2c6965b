/*
 * Change-player item. It is always listed, and a tap goes straight to the base click handler,
 * skipping the yell item's stamina check.
 */
using UnityEngine;
using Holoville.HOTween;
using Obtero.Models.Data;

public class DTFGridItemChangePlayer : DTFGridItemYell 
{
	public class Param : DTFGridItemYell.DTFGridItemYellParam
	{
		public Param(UIAtlas avatarAtlas, PlayerAvatarAnimationData animationData, GamePlayerData data, GridItemClickCallback callback)
			: base(avatarAtlas, animationData, data, callback)
		{
		}

		public override bool IsShow()
		{
			return true;
		}
	}
	
	public override void OnClickSelf()
	{
		CallBaseOnClickSelf();
	}
}
