/*
 * Card that adds its effect's dice count to the practice state's remaining dice and saves it. It
 * then plays a sound and the default card animation, and finishes after the dice-gain animation
 * starting from the card's position.
 */
using UnityEngine;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class CardDiceCount : CardBase
{

    CardDiceCountAttrsData _effect = null;

    protected override void Execute()
    {
        _effect = data.GetCardEffect<CardDiceCountAttrsData>();

        int diceCount = _effect.diceCount;
        PracticeState state = PracticeServiceGenerated.New().GetState();
        // For example, 2 remaining dice plus a diceCount of 3 gives 5; this is saved before any
        // animation plays.
        state.remainDiceCount += diceCount;
        state.SaveResumeData();

        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.UseDiceGetCard);
        DefaultAnimation(() =>
        {
            DestroyCardImage();
            practiceControler.PlayDiceGetAnimation(cardDefaulAnimationPosition, diceCount, OnAnimationComplete);
        });
    }

    void OnAnimationComplete()
    {
        OnFinish();
    }
}
