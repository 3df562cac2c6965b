/*
 * Base for cards that rewrite board squares. A subclass first writes the server's returned square
 * data into the saved practice state with ChangeSquareData. It then calls
 * PlayChangeSquareAnimation, which pans the camera over each affected square and runs the subclass
 * callback before each square's own change animation. When the pan completes, the subclass
 * rebuilds the squares with SetupSquares. The callbacks and the camera's starting position sit in
 * fields between the start call and completion, so only one change sequence can be tracked at a
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Holoville.HOTween;

public class CardChangeSquaresBase : CardBase
{
    public delegate void OnChangeSquare(RuntimeSquareBase square);
    OnComplete _onChangeSquareComplete;
    OnChangeSquare _onChangeSquare;
    Vector3 _originCameraPosition;

    /// <summary>
    /// マス情報を変更する.
    /// </summary>
    /// <param name="squareIndexs"></param>
    /// <returns></returns>
    protected bool ChangeSquareData(List<int> squareIndexs)
    {
        // The server's squares pair with the local indexes by position, so the two counts must
        // match. For example, indexes [3, 7] send result.squares[0] to square 3 and
        // result.squares[1] to square 7. On a mismatch nothing is written and false is returned.
        if (squareIndexs.Count == result.squares.Count)
        {
            PracticeState state = PracticeServiceGenerated.New().GetState();
            for (int i = 0; i < squareIndexs.Count; i++)
            {
                int index = squareIndexs[i];
                state.ChangeSquareData(index, result.squares[i]);
            }
            // Saved once, after every square has been changed, rather than once per square.
            state.SaveResumeData();
            return true;
        }
        else
        {
            string noticeMessage = string.Format("Local has {0} squares but server return {1} squares.", squareIndexs.Count, result.squares.Count);
            Debug.LogError(noticeMessage);
            return false;
        }
    }

    /// <summary>
    /// マスを初期化する.
    /// </summary>
    /// <param name="squareIndexs"></param>
    protected void SetupSquares(List<int> squareIndexs)
    {
        for (int i = 0; i < squareIndexs.Count; i++)
        {
            int index = squareIndexs[i];
            practiceControler.SetUpSquare(index);
            // After it is rebuilt, the square the player stands on has its solid widgets hidden.
            if (index == practiceControler.currentSquareIndex)
            {
                practiceControler.Squares[index].SetSolidWidgetsDisplay(false);
            }
        }
    }

    /// <summary>
    /// マス変化のアニメーションを再生.
    /// </summary>
    /// <param name="squareIndexs"></param>
    /// <param name="onChange"></param>
    /// <param name="onComplete"></param>
    protected void PlayChangeSquareAnimation(List<int> squareIndexs, OnChangeSquare onChange, OnComplete onComplete)
    {
        _onChangeSquareComplete = onComplete;
        _onChangeSquare = onChange;
        _originCameraPosition = practiceControler.practiceCamera.transform.localPosition;
        // The list is copied so that removing the player's current square does not change the
        // caller's list; the camera pass skips that square.
        List<int> list = new List<int>(squareIndexs);
        list.Remove(practiceControler.currentSquareIndex);
        practiceControler.MoveCameraOnSquares(list, ChangeSquareAnimation, OnAnimationComplete);
    }

    void ChangeSquareAnimation(RuntimeSquareBase square)
    {
        StartCoroutine(CoPlayChangeAnimation(square));
    }

    IEnumerator CoPlayChangeAnimation(RuntimeSquareBase square)
    {
        // NOTE: カメラ移動してから変更が行われず元に戻っていたため一瞬待つ.
        yield return new WaitForSeconds(0.05f);

        // The subclass callback runs before the square's own ChangeSquare, so it can alter the
        // square first, as CardMultiCoinGetSquare does with its icon.
        if (_onChangeSquare != null)
        {
            _onChangeSquare(square);
        }

        square.ChangeSquare();
    }

    void OnAnimationComplete()
    {
        RestoreCameraAndComplete();
    }

    void RestoreCameraAndComplete()
    {
        // The camera tweens back to its saved position over one second, but the completion
        // callback fires at once rather than when the tween ends.
        practiceControler.TweenPracticeCamera(_originCameraPosition, 1f, EaseType.EaseOutCubic);
        if (_onChangeSquareComplete != null)
        {
            _onChangeSquareComplete();
        }
    }
}
