/*
 * Presents the team and player ranking rows as one unit. Setup passes each row its before and
 * after ranks. Play starts the team row, then the player row 0.05 s later, and isPlaying stays
 * true until both finish. Complete stops the coroutine and forces both rows to their final state.
 */
using System.Collections;
using UnityEngine;

public class FishingBossSizeRanking : Beltelio.Scene.BaseScript
{
	public class Rank
	{
		public long rank;

		public float size;

		public Rank(long rank, float size)
		{
			this.rank = rank;
			this.size = size;
		}
	}

	public class Param
	{
		public FishingBossSizeRanking.Rank playerRankBefore;

		public FishingBossSizeRanking.Rank playerRankAfter;

		public FishingBossSizeRanking.Rank teamRankBefore;

		public FishingBossSizeRanking.Rank teamRankAfter;
	}

	[SerializeField]
	private FishingBossSizeRankViewer _playerRank;

	[SerializeField]
	private FishingBossSizeRankViewer _teamRank;

	private FishingBossSizeRanking.Param _param;

	public bool isPlaying
	{
		get;
		private set;
	}

	/// <summary>
	/// Both after ranks must be set, since each row reads after.rank and after.size.
	/// </summary>
	public void Setup(FishingBossSizeRanking.Param param)
	{
		this._param = param;
		this._teamRank.Setup(this._param.teamRankBefore, this._param.teamRankAfter);
		this._playerRank.Setup(this._param.playerRankBefore, this._param.playerRankAfter);
	}

	public void Play()
	{
		this.isPlaying = true;
		base.StartCoroutine(this.CoPlay());
	}

	private IEnumerator CoPlay()
	{
		this._teamRank.Play();
		yield return new WaitForSeconds(0.05f);
		this._playerRank.Play();
		// Leaves the wait once both rows have finished, then pauses 0.2 s.
		while (this._playerRank.isPlaying || this._teamRank.isPlaying)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.2f);
		this.OnComplete();
		yield break;
	}

	public void Complete()
	{
		base.StopAllCoroutines();
		this._teamRank.Complete();
		this._playerRank.Complete();
		this.OnComplete();
	}

	private void OnComplete()
	{
		this.isPlaying = false;
	}
}
