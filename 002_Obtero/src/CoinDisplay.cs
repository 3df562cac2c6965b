/*
 * Coin counter widget. Setup sets the number outright, while UpdateWithAnimation shakes the
 * widget, counts the number toward the new value, plays a spark, and passes the callback on to the
 * number change.
 */
using UnityEngine;

public class CoinDisplay : MonoBehaviour
{
    [SerializeField]
    MotionObject motionObject;

    [SerializeField]
    MotionNumber coinNumber;

    [SerializeField]
    SparkEffect coinSpark;

    public void Setup(int coinNum)
    {
        coinNumber.number = coinNum;
    }

    public void UpdateWithAnimation(int coinNum, System.Action callback = null)
    {
        motionObject.Shake(20);
        coinNumber.ChangeInTime(coinNum, callback);
        coinSpark.Play();
    }

    public void PlaySpark()
    {
        coinSpark.Play ();
    }

    public void Shake()
    {
        motionObject.Shake ();
    }
}
