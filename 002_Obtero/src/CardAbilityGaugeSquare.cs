/*
 * Applies a card that turns the player's ability gauge squares into squares of the card's own
 * ability type. Execute collects the candidate squares, hands them to ChangeSquareData, and either
 * finishes at once or plays the card's default animation followed by the square change animation.
 * _effect is read inside GetAbilitySquares and used later by ChangeSquare, so the square list must
 * be built before any square is redrawn. _squareIndexs carries the same list from Execute through
 * to OnAnimationComplete.
 */
using System.Collections.Generic;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using UnityEngine;

public class CardAbilityGaugeSquare : CardChangeSquaresBase
{
    private CardAbilityGaugeSquareAttrsData _effect;
    private List<int> _squareIndexs;

    public override void Setup(PracticeController practiceControler, object cardResult)
    {
        base.Setup(practiceControler, cardResult);
        // Replaces the base result with the card-specific result type, parsed from the JSON text
        // of cardResult.
        result = Newtonsoft.Json.JsonConvert.DeserializeObject<CardAbilityGaugeSquareResultData>(cardResult.ToString());
    }

    protected override void Execute()
    {
        _squareIndexs = GetAbilitySquares();
        // When ChangeSquareData returns false, no animation plays and the card finishes straight
        // away.
        if (ChangeSquareData(_squareIndexs))
        {
            DefaultAnimation(delegate
            {
                DestroyCardImage();
                PlayChangeSquareAnimation(_squareIndexs, ChangeSquare, OnAnimationComplete);
            });
        }
        else
        {
            OnFinish();
        }
    }

    private List<int> GetAbilitySquares()
    {
        PracticeState state = PracticeServiceGenerated.New().GetState();
        List<int> result = practiceControler.GetSquaresFromPlayer(SquareData.SquareType.AbilityGauge);
        _effect = data.GetCardEffect<CardAbilityGaugeSquareAttrsData>();

        // The counter advances only when nothing is removed, because RemoveAt shifts the next
        // entry into slot i. For example, [3, 7, 9] with square 7 already matching becomes [3, 9].
        for (int i = 0; i < result.Count; )
        {
            int index = result[i];
            AbilityType a = state.squareDataList[index].GetTypedAttrs<AbilityGaugeSquareAttrsData>().abilityType;
            if (a == _effect.abilityType)
            {
                result.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        return result;
    }

    private void ChangeSquare(RuntimeSquareBase square)
    {
        square.SwitchAnimationState(false);

        // The sprite name is built from the card's ability type, so the redrawn icon shows the new
        // type.
        square.icon.spriteName = "square_obj_ability_" + _effect.abilityType.ToSnakeString();
        square.icon.MakePixelPerfect();
    }

    private void OnAnimationComplete()
    {
        // SetupSquares runs only after the change animation has ended, and OnFinish then destroys
        // the card.
        SetupSquares(_squareIndexs);
        OnFinish();
    }
}
