using UnityEngine;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Service;


/// <summary>
/// シーン用 : スペシャルエリアアイテム
/// </summary>
public abstract class PracticeSpecialAreaItemBase
{
	/// <summary>
	/// 動作成功 delegate
	/// </summary>
	public delegate void SuccessDelegate( PracticeListScene.NextSceneType nextSceneType ) ;
	
	/// <summary>
	/// エリア選択時の動作
	/// </summary>
	public abstract void OnSelectArea( ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, System.Action reloadCurrentAreaList ) ;
}
