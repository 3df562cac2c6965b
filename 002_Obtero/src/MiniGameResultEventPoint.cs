/*
 * Counts an event point display from a past value up to a current one and titles it by its Type.
 * Setup sets both values, and Play animates the number and ends through PlayComplete, which a
 * caller can also invoke early to snap to the result.
 */
using Beltelio.Scene;
using Obtero.Models.State;
using UnityEngine;

public class MiniGameResultEventPoint : BaseScript
{
    [SerializeField]
    MiniGamePointObject _point;

    [SerializeField]
    UILabel _label;

    [SerializeField]
    Type _type;

    long _current;
    bool _isPlaying;

    public bool isPlaying
    {
        get { return _isPlaying; }
    }


    public override void Init()
    {
        base.Init();
        // The prefab held its title label, as the prefab file built it.
        _label = MiniGameController.Own<UILabel>(_label, transform);

        // A title given through SetTitle(string) before Init clears this flag and is kept;
        // otherwise the title is chosen from _type.
        if (_autoSetTitle)
        {
            SetTitle();
        }
    }

    public void Setup(long past, long current)
    {
        _current = current;
        _point.currentPoint = past;
    }

    void SetTitle()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();

	    // Without a state the label is left as it was.
	    if (state == null)
	    {
		    Debug.LogError("MiniGameHelper.GetMiniGameState() return null");
		    return;
	    }

        switch (_type)
        {
            case Type.TeamKnockDownPoint:
                string format = Localization.instance.Get("minigame_result_term_knock_down_point_title");
                _label.text = string.Format(format, state.miniGame.GetTermName());
                break;

            default:
                _label.text = string.Empty;
                break;
        }
        
    }
    bool _autoSetTitle = true;

    // Title設定が自動で設定できない時
    public void SetTitle(string title)
    {
        _label.text = title;
        _autoSetTitle = false;
    }

    public void Play(float time)
    {
        _isPlaying = true;
        _point.SetNumber(_current, time, () => 
        {
            PlayComplete(0);
        });
    }


    /// <summary>
    /// num is added on top of the final value: with current 120 and num 30, the counter is forced
    /// to finish at 120 and currentPoint is then left at 150.
    /// </summary>
    public void PlayComplete(int num)
    {
        _isPlaying = false;
        _point.SetNumber(_current, 0.6f);
        _point.Complete();
        _point.currentPoint = _current + num;
    }

    public enum Type
    {
        TeamKnockDownPoint,
    }

}
