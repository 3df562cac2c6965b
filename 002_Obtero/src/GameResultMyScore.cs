/*
 * Fills one player's row on the game result screen: name, a face icon loaded from an asset bundle,
 * batting order with position, and either batting or pitching figures. The fielding position type
 * of the played position decides which stat root is shown. Players who did not take part still get
 * the stat root for their listed position type, but under the no-score root and with the bench
 * label. Null data shows the bench label and the no-score root and leaves both stat roots as they
 * were.
 */
using UnityEngine;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero;
using Obtero.Assets;

public class GameResultMyScore : MonoBehaviour {
	[SerializeField]
	private UISprite _face;
	[SerializeField]
	private UILabel _orderPosition;
	[SerializeField]
	private UILabel _subLabel;
	[SerializeField]
	private UILabel _name;

	// バッティング系
	[SerializeField]
	private GameObject _battingScoreRoot;
	[SerializeField]
	private NumberImage _appearance;
	[SerializeField]
	private NumberImage _hitTotal;
	[SerializeField]
	private NumberImage _homerun;
	[SerializeField]
	private NumberImage _ribby;

	// ピッチング系
	[SerializeField]
	private GameObject _pitchingScoreRoot;
	[SerializeField]
	private NumberImage _inning;
	[SerializeField]
	private NumberImage _pitcherHitTotal;
	[SerializeField]
	private NumberImage _strikeout;
	[SerializeField]
	private NumberImage _earnedRun;

	[SerializeField]
	private GameObject _noScoreRoot; //選手交代や、控えキャラ用

	public void SetUp(string playerName, int avatarId, GamePlayerData data) {

		_name.text = playerName;

		var assetInfo = AssetInfo.GetActivityListIconAssetInfo();
		// The face loads asynchronously. Resizing runs only in the completion callback and only
		// when the load succeeded, so a failed load keeps the sprite's earlier size.
		_face.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(avatarId))
			.OnCompleted((operation) => {
				if(operation.Success) {
					_face.MakePixelPerfect();
                    _face.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				}
		});

		if(data != null) {
			if(data.isParticipated()) {
				_noScoreRoot.SetActive(false);

				// 打順＋ポジション表示
				var dPos = (DefencePosition)data.participatedPosition.Value;
				_orderPosition.text = string.Format("{0}番{1}", data.participatedOrderNumber.Value, dPos.GetPositionName());
                // Only the catcher text is squeezed to 0.9 width. Every other position resets the
                // scale to one, so a squeeze left by an earlier SetUp does not carry over.
                if (dPos == DefencePosition.Catcher)
                {
                    _orderPosition.transform.localScale = new Vector3(0.9f, 1, 1);
                }
                else
                {
                    _orderPosition.transform.localScale = Vector3.one;
                }

				var fieldingPosition = dPos.GetFieldingPositionType();
				_subLabel.gameObject.SetActive(true);

				// A position type other than Fielder or Pitcher matches no case and leaves both
				// stat roots as they were.
				switch(fieldingPosition) {
				case FieldingPositionType.Fielder:
                    _battingScoreRoot.SetActive(true);
                    _pitchingScoreRoot.SetActive(false);

					// When the score object is null, the stat root is still shown but its numbers
					// keep whatever they held before.
					if(data.gameBattingScore != null) {
						_appearance.SetNumber(data.gameBattingScore.appearance);
						_hitTotal.SetNumber(data.gameBattingScore.hitTotal);
						_homerun.SetNumber(data.gameBattingScore.homerun);
						_ribby.SetNumber(data.gameBattingScore.ribby);
					}
					break;
				case FieldingPositionType.Pitcher:
                    _battingScoreRoot.SetActive(false);
                    _pitchingScoreRoot.SetActive(true);

					if(data.gamePitchingScore != null) {
						_inning.SetNumber(data.gamePitchingScore.inning);
						_pitcherHitTotal.SetNumber(data.gamePitchingScore.hitTotal);
						_strikeout.SetNumber(data.gamePitchingScore.strikeout);
						_earnedRun.SetNumber(data.gamePitchingScore.earnedRun);
					}
					break;
				}

			} else {
				// 選手交代や、控えキャラなど
                _noScoreRoot.SetActive(true);
                var fieldingPosition = data.positionType;
                _battingScoreRoot.SetActive(fieldingPosition != FieldingPositionType.Pitcher);
                _pitchingScoreRoot.SetActive(fieldingPosition == FieldingPositionType.Pitcher);
				_orderPosition.text = Localization.instance.Get("game_result_position_bench");
                _subLabel.gameObject.SetActive(false);
			}
		} else {
			// 不正データ
			_noScoreRoot.SetActive(true);
			_orderPosition.text = Localization.instance.Get("game_result_position_bench");
            _subLabel.gameObject.SetActive(false);
		}
	}
}
