/*
 * Remembers choices made on the collection screens (the selected card, the selected extension, the
 * last small tab, sort settings and the easy composition filter) so they survive moving between
 * pages.
 */
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
	public class ExtensionState : IBaseState
	{
        /// <summary>
        /// Starts false with every new state.
        /// </summary>
        public bool playedTutorial = false; //チュートリアルを最初から遊んでいるか

		public ExtensionState()
		{
		}


        //バトルコレクション
        //ゲーム開始前にポップアップで選択したカード(ローカルパーソルデータ)
        public UserGameItemLargeData selectedGameItem { get; set; }

        //ごっこコレクション
        public UserExtensionLargeData selectedExtension { get; set; }	// こちらのページのコーナーの場合はこれをセットする
        public int tabIndex { get; set; }			// 前回最後に開いていたタブ（小）の状態を保持（前ページに戻った時用）

		/// <summary>バトルコレクションのソート情報</summary>
		public SortUtil.SortInfo itemSelectSceneSort { get; set; }

		/// <summary>ごっこコレクションのソート情報</summary>
		public SortUtil.SortInfo extensionSelectSceneSort { get; set; }

		/// <summary>かんたんごっこ編成条件情報</summary>
		public EasyCompositionFilter easyCompostionFilter { get; set; }
    }
}
