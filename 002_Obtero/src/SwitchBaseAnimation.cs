/*
 * Base class for player-swap animations. Params wraps a list of Param entries, and each entry
 * describes one swap: outgoing and incoming avatars, team name, batting order, defensive position
 * and both names. Play stores the callback, marks the animation as playing and starts CoPlay. Here
 * CoPlay only waits one frame; it is virtual so a subclass can supply the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using UnityEngine;

public class SwitchBaseAnimation : BaseGameAnimation
{
    #region Sub Class

    public class Params
    {
        public List<Param> param;

        public Params(List<Param> param)
        {
            this.param = param;
        }
    }
    
    public class Param
    {
        public PlayerAvatarAnimation fromPlayer;
        public PlayerAvatarAnimation toPlayer;
        public string teamName;
        public int battingOrder;
        public DefencePosition defencePosition;
        public string fromName;
        public string toName;

        public Param(PlayerAvatarAnimation fromPlayer, PlayerAvatarAnimation toPlayer, string teamName, int battingOrder, DefencePosition defencePosition, string fromName, string toName)
        {
            this.fromPlayer = fromPlayer;
            this.toPlayer = toPlayer;
            this.teamName = teamName;
            this.battingOrder = battingOrder;
            this.defencePosition = defencePosition;
            this.fromName = fromName; 
            this.toName = toName;
        }

        /// <summary>
        /// Only the outgoing avatar's bone animation is released; toPlayer is left as is, and a
        /// null fromPlayer is skipped.
        /// </summary>
        public void ReleaseBoneAnimation()
        {
            if (this.fromPlayer != null)
            {
                this.fromPlayer.ReleaseBoneAnimation();
            }
        }
    }

    #endregion

    public bool isPlaying { get; protected set; }

	[SerializeField]
	protected PlayerAvatarAnimation _avatarPrefab;

    protected SwitchBaseAnimation.Params _params;

	protected BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		if (this.isPlaying)
		{
			this._callback = null;
		}
		this._callback = callback;
		// Set before the coroutine starts. The setter is protected, so only this class and its
		// subclasses can clear it.
		this.isPlaying = true;
		base.StartCoroutine(CoPlay());
	}

	protected virtual IEnumerator CoPlay()
	{
		yield return 0;
	}
}
