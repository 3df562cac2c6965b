using Obtero;
using Beltelio.Util;

namespace Obtero.Models.Data {
	/// <summary>
	/// A sequential id range whose count is derived from its ends.
	/// </summary>
	public class SeqIdData {
		/// <summary>
		/// 連動番号最初のid
		/// </summary>
		/// <value>The first identifier.</value>
		public int firstSeqId {get{return this._firstSeqId;}}
		/// <summary>
		/// 連動番号最後のid
		/// </summary>
		/// <value>The last identifier.</value>
		public int lastSeqId {get{return this._lastSeqId;}}
		/// <summary>
		/// 連動番号の数
		/// </summary>
		/// <value>The count.</value>
		public int count {get{return this._count;}}
		private int _firstSeqId;
		private int _lastSeqId;
		private int _count;

		public SeqIdData() {

		}

		/// <summary>
		/// 連動番号IDをセットする
		/// </summary>
		/// <returns><c>true</c>, if seq identifier was set, <c>false</c> otherwise.</returns>
		/// <param name="firstSeqId">First seq identifier.</param>
		/// <param name="lastSeqId">Last seq identifier.</param>
		public bool SetSeqId(int firstSeqId, int lastSeqId) {
			// True only when either end changed, so callers can skip work on an identical range.
			var result = (this._firstSeqId != firstSeqId || this._lastSeqId != lastSeqId);
			this._firstSeqId = firstSeqId;
			this._lastSeqId = lastSeqId;
			// The count is recomputed even when nothing changed.
			UpdateCount();
			return result;
		}

		/// <summary>
		/// 保持しているデータから連動数を計算する
		/// </summary>
		public void UpdateCount()
		{
			this._count = this.GetCount (this._firstSeqId, this._lastSeqId);
		}

		/// <summary>
		/// 引数から連動数を計算する
		/// </summary>
		/// <param name="firstSeqId">First seq identifier.</param>
		/// <param name="lastSeqId">Last seq identifier.</param>
		public int GetCount(int firstSeqId, int lastSeqId) {
			// Either end of 0 or below means no range, count 0. Otherwise inclusive: 5 to 9 gives
			// 5. A last below first gives zero or a negative count.
			if (firstSeqId > 0 && lastSeqId > 0) {
				return lastSeqId - firstSeqId + 1;
			}
			return 0;
		}
	}
}
