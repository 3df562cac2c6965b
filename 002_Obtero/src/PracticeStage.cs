/*
 * Holds the board's scroller, first square, last square and square list for the controller, and
 * passes pause and resume on to every listed car.
 */
using System.Collections.Generic;
using UnityEngine;

public class PracticeStage : MonoBehaviour {
    public PracticeStageScroller mapScroller;
    public SquareBase firstSquare;
    public SquareBase lastSquare;
    public List<SquareBase> squares;

    [SerializeField]
    protected PracticeCar[] cars = new PracticeCar[0];

    #region public method

    public void OnGamePause() {
        foreach (PracticeCar car in this.cars) {
            car.Pause();
        }
    }

    public void OnGameResume() {
        foreach (PracticeCar car in this.cars) {
            car.Resume();
        }
    }
    #endregion
}
