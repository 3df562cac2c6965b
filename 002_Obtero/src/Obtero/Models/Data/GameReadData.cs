using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲーム既読管理
	/// </summary>
	public class GameReadData
	{
		/// <summary>
		/// 見つからないとき(不変値)
		/// </summary>
		const int _notFoundShowGame = -2;

		/// <summary>
		/// キー:ゲームID, Value:既読イニング
		/// </summary>
		ReadDataDictionary<int> _dictShownData;

		public GameReadData()
		{
		}

		/// <summary>
		/// 見たゲームを記録する
		/// [イニングでの既読]
		/// </summary>
		public void ShownGame(long id, int inning)
		{
			//見たところまで進める
			var readingInning = GetShowen(id);
			// Only moves forward, so reporting an earlier inning never lowers the saved progress.
			if(readingInning < inning)
			{
				_dictShownData.Read(id, inning);
			}
		}
		/// <summary>
		/// 見たゲームを獲得する
		/// </summary>
		/// <returns>見たゲームのイニング数</returns>
		public int GetShowen(long id)
		{
			// Returns -2 when the game was never viewed, which keeps it below every inning number.
			return _dictShownData.GetRead(id, _notFoundShowGame);
		}

		/// <summary>
		/// キャッシュから情報をロード
		/// </summary>
		public void LoadFromCache()
		{
			//見たデータを取得
			_dictShownData = ReadDataDictionary<int>.Load("gameData");

		}

		/// <summary>
		/// 全見たゲーム情報をキャッシュから削除する
		/// </summary>
		public void ClearShownList()
		{
			// Throws if LoadFromCache has not run yet, because the dictionary is only created
			// there.
			_dictShownData.Claar();
		}


		/// <summary>
		/// 取得したゲーム情報と最後に見たゲーム情報を見て既読かどうかを返す
		/// [イニング単位]
		/// </summary>
		/// <param name="data">取得したゲーム情報</param>
		/// <returns>true:既読 false：未読</returns>
		public bool IsShownGame(GameData data)
		{
			if(data == null)	return false;

			// A game counts as viewed once any entry exists for it, at any inning.
			return GetShowen(data.id) > _notFoundShowGame;
		}

		/// <summary>
		/// 取得したゲーム情報と最後に見たゲーム情報を見て既読かどうかを返す
		/// [ゲーム単位]
		/// </summary>
		/// <param name="data">取得したゲーム情報</param>
		/// <returns>true:既読 false：未読</returns>
		public bool IsShownCompleteGame(GameMinimumData data)
		{
			// Games with status WaitingDeploy or EndGame count as finished.
			if (data == null) return false;

			//ゲームが終わってない
			if (data.gameStatus < GameMinimumData.GameStatus.WaitingDeploy) return false;

			//既読イニングを取得
			var readingInning = MyUserData.Instance.gameReadData.GetShowen(data.id);
			//既読確認
			if (readingInning < data.currentInning) return false;

			return true;
		}

		#region インスタンス生成
		/// <summary>
		/// Loads straight away so the dictionary is ready before any other method uses it.
		/// </summary>
		public static GameReadData LoadGameFromCache()
		{
			var instance = new GameReadData();
			instance.LoadFromCache();
			return instance;
		}
		#endregion

	}
}
