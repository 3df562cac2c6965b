/*
 * Shows the prefectures from master data as a scrollable text list. When one is picked, it is
 * stored in the register state and the flow slides on to the team search. InitAsync fills the list
 * through the SetList coroutine and completes the scene's init only after that coroutine finishes.
 * The scroll offset is saved on selection and restored on the next fill, so coming back here keeps
 * the user's place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;

public class RegisterPrefectureScene : SceneRoot
{
	#region ----------Serializable----------

	public TextListContainer textListContainer;

	#endregion

	public override void Awake()
	{
		// as the scene file filled: the list's row prefab
		textListContainer.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		base.Awake();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get( "tutorial_team_search_title" );
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.OnlyBack;
	}

	#region Scene lifecycle

	public override void InitAsync (System.Action onComplete)
	{
		List<PrefectureData> prefectures = MasterDataManager.prefectures;

		// With no prefectures the error is reported and base.InitAsync is never reached, so
		// onComplete is not called.
		if ( prefectures.Count < 1 )
		{
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( Metadata.CreateError( ErrorData.ErrorId.InvalidData ) );
			return;
		}

		StartCoroutine( SetList( prefectures, () => {
				base.InitAsync( onComplete );
			} ) );
	}

	IEnumerator SetList( List<PrefectureData> prefectures, System.Action onComplete )
	{
		List<TextListItem.TextListItemParam> textListItemParams = new List<TextListItem.TextListItemParam>();
		foreach ( PrefectureData prefecture in prefectures )
		{
			// The prefecture id is the row's value; OnItemSelect casts it back to int.
			textListItemParams.Add( new TextListItem.TextListItemParam( prefecture.name, OnItemSelect, prefecture.id ) );
		}
		textListContainer.Set( textListItemParams, true );
		// Restores the offset that OnItemSelect saved before this scene was left.
		textListContainer.SetScrollValue( RegisterServiceGenerated.New().GetState().prefectureListScrollValue );
		yield return new WaitForEndOfFrame();
		textListContainer.CheckItemState( true );
		yield return new WaitForEndOfFrame();
		// onComplete is optional; InitAsync passes a lambda that finishes the base init.
		if ( onComplete != null )
		{
			onComplete();
		}
	}

	public override void StartScene ()
	{
		base.StartScene();

		StartCoroutine( this.textListContainer.CoStartSlideActiveItem(20) );
	}

	private void OnItemSelect( object val )
	{
		// Saved before sliding away so SetList can restore it when the list is rebuilt.
		RegisterServiceGenerated.New().GetState().prefectureListScrollValue = textListContainer.GetScrollValues();
		int prefectureId = (int)val;
		RegisterServiceGenerated.New().SetPrefecture( MasterDataManager.GetPrefecture( prefectureId ) );
		SlideToScene<RegisterTeamScene>( SlideObject.SlideDirection.Left, null, true );
	}

	#endregion

	#region End scene lifecycle

	public override void Format ()
	{
		base.Format();
		// Empties the list so the next InitAsync builds it from scratch.
		textListContainer.Clear();
	}

	#endregion

	#region Top Navi

	public override void OnGlobalNaviBack ()
	{
		Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
		SlideToScene<RegisterFarmTeamRecommendScene>( SlideObject.SlideDirection.Right, null, true );
	}

	#endregion
}
