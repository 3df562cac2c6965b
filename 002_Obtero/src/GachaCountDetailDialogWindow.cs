using UnityEngine;
using Beltelio;
using Beltelio.Util;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// Dialog listing the draw count of each gacha. Tapping an item pops this window down and opens the
/// item detail window on top of it.
/// </summary>
public class GachaCountDetailDialogWindow : WindowSceneRoot
{
	/// <summary>
	/// アイテム情報表示プレハブ
	/// </summary>
	[SerializeField]
	GachaCountDetailItem _itemPrefab;

	/// <summary>
	/// テーブル
	/// </summary>
	[SerializeField]
	UITable _table;

	/// <summary>
	/// アイテム名表示フォーマット
	/// </summary>
	[SerializeField]
	string _itemNameFormat;

	/// <summary>
	/// 守備位置タイプ
	/// </summary>
	FieldingPositionType _fieldingPositionType;

	/// <summary>
	/// アイテムのリスト
	/// </summary>
	List<GameObject> _itemList = new List<GameObject>();

	/// <summary>
	/// ポップアップ中か否か一覧に戻るとfalseになる
	/// </summary>
	bool _isPopUp = true;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the close and help buttons
		WireTaps("OnTapClose", "OnTapHelp");
		_itemNameFormat = "GachaCountDetailItem{0:00000000}"; // as the prefab filled: the rows' names, numbered from 1
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init ()
	{
		base.Init ();

		// Read once in Init. Both the list items and the detail dialog use this position.
		_fieldingPositionType = MyUserData.Instance.gachaDrawPositionType;
	}

	/// <summary>
	/// 遷移パラメータによる初期化
	/// </summary>
	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);

		var tableTransform = _table.transform;

		// ガチャ情報を受け取る
		var gachaList = (List<GachaInfo>)sceneParam;

		// リストからプレハブを幾つか作る
		foreach(var gachaInfo in gachaList)
		{
			// 何か行動して回してるガチャのみ
			if (gachaInfo.HasDrawAction())
			{
				// 生成、親子設定
				var item = ObjectUtil.CloneGameObject<GachaCountDetailItem>(_itemPrefab,
				                                                            tableTransform);

				// 初期化
				item.Setup(gachaInfo, _fieldingPositionType, OnOpenGameItemDetail);

				// リストに追加
				GameObject itemObject = item.gameObject;
				// Names are numbered from 1 in the order the items were added.
				_itemList.Add(itemObject);

				// 名前を付ける
				itemObject.name = string.Format(_itemNameFormat, _itemList.Count);
			}
		}

		// 整列
		_table.repositionNow = true;
	}

	/// <summary>
	/// ガチャのアイテム詳細を再生成、隣接データ抜き
	/// </summary>
	void OnOpenGameItemDetail(GachaGameItemData gachaGameItemData)
	{
		// While the detail dialog is open, TryClose declines, so a back press does not close this
		// window from under it.
		_isPopUp = false;

		// シーン破棄する前にこれ呼ばせて
		popObject.PopDown( () => {
			// The detail dialog's close button pops this window back up and allows TryClose again.
			var spriteButtonParams = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Close,
			                                                  GetSystemMessageDialogColor(),
			                                                  () => {
				// ポップアップさせる
				popObject.PopUp();
				_isPopUp = true;
			});


			// ゲームアイテム詳細ダイアログを開く
			SceneManager.Instance.AddScene<EquipItemDialogWindow>(
				null,
				new EquipItemDialogWindow.WindowParams(
				_fieldingPositionType,
				null,
				gachaGameItemData.gameItemId,
				gachaGameItemData.normalSkillId,
				gachaGameItemData.activeSkillId, 
				gachaGameItemData.typeImageNumber,
				null,
				spriteButtonParams));
		});
	}	

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Format ()
	{
		// アイテム削除
		foreach(var item in _itemList)
		{
			Destroy(item);
		}
		_itemList.Clear();

		// The items are destroyed before base.Format runs. Destroy takes effect at the end of the
		// frame.
		base.Format ();
	}
	
	/// <summary>
	/// 閉じるボタンのイベント
	/// </summary>
	void OnTapClose()
	{
		Close();
	}

	/// <summary>
	/// ヘルプボタンのイベント
	/// </summary>
	void OnTapHelp()
	{
		// ヘルプへ飛ばす
		SceneManager.Instance.ChangeScene<HelpDetailScene>(
			HelpSectionLargeData.AnchorName.AboutLotteryCeiling,
			true);
	}


	/// <summary>
	/// 閉じられる状態なら閉じる
	/// </summary>
	public override bool TryClose()
	{
		// ポップアップ中なら閉じる
		if (_isPopUp)
		{
			Close();
			return true;
		}

		return false;
	}
}
