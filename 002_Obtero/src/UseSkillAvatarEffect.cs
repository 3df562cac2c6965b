using System.Collections.Generic;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// An effect over a player's avatar while a skill takes effect; what to show comes in a Param.
/// </summary>
public class UseSkillAvatarEffect : AvatarEffectBase
{
	public delegate void OnCompleteDelegate();

	public class Param
	{
		public PlayerAvatarAnimation player;
		public bool isAttack;
		public AttackGamePosition attackPosition = AttackGamePosition.None;
		public DefencePosition defencePosition = DefencePosition.None;
		public SkillDirectType directType;
		public List<UseSkillData> skillDatas = new List<UseSkillData>();
		// The parameter change to show (Parameter effect).
		public int parameter;
		// How many skill names to show at most; below 0 shows them all.
		public int maxPlayCount = -1;
		public BenchWipeAnimation wipeAnimation;
		public OnCompleteDelegate callback;

		public void Clear()
		{
			player = null;
			isAttack = false;
			attackPosition = AttackGamePosition.None;
			defencePosition = DefencePosition.None;
			directType = default(SkillDirectType);
			skillDatas.Clear();
			parameter = 0;
			maxPlayCount = -1;
			wipeAnimation = null;
			callback = null;
		}
	}

	protected Param _param;

	public override void InitWithParam(object param = null)
	{
		base.InitWithParam(param);
		_param = param as Param;
	}

	public override void Reset()
	{
		_param = null;
		base.Reset();
	}
}
