using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 汎用リストコンテナ
/// GameObject.SetActive()をListContainerBaseで自動的にCallして欲しい時はこっちを利用すると良いよ！
/// </summary>
public class ListContainer : ListContainerBase
{

	/// <summary>
	/// リストアイテムの追加
	/// </summary>
	/// <typeparam name="T">リストアイテムクラス</typeparam>
	/// <param name="listItemParam">List item parameter.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	public T Add<T>(ListItemParam listItemParam, bool reposition = true) where T : ListItemBase
	{
		T item = CreateListItem<T>(reposition);
		item.SetUp(listItemParam);
		return item;
	}

	/// <summary>
	/// スペーサーの追加
	/// </summary>
	/// <typeparam name="T">スペーサークラス</typeparam>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	public void AddSpacer<T>(bool reposition) where T : ListItemBase
	{
		CreateSpacer<T>(reposition);
	}

	/// <summary>
	/// リストアイテムをセットする
	/// </summary>
	/// <typeparam name="T">アイテムの型</typeparam>
	/// <param name="to">挿入位置(-1可)</param>
	/// <param name="ignoreSpacer">If set to <c>true</c> ignore spacer.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <param name="listItemParam">List item parameter.</param>
	public void Insert<T>(int to, bool ignoreSpacer, bool reposition, ListItemParam listItemParam) where T : ListItemBase
	{
		// The base Insert makes the item and this call fills it. to may be -1.
		this.Insert<T>(to, ignoreSpacer, reposition).SetUp(listItemParam);
	}

	/// <summary>
	/// リストスペーサーをセットする
	/// </summary>
	/// <typeparam name="T">スペーサーの型</typeparam>
	/// <param name="to">挿入位置(-1可)</param>
	/// <param name="ignoreSpacer">If set to <c>true</c> ignore spacer.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <param name="listItemParam">List item parameter.</param>
	public void InsertSpacer<T>(int to, bool ignoreSpacer, bool reposition, ListItemParam listItemParam) where T : ListItemBase
	{
		this.InsertSpacer<T>(to, ignoreSpacer, reposition).SetUp(listItemParam);
	}
 
	/// <summary>
	/// ListItemをInsertする
	/// 並びが逆になるらしいのでそれに合わせてListItemParamsは逆から割り当てることにしています
	/// </summary>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	/// <param name="to">To.</param>
	/// <param name="ignoreSpacer">If set to <c>true</c> ignore spacer.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <param name="parameters">Parameters.</param>
	public void InsertRange<T>(int to, bool ignoreSpacer, bool reposition, List<ListItemParam> parameters) where T : ListItemBase
	{
		// A null list creates zero items, and the loop then never reads parameters.
		List<T> listItems = this.InsertRange<T>(to, parameters != null ? parameters.Count : 0, ignoreSpacer, reposition);
		for (int i = 0; i < listItems.Count; i++)
		{
			listItems[i].SetUp(parameters[parameters.Count - i - 1]);
		}
	}

	/// <summary>
	/// リストアイテムをセットする
	/// </summary>
	/// <param name="listItemParams">List item parameters.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public virtual void Set<T>(List<ListItemParam> listItemParams, bool reposition = true) where T : ListItemBase
	{
		// The base grows or shrinks the pool to the count and returns the items in order. A null
		// list throws.
		List<ListItemBase> currentListItems = this.Set<T>(listItemParams.Count, reposition);
		for (int i = 0; i < currentListItems.Count; i++)
		{
			T item = (T) currentListItems[i];
			// A reused item that already holds the same param object is skipped, so changing a
			// param's fields in place won't refresh it.
			if (item.currentListItemParam != listItemParams[i])
			{
				item.SetUp(listItemParams[i]);
			}
		}
	}

	/// <summary>
	/// リストアイテムをセットする
	/// パラメータ指定でのジェネリック型を行ったバージョン
	/// </summary>
	/// <param name="listItemParams">List item parameters.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <typeparam name="I">The 1st type parameter.</typeparam>
	/// <typeparam name="P">The 2nd type parameter.</typeparam>
	public void Set<I, P>(List<P> listItemParams, bool reposition = true) where I : ListItemBase where P : ListItemParam
	{
		List<ListItemBase> currentListItems = this.Set<I>(listItemParams.Count, reposition);
		for (int i = 0; i < currentListItems.Count; i++)
		{
			I item = (I)currentListItems[i];
			// Same reference check as the untyped Set, so only a new param object refreshes the
			// item.
			if (item.currentListItemParam != listItemParams[i])
			{
				item.SetUp(listItemParams[i]);
			}
		}
	}

	/// <summary>
	/// リストアイテムをセットする（外部からはこちらを呼ぶ）
	/// </summary>
	/// <param name="listItemParams">表示させるアイテムのパラメータのリスト</param>
	/// <param name="reposition">表示後にリポジションを行うかどうか</param>
	/// <typeparam name="T">アイテム引数の型</typeparam>
	public Coroutine SetAsync<T>(List<ListItemParam> listItemParams, bool reposition) where T : ListItemBase
	{
		// Runs as a coroutine on this container, so disabling the object stops it halfway.
		return StartCoroutine(CoSet<T>(listItemParams, reposition));
	}

	/// <summary>
	/// リストアイテムをセットする
	/// const参照を器用に行うための仕組み
	/// </summary>
	/// <param name="listItemParams">List item parameters.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <typeparam name="I">The 1st type parameter.</typeparam>
	/// <typeparam name="P">The 2nd type parameter.</typeparam>
	public Coroutine SetAsync<I, P>(List<P> listItemParams, bool reposition) where I : ListItemBase where P : ListItemParam
	{
		return StartCoroutine(CoSet<I, P>(listItemParams, reposition));
	}

	/// <summary>
	/// リストアイテムとスペーサーを設置
	/// </summary>
	/// <param name="listItemParams">List item parameters.</param>
	/// <param name="reposition">If set to <c>true</c> reposition.</param>
	/// <typeparam name="TIteam">The 1st type parameter.</typeparam>
	/// <typeparam name="TSpacer">The 2nd type parameter.</typeparam>
	public void SetAndAddSpacer<TIteam, TSpacer>(List<ListItemParam> listItemParams, bool reposition) where TIteam : ListItemBase where TSpacer : ListItemBase
	{
		// The returned list is cast to TIteam at each index, so it must hold only items and no
		// spacers.
		List<ListItemBase> currentListItems = this.SetAndAddSpacer<TIteam, TSpacer>(listItemParams.Count, reposition);
		for (int i = 0; i < currentListItems.Count; i++)
		{
			TIteam item = (TIteam)currentListItems[i];
			if (item.currentListItemParam != listItemParams[i])
			{
				item.SetUp(listItemParams[i]);
			}
		}
	}
}
