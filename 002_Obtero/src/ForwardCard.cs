/*
 * Card that forces the next die result to its effect's forward value. It writes that value into
 * the first entry of the saved next-dots list and shows the clear shield. After 0.2 seconds it
 * tweens the card onto the die, then hides the shield and rolls the die with that value.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Holoville.HOTween;

public class ForwardCard : CardBase
{
    const float animationTime = 0.2f;
    const float delayStart = 0.2f;

    protected override void Execute()
    {
        int forwardDots = ((ForwardCardAttrsData)data.GetCardEffect()).forward;
        PracticeService service = PracticeServiceGenerated.New();
        PracticeState state = service.GetState();
        state.nextDotsList[0] = forwardDots;
        service.SaveResumeData();

        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        Invoke("StartAnimation", delayStart);
    }

    void StartAnimation()
    {
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.UseDiceGetCard);

        Vector3 dicesPos = practiceControler.dice.transform.position;

        HOTween.To(_cacheTransform, animationTime,
            new TweenParms()
                .Prop("position", dicesPos)
                .Ease(EaseType.EaseInOutSine)
                .OnComplete(OnAnimationComplete));
    }

    void OnAnimationComplete()
    {
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);
        DestroyCardImage();

        int forwardDots = ((ForwardCardAttrsData)data.GetCardEffect()).forward;
        // As shown in Dice, Roll has no effect unless the die is armed.
        practiceControler.dice.Roll(forwardDots);
        OnFinish();
    }
}
