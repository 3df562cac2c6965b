/*
 * Switches appeal-board scenes between views, with one view for each state. Subclasses fill
 * _viewParamDict with a ViewParam for each StateType. Each ViewParam bundles callbacks that return
 * the view, its speech-bubble text and a back action. ChangeViewParam makes the chosen param
 * current, activates its view and hands it the data. If the old and new params share a view, only
 * the serif may play; otherwise the old view slides out while the new one slides in, or is simply
 * hidden, and PlaySerif is the hook for the bubble.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

/// <summary>
/// 勧誘版シーンの基底クラス
/// </summary>
public class AppealBoardSceneBase : SceneRoot
{
    /// <summary>
    /// Filled by subclasses; ChangeViewParam(StateType, ...) indexes it directly, so a state with
    /// no entry throws KeyNotFoundException instead of reaching the null check.
    /// </summary>
    protected Dictionary<StateType, ViewParam> _viewParamDict;
    /// <summary>
    /// The param currently shown; null until the first successful ChangeViewParam, which then
    /// treats the change as having no previous view.
    /// </summary>
    protected ViewParam _viewParam;

    public enum StateType
    {
        Default,
        Complete,
        Register,
        Update,
    }

    /// <summary>
    /// A null callback makes GetView and GetSerif return null and makes Back do nothing.
    /// </summary>
    protected class ViewParam
    {
        private ViewDelegate _onView;
        private SerifDelegate _onSerif;
        private BackDelegate _onBack;

        public StateType stateType { get; private set; }

        public ViewParam(StateType stateType, ViewDelegate onView,SerifDelegate onSerif,BackDelegate onBack)
        {
            this.stateType = stateType;
            _onView = onView;
            _onSerif = onSerif;
            _onBack = onBack;
        }

        public ScoutProfileViewBase GetView()
        {
            if (_onView != null)
            {
                return _onView();
            }
            return null;
        }

        public string GetSerif()
        {
            if (_onSerif != null)
            {
                return _onSerif();
            }
            return null;
        }

        public void Back()
        {
            if (_onBack != null)
            {
                _onBack();
            }
        }

        public delegate ScoutProfileViewBase ViewDelegate();
        public delegate string SerifDelegate();
        public delegate void BackDelegate();
    }

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// viewのステートを変更
    /// </summary>
    /// <param name="stateType">ステートタイプ</param>
    /// <param name="data">取得情報</param>
    /// <param name="withSerif">吹き出し表示の有無</param>
    /// <param name="isSlide">スライド演出を行うか</param>
    /// <param name="direction">スライドの向き</param>
    protected void ChangeViewParam(StateType stateType, object data, bool withSerif = true, 
        bool isSlide = true, SlideObject.SlideDirection direction = SlideObject.SlideDirection.Left)
    {
        ViewParam viewParam = _viewParamDict[stateType];
        ChangeViewParam(viewParam, data, withSerif, isSlide, direction);
    }

    /// <summary>
    /// viewのステートを変更
    /// </summary>
    /// <param name="myParam"></param>
    /// <param name="data"></param>
    /// <param name="withSerif"></param>
    /// <param name="isSlide"></param>
    /// <param name="direction"></param>
    protected void ChangeViewParam(ViewParam myParam, object data, bool withSerif = true, 
        bool isSlide = true, SlideObject.SlideDirection direction = SlideObject.SlideDirection.Left)
    {
        if (myParam == null)
        {
            Debug.LogError("viewParam是null");
            return;
        }

        // Reselecting the current param is rejected before anything changes, so _viewParam and
        // every view stay as they were.
        if (myParam == _viewParam)
        {
            Debug.LogError("現在的viewParam被指定為同樣的viewParam");
            return;
        }
        
        ViewParam oldParam = _viewParam;
        // _viewParam is switched before the view work, so the slide callbacks and PlaySerif below
        // already see the new state.
        _viewParam = myParam;

        // The view is activated before SetData, and this happens even when the new state reuses
        // the old state's view.
        _viewParam.GetView().gameObject.SetActive(true);
        _viewParam.GetView().SetData(data);

        // Two states can return the same view object; then only its data changes and no slide
        // runs.
        if (oldParam != null && oldParam.GetView() == _viewParam.GetView())
        {
            //前と同じviewの場合は、画面遷移なし
            Debug.LogWarning("在同樣的view下僅有狀態發生變化");
            if (withSerif)
            {
                PlaySerif();
            }
            return;
        }

        if (isSlide)
        {
            //スライド演出
            SlideObject.Ready(direction);
            // The outgoing view is reactivated and both views are reset to their start positions,
            // so each slide begins from a known place.
            oldParam.GetView().gameObject.SetActive(true);
            oldParam.GetView().slide.ResetPosition();
            _viewParam.GetView().slide.ResetPosition();
            // The old view is deactivated only when its slide-out finishes, so it stays visible
            // during the animation.
            oldParam.GetView().slide.SlideOut(() => 
            {
                oldParam.GetView().gameObject.SetActive(false);
            });
            // With a slide, the serif waits until the new view has fully slid in.
            _viewParam.GetView().slide.SlideIn(() => 
            {
                if (withSerif)
                {
                    PlaySerif();
                }
            });
        }
        else
        {
            // Without a slide the switch is immediate; on the first call oldParam is null and
            // there is nothing to hide.
            if (oldParam != null)
            {
                oldParam.GetView().gameObject.SetActive(false);
            }

            if (withSerif)
            {
                PlaySerif();
            }
        }
    }

    /// <summary>
    /// Empty here, so a scene that does not override it shows nothing even when withSerif is true.
    /// </summary>
    protected virtual void PlaySerif()
    {

    }
}
