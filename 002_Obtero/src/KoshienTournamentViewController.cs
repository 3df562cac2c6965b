/*
 * Shows the Koshien bracket of one section in a scroll view, where section 0 is the final
 * tournament between block winners. It keeps two instances of a tournament view prefab and
 * alternates between them. SetUp builds the params and line types for the section, and the
 * coroutine fills the hidden view off-screen, waits a frame, swaps it in and clears the view shown
 * before. The bracket size follows the section and the entry count, and the views are rebuilt from
 * a different prefab when that size changes. A clear shield is shown while the swap runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio.Util;
using Obtero.Common;
using Beltelio;

public class KoshienTournamentViewController : Beltelio.Scene.BaseScript 
{	
	[SerializeField]
	private KoshienTournamentView _tournament32Prefab;
	[SerializeField]
	private KoshienTournamentView _tournament64Prefab;
	[SerializeField]
	private KoshienTournamentView _tournament128Prefab;
	
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private KoshienTournamentView _primaryTournamentView;

	[SerializeField]
	private KoshienTournamentView _secondaryTournamentView;

	[SerializeField]
	private KoshienTournamentView _currentTournamentView;

    /// <summary>
    /// Compared with the incoming section to decide whether the views and the scroll position must
    /// be rebuilt.
    /// </summary>
    private int sectionNumber = -1;
    private readonly int blockTeamCount128 = 16;
	private readonly int blockTeamCount64 = 8;
	private readonly int blockTeamCount32 = 4;
	private readonly int finalTournamentTeamCount64 = 8;

	public void SetUp ( KoshienData koshienData, TournamentItem.OnClickItem onTapBlockItem )
	{
		int teamCount = koshienData.GetEntryTeamCount ();

		// 現在のトーナメントの段数を計算する
		int numCurrentTeams = 0;
		// Block sections use 16, 8 or 4 first-row slots depending on the entry count, while the
		// final always uses 8 slots, one per block winner.
		if ( koshienData.section != 0 ) {
			if ( teamCount > Obtero.Const.koshienRound6EntryNum ) {
				numCurrentTeams = blockTeamCount128;
			} else if ( teamCount > Obtero.Const.koshienRound5EntryNum ) {
				numCurrentTeams = blockTeamCount64;
			} else {
				numCurrentTeams = blockTeamCount32;
			}
		} else {
			numCurrentTeams = finalTournamentTeamCount64;
		}

		// 早期リターンのために、ブロック番号が更新されてない場合はトーナメントは更新しない
		if (sectionNumber != koshienData.section || _primaryTournamentView == null) {

			// 今回使うプレハブを決める
			KoshienTournamentView prefab = null;
			// The final's 8 slots equal blockTeamCount64, so the final uses the 64-team prefab.
			if ( numCurrentTeams == blockTeamCount128 ) {
				prefab = _tournament128Prefab;
			} else if ( numCurrentTeams == blockTeamCount64 ) {
				prefab = _tournament64Prefab;
			} else {
				prefab = _tournament32Prefab;
			}

			// 違うプレハブだったら違う物を取ってくる
			if (_primaryTournamentView != null && _currentTournamentView == _secondaryTournamentView && _primaryTournamentView.line1Count != numCurrentTeams) {
				// とりあえずプライマリーを破棄する
				Destroy(_primaryTournamentView.gameObject);
				_primaryTournamentView = null;
			}
			if (_secondaryTournamentView != null && _currentTournamentView == _primaryTournamentView && _secondaryTournamentView.line1Count != numCurrentTeams) {
				// とりあえずセカンダリーを破棄する
				Destroy(_secondaryTournamentView.gameObject);
				_secondaryTournamentView = null;
			}

			if (_primaryTournamentView == null) {
				_primaryTournamentView = ObjectUtil.CloneGameObject ( prefab, _scrollView.transform );

				// ドラッグスクロールビューの参照だけ設定しとく
				UIDragScrollView dragView = _primaryTournamentView.gameObject.GetComponent<UIDragScrollView >();
				if (dragView != null) {
					dragView.scrollView = _scrollView;
				}
			}
			if ( _secondaryTournamentView == null ){
				_secondaryTournamentView = ObjectUtil.CloneGameObject ( prefab, _scrollView.transform );
				
				// ドラッグスクロールビューの参照だけ設定しとく
				UIDragScrollView dragView = _secondaryTournamentView.gameObject.GetComponent<UIDragScrollView >();
				if (dragView != null) {
					dragView.scrollView = _scrollView;
				}
			}

			// Scrolling returns to the origin on every rebuild and may then be offset below.
			_scrollView.ResetPosition ();
			_scrollView.transform.localPosition = Vector3.zero;

			//ブロック初戦で自分のチームがいたらそこまで勝手にスクロールさせてあげる
			Vector4 clipRange = _scrollView.panel.clipRange;
			// Auto-scroll applies only to a 16-team block whose winner isn't decided yet.
			if (koshienData.section > 0 && numCurrentTeams == blockTeamCount128 && koshienData.GetSectionTopTeam(koshienData.section) == null)
			{
				//初戦
				KoshienEntryTeamLargeData myTeam = koshienData.GetSectionTeams(koshienData.section).Find(m => m.teamId == MyUserData.Instance.teamId);
				if (myTeam != null) {
					// This centres the user's slot among 16 columns spaced 74 units apart, clamped
					// to ±300. Place 9 gives (9 - 8 + 0.5) × 74 = 111, and place 3 gives -333,
					// clamped to -300.
					float moveX = Mathf.Clamp((myTeam.place % blockTeamCount128 - blockTeamCount128/2 + 0.5f) * 74, -300, 300);
					_scrollView.transform.localPosition = new Vector3(-moveX, 0, 0);
					clipRange.x = moveX;
					clipRange.y = 0;
				}else{
					clipRange.x = 0;
					clipRange.y = 0;
				}
			}
			else
			{
				clipRange.x = 0;
				clipRange.y = 0;
			}
			_scrollView.panel.clipRange = clipRange;
		}

		// On the first call the primary view counts as shown and the secondary is parked 5000
		// units below, so the first build goes into the secondary.
		if ( _currentTournamentView == null ) {
			_currentTournamentView = _primaryTournamentView;
			
			if (_secondaryTournamentView != null) {
				_secondaryTournamentView.transform.localPosition = new Vector3 (0, -5000f, 0);
			}
		}

        // 表示するのに必要な段数分回す
		int numShowTeams = numCurrentTeams;
		
		// パーム配置のアイテムを用意
		List < TournamentItem.TournamentItemParam> tournamentItems = new List<TournamentItem.TournamentItemParam>();
		KoshienTournamentView.LineType [] lineTypes = null;
		// どうやってパーム配置を渡すか計算する
		if ( koshienData.section == 0 ) {
			// ブロック戦
			// L1 : ブロック
			for ( int i = 0; i < numShowTeams; i++ ) {
				KoshienEntryTeamDetailData topTeamData = koshienData.GetSectionTopTeam ( i + 1 );
				// Block i + 1's top team fills slot i and counts as won once its wins exceed
				// blockTournamentTopWinCount; an empty block shows team 0, no name and alive.
				tournamentItems.Add ( new BlockTournamentItem.Param ( topTeamData != null ? topTeamData.winCount > KoshienData.blockTournamentTopWinCount : false, i + 1, topTeamData != null ? topTeamData.teamId : 0, topTeamData != null ? topTeamData.teamName : string.Empty, topTeamData != null ? topTeamData.isAlive : true, onTapBlockItem ) );
			}
			// L2 ~: ゲーム結果がはいる
			List < KoshienGameDetailData > gameDetailDataList = koshienData.GetGameDetails ( koshienData.section );
			for ( int i = 0; i < numShowTeams; i++ ) {
				// Games are matched by tournamentIndex, so slot i holds the game with that index;
				// unfinished or missing games leave a null slot.
				KoshienGameDetailData gameDetailData = gameDetailDataList.Find ( m => m.tournamentIndex == i );
				if ( gameDetailData == null || gameDetailData.gameStatus < GameMinimumData.GameStatus.EndGame ) {
					tournamentItems.Add ( null );
				} else {
					tournamentItems.Add ( gameDetailData.GetTournamentItemParam () );
				}
			}
			// Four rows make 8 + 4 + 2 + 1 items, so the first 8 params are blocks and the games
			// at indexes 0 to 6 fill rows two to four.
			lineTypes = new KoshienTournamentView.LineType[] {
				KoshienTournamentView.LineType.L1Block,
				KoshienTournamentView.LineType.L2Game, 
				KoshienTournamentView.LineType.L3Game,
				KoshienTournamentView.LineType.L4After
			} ;
		} else {
			KoshienEntryTeamDetailData topTeam = koshienData.GetSectionTopTeam ( koshienData.section );
			
			// 3行目までは常に決まっている
			// L1 : チーム名
			List < KoshienEntryTeamDetailData > sectionTeams = koshienData.GetSectionTeams ( koshienData.section );
			for ( int i = 0; i < numShowTeams; i++ ) {
				if ( i < sectionTeams.Count ) {
					// Slots past the section's team count get a null param.
					tournamentItems.Add ( sectionTeams[i].GetTournamentItemParam ( koshienData, teamCount ) );
				} else {
					tournamentItems.Add ( null );
				}
			}
			// L2 ~: ゲーム結果がはいる
			List < KoshienGameDetailData > gameDetailDataList = koshienData.GetGameDetails ( koshienData.section );
			for ( int i = 0; i < numShowTeams; i++ ) {
				KoshienGameDetailData gameDetailData = gameDetailDataList.Find ( m => m.tournamentIndex == i );
				if ( gameDetailData == null || gameDetailData.gameStatus < GameMinimumData.GameStatus.EndGame ) {
					tournamentItems.Add ( null );
				} else {
					GameTournamentItem.Param param = gameDetailData.GetTournamentItemParam ();
					if ( topTeam != null ) {
						// Each finished game param also gets the block winner's id and name once a
						// winner exists.
						param.topId = topTeam.teamId;
						param.topName = topTeam.teamName;
					}
					tournamentItems.Add ( param );
				}
			}
			
			// 16 slots use 5 rows (31 items), 8 slots use 4 and 4 slots use 3. The top row is
			// L4PreStart until the block has a top team and L4Block after that.
			if (numCurrentTeams == blockTeamCount128) {
				lineTypes = new KoshienTournamentView.LineType[] {
					KoshienTournamentView.LineType.L1Team,
					KoshienTournamentView.LineType.L2Game, 
					KoshienTournamentView.LineType.L3Game,
					KoshienTournamentView.LineType.L4Game,
					(topTeam == null ? KoshienTournamentView.LineType.L4PreStart : KoshienTournamentView.LineType.L4Block)
				} ;
			} else if (numCurrentTeams == blockTeamCount64) {
				lineTypes = new KoshienTournamentView.LineType[] {
					KoshienTournamentView.LineType.L1Team,
					KoshienTournamentView.LineType.L2Game, 
					KoshienTournamentView.LineType.L3Game,
					(topTeam == null ? KoshienTournamentView.LineType.L4PreStart : KoshienTournamentView.LineType.L4Block)
				} ;
			}else if (numCurrentTeams == blockTeamCount32) {
				lineTypes = new KoshienTournamentView.LineType[] {
					KoshienTournamentView.LineType.L1Team,
					KoshienTournamentView.LineType.L2Game, 
					(topTeam == null ? KoshienTournamentView.LineType.L4PreStart : KoshienTournamentView.LineType.L4Block)
				} ;
			}
		}

		
		// ラインごとに自分が勝利したといえるギリギリのところは何勝しているかで数値が変えるので計算
		int topTimeOffset = 0;
		// In the final, items start from blockTournamentTopWinCount wins, minus one when the entry
		// count is at most koshienRound6EntryNum and minus one more at most koshienRound5EntryNum;
		// block sections start from 0.
		if(koshienData.section == 0){
			topTimeOffset = KoshienData.blockTournamentTopWinCount;

			if(teamCount <= Obtero.Const.koshienRound6EntryNum){
				topTimeOffset--;
			}

			if(teamCount <= Obtero.Const.koshienRound5EntryNum){
				topTimeOffset--;
			}
		}
		
		TournamentViewSetUp(lineTypes, tournamentItems, topTimeOffset);
	}

	public void TournamentViewSetUp(KoshienTournamentView.LineType[] lineTypes, List<TournamentItem.TournamentItemParam> param, int startTimeOffset)
	{
		// The shield stays up until the coroutine has swapped the views.
		ShieldManager.Instance.DisplayClearShield ();

		StartCoroutine (CoTournamentViewSetUp (lineTypes, param, startTimeOffset));
	}

	public IEnumerator CoTournamentViewSetUp(KoshienTournamentView.LineType[] lineTypes, List<TournamentItem.TournamentItemParam> param, int startTimeOffset)
	{
		// The new bracket is always built into the view that isn't on screen, parked 5000 units
		// below while it fills.
		KoshienTournamentView newTournamentView = (_currentTournamentView == _primaryTournamentView) ? _secondaryTournamentView : _primaryTournamentView;
		newTournamentView.transform.localPosition = new Vector3(0, -5000f, 0);
		newTournamentView.SetUp(lineTypes, param, startTimeOffset);

		// Waiting a frame lets the grids flagged with repositionNow lay out before the view is
		// shown.
		yield return 0;

		if (_currentTournamentView != null) {
			_currentTournamentView.transform.localPosition = new Vector3 (0, -5000f, 0);
		}
		newTournamentView.transform.localPosition = Vector3.zero;

		if (_currentTournamentView != null) {
			// Only the old view's items are destroyed; the object stays for the next alternation.
			_currentTournamentView.Clear ();
			_currentTournamentView = newTournamentView;
		}
		ShieldManager.Instance.HideClearShield ();
	}
}
