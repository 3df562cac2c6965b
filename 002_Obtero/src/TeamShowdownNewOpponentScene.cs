/*
 * Shows a banner announcing the start of a new showdown day. Open passes a number and a completion
 * callback, and InitAsync formats the number into the localized "team_showdown_new_day_start"
 * text. StartScene fades a shield to half opacity and slides the banner in, enabling the tap
 * collider once it arrives. Close reverses this and removes the scene, and Format runs onComplete.
 */
using UnityEngine;
using System;
using Beltelio;

public class TeamShowdownNewOpponentScene : SceneRoot
{
    private class Param
    {
        public int parse;
        public CompleteDelegate onComplete;
    }

    [SerializeField]
    private ColorObject _shield;
    [SerializeField]
    private SlideInOutObject _slideInOut;
    [SerializeField]
    private GameObject _tapCollider;
    [SerializeField]
    private UILabel _dateLabel;
    private Param _param;

    public static void Open(int parse, CompleteDelegate onComplete)
    {
        var param = new Param();
        param.parse = parse;
        param.onComplete = onComplete;
        SceneManager.Instance.AddScene<TeamShowdownNewOpponentScene>(null, param);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _param = (Param)sceneParam;

        _shield.alpha = 0f;
        _shield.gameObject.SetActive(true);
        // The tap collider stays off until the slide-in finishes, so taps during the animation do
        // nothing.
        _tapCollider.SetActive(false);
    }

    public override void InitAsync(System.Action onComplete)
    {
        if (_param != null)
        {
            var dateText = Localization.instance.Get("team_showdown_new_day_start");
            _dateLabel.text = string.Format(dateText, _param.parse);
        }

        _slideInOut.SlideOut(true);

        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();

        _shield.ChangeAlpha(0.5f, 0.3f);
        _slideInOut.SlideIn(false, () =>
        {
            _tapCollider.SetActive(true);
        });
    }

    private void Close()
    {
        // Disabling the collider first stops repeated taps from starting a second close.
        _tapCollider.SetActive(false);

        _shield.ChangeAlpha(0, 0.3f);
        _slideInOut.SlideOut(false, () =>
        {
            SceneManager.Instance.RemoveScene<TeamShowdownNewOpponentScene>();
        });
    }

    public override void Format()
    {
        base.Format();
        _shield.gameObject.SetActive(false);
        // The completion callback runs when the scene is torn down, not when Close starts, and
        // only once since _param is cleared right after.
        if (_param != null && _param.onComplete != null)
        {
            _param.onComplete();
        }
        _param = null;
    }

    public delegate void CompleteDelegate();
}
