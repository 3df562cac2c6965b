/*
 * Card that turns each CoinGet square returned by GetSquaresFromPlayer into a big-coin square. It
 * writes the server's square data to the state and plays the animation only if that succeeds. Each
 * panned-over square gets the big coin sprite, then the squares are rebuilt and the card finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;
using Obtero.Models;
using Obtero.Service;

public class CardMultiCoinGetSquare : CardChangeSquaresBase
{
    List<int> _squareIndexs;

    public CardMultiCoinGetSquare()
        : base()
    {

    }

    public override void Setup(PracticeController practiceControler, object cardResult)
    {
        base.Setup(practiceControler, cardResult);
        result = JsonConvert.DeserializeObject<CardMultiCoinGetSquareResultData>(cardResult.ToString());
    }

    protected override void Execute()
    {
        _squareIndexs = practiceControler.GetSquaresFromPlayer(SquareData.SquareType.CoinGet);
        if (ChangeSquareData(_squareIndexs))
        {
            DefaultAnimation(() =>
            {
                DestroyCardImage();
                PlayChangeSquareAnimation(_squareIndexs, ChangeSquare, OnAnimationComplete);
            });
        }
        else
        {
            // On a count mismatch the card finishes without playing any animation.
            OnFinish();
        }
    }

    void ChangeSquare(RuntimeSquareBase square)
    {
        // The icon is resized to the new sprite's native size.
        square.icon.spriteName = "square_obj_coin_big";
        square.icon.MakePixelPerfect();
    }

    void OnAnimationComplete()
    {
        SetupSquares(_squareIndexs);
        OnFinish();
    }
}
