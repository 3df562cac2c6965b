/*
 * Base component for one page under a PageManager. It forwards press and drag input to the
 * manager, so swiping still pages while touching page content. SetAsync stores the page parameter
 * and calls Set, and starts the CoSet coroutine only when Set reports it has not finished.
 * Subclasses override Set, CoSet, OnPageChange and Release to build and tear down their content.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class PageContent : BaseScript
{
    [System.NonSerialized]
    public PageManager pageManager;
    [System.NonSerialized]
    public int index;
    protected object pageParam;

    public void OnPress (bool pressed)
    {
        if (pageManager != null)
        {
            pageManager.OnPress(pressed);
        }
    }

    public void OnDrag (Vector2 delta)
    {
        if (pageManager != null)
        {
            pageManager.OnDrag(delta);
        }
    }

    /// <summary>
    /// コンテンツの生成処理を開始する。 関数内で内容を生成し、生成処理が終了していればnullを返して終了する。
    /// 生成処理が終了していなければ<see cref="Set"/>を呼び出し、終了後に<see cref="CoSet"/>を呼び出してコルーチンを返す。
    /// </summary>
    public Coroutine SetAsync(object pageParam)
    {
        this.pageParam = pageParam;
        // The base Set returns false, so a subclass that does not override it always runs CoSet.
        // The returned Coroutine lets PageManager yield until setup ends, and a null return means
        // setup already finished.
        if (! this.Set())
        {
            return this.StartCoroutine(this.CoSet());
        }
        return null;
    }

    /// <summary>
    /// コンテンツを同期的に生成するメソッド。 處理は直ちに終了し、親クラスの<see cref="Set"/>が
    /// falseを返す場合<see cref="CoSet"/>を呼び出し生成終了を待つ。
    /// </summary>
    protected virtual bool Set()
    {
        return false;
    }

    /// <summary>
    /// 非同期に生成を行う場合の、実処理を行うコルーチン。 子クラスの<see cref="Set"/>がfalseを返していれば<see cref="SetAsync"/>
    /// 終了後に呼び出される。
    /// </summary>
    protected virtual IEnumerator CoSet()
    {
        yield return null;
    }

    /**
     * @breif
     *      Page切り替えイベントを受ける。子クラスで処理を実装する
     * @param currentIndex
     *      現在のページ数
    */
    public virtual void OnPageChange(int currentIndex)
    {
    }

    public void ResetCache ()
    {
        // Only the stored parameter is dropped; the built content is left as is.
        this.pageParam = null;
    }

    public virtual void Release()
    {
        // Dropping the manager stops input forwarding, because OnPress and OnDrag check it for
        // null.
        this.pageManager = null;
    }
}
