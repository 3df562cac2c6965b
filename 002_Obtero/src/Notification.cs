/*
 * A single banner that is parked far off-screen, slides down from above the top edge, stays for
 * two seconds, slides back up and parks again. Setup fills text and icon and adds a finish
 * callback; the showing flag blocks overlapping shows, and Dismiss clears it and invokes every
 * registered callback before parking.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Notification : BaseScript
{
    public delegate void OnDisplayFinished();
	
    [SerializeField]
    UILabel messageLabel;
    
    [SerializeField]
    UISprite background;
	
    [SerializeField]
    UISprite iconSprite;
    
    OnDisplayFinished onDisplayFinished;
	
    readonly Vector3 hidePosition = new Vector3(5000f, 0, 0);
    readonly Vector3 readyPosition = new Vector3(0, 570f, 0);
    readonly Vector3 readyPositionSafeArea = new Vector3(0, 625f, 0);


    public bool isShowing { get; private set; }
    
    public void Setup(string title, string body, string icon, OnDisplayFinished callback = null)
    {
        string message = string.Empty;
        if (string.IsNullOrEmpty(title))
        {
            message = body;
        }
        else
        {
            // With no title the body is shown alone; otherwise title and body are on separate
            // lines.
            message = title + "\n" + body;
        }
		
        messageLabel.text = message;
        iconSprite.spriteName = icon;
        // Callbacks accumulate with +=, so each Setup adds one more handler; callers remove them
        // with UnregisterCallback.
        onDisplayFinished += callback;
        isShowing = false;
        this.transform.localPosition = hidePosition;
    }
    
    public bool StartMovingNotification(SeId seid)
    {
        if (!isShowing)
        {
            StartCoroutine(CoMovingNotification());
            Singleton<SoundManager>.Instance.PlaySE(seid);
            isShowing = true;
            return true;
        }
		
        return false;
    }
	
    public bool StartMovingNotification()
    {
        if (!isShowing)
        {
            StartCoroutine(CoMovingNotification());
            isShowing = true;
            return true;
        }
		
        return false;
    }
	
    IEnumerator CoMovingNotification()
    {
        yield return null;
        yield return null;
        
        var localPosition = CameraManager.hasSafeArea ? readyPositionSafeArea : readyPosition;
        // Raises the start point by half the background height, then the tween drops by the full
        // height; e.g. height 100 from y 570 starts at 620 and ends at 520.
        localPosition.y += this.background.localSize.y / 2f;
        this.transform.localPosition = localPosition;
        
        yield return null;
        
        var tween = HOTween.To(this.transform, 0.5f, new TweenParms()
                                                                .Prop("localPosition", new Vector3(localPosition.x, localPosition.y - this.background.localSize.y, localPosition.z))
                                                                .Ease(EaseType.Linear));
        
        while (!tween.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
			
        yield return new WaitForSeconds(2f);
			
        DismissWithMoving();
    }
    
    public void DismissImmediately()
    {
        if (isShowing)
        {
            // Stopping coroutines and killing the tween before Dismiss keeps a running slide from
            // moving the banner after it is parked.
            StopAllCoroutines();
            HOTween.Kill(this.transform);
            Dismiss();
        }
    }
    
    public bool DismissWithMoving()
    {
        if (isShowing)
        {
            // Restarting from the current position means a dismiss during the slide-in moves up
            // from wherever the banner is, by one background height.
            StopAllCoroutines();
            StartCoroutine(CoDismissWithMoving());
            
            return true;
        }
        
        return false;
    }
    
    IEnumerator CoDismissWithMoving()
    {
        var localPosition = this.transform.localPosition;
        
        var tween = HOTween.To(this.transform, 0.3f, new TweenParms()
                                                                .Prop("localPosition", new Vector3(localPosition.x, localPosition.y + this.background.localSize.y, localPosition.z))
                                                                .Ease(EaseType.Linear));
        
        while (!tween.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        
        // The extra second of waiting delays the callbacks, and with them the next queued banner.
        yield return new WaitForSeconds(1f);
        
        Dismiss();
    }
    
    void Dismiss()
    {
        // The flag is cleared before callbacks run, so a callback can start a new show straight
        // away.
        isShowing = false;
        
        if (onDisplayFinished != null)
            onDisplayFinished();
        
        this.transform.localPosition = hidePosition;
    }
	
    public void UnregisterCallback(OnDisplayFinished callback)
    {
        onDisplayFinished -= callback;
    }

}
