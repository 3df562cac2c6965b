/*
 * Fills a result-screen panel with a block's league icon, the team's rank, the total block count
 * and the block name, and sends taps on the panel to the interleague block ranking scene. SetUp
 * treats each of its two inputs on its own. A null block hides the icon and blanks the name, and
 * null ranking data hides both numbers and shows both placeholder roots.
 */
using UnityEngine;
using Beltelio;

public class GameResultBlockRanking : MonoBehaviour {
	[SerializeField]
	private GameObject _noRankedRoot; //圏外用

	[SerializeField]
	private GameObject _noTotalRoot; //総賽区な部用
	[SerializeField]
	private UISprite _leagueIcon;
	[SerializeField]
	private NumberImage _ranking; //順位
    [SerializeField]
	private NumberImage _blockMaxNum; //総賽区数
	[SerializeField]
	private UILabel _blockName; //賽区名

	/// <summary>
	/// The added UIButtonMessage calls OnTapRankingButton by its name string, so renaming that
	/// method silently breaks the tap.
	/// </summary>
	void Awake() {
		// as the prefab wired: the ranking panel opens the block ranking
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapRankingButton";
	}

	public void SetUp(Obtero.Models.Data.BlockRankingWithTotalCountData rankingData, Obtero.Models.Data.BlockDetailData blockData) {
		if(blockData != null) {
			_leagueIcon.gameObject.SetActive(true);
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
			_leagueIcon.MakePixelPerfect();
			// The fixed scale is applied after MakePixelPerfect, so the icon always ends at 0.65
			// of the size MakePixelPerfect gave it.
			_leagueIcon.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);
		} else {
			_leagueIcon.gameObject.SetActive(false);
        }

        if (rankingData != null)
        {
			// 順位
			if(rankingData.rank > 0) {
                _ranking.gameObject.SetActive(true);
				_noRankedRoot.SetActive(false);
				_ranking.SetNumber(rankingData.rank);
			} else {
                _ranking.gameObject.SetActive(false);
				_noRankedRoot.SetActive(true);
			}

            // 総賽区数
            if(rankingData.totalBlockCount > 0) {
                _blockMaxNum.gameObject.SetActive(true);
				_noTotalRoot.SetActive(false);
                _blockMaxNum.SetNumber(rankingData.totalBlockCount);
            } else {
                _blockMaxNum.gameObject.SetActive(false);
				_noTotalRoot.SetActive(true);
            }
        } else {
            _ranking.gameObject.SetActive(false);
            _blockMaxNum.gameObject.SetActive(false);
			_noRankedRoot.SetActive(true);
			_noTotalRoot.SetActive(true);
        }

		if(blockData != null) {
			_blockName.text = blockData.name;
		} else {
			_blockName.text = string.Empty;
		}
	}

	/// <summary>
	/// 順位ボタンが押された
	/// </summary>
	private void OnTapRankingButton() {
		Singleton<SceneManager>.Instance.ChangeScene<TeamRankingScene>((object)TeamRankingScene.RankingType.InterleagueBlock);
	}
}
