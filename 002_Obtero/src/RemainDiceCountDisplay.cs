/*
 * Shows the remaining dice count as a number image, optionally with a shake and a spark, and keeps
 * its side text anchored to it.
 */
using System;
using UnityEngine;

public class RemainDiceCountDisplay : MonoBehaviour
{
    [SerializeField] NumberImage _numberImage;
    [SerializeField] MotionObject _motionObject;
    [SerializeField] SparkEffect _sparkEffect;

    [SerializeField] UIAnchor _leftTextAnchor;
    [SerializeField] UIAnchor _rightTextAnchor;
    
    public Transform numberTransform { get { return _numberImage.transform; } }
    
    void Start()
    {
        // With runOnlyOnce set, an NGUI anchor disables itself after positioning once, so
        // SetDiceCount re-enables both anchors to run them again after each change.
        _leftTextAnchor.runOnlyOnce = true;
        _rightTextAnchor.runOnlyOnce = true;
    }

    public void SetDiceCount(int diceCount)
    {
        // Negative counts show as 0.
        _numberImage.SetNumber(Math.Max(diceCount, 0));

        _leftTextAnchor.enabled = true;
        _rightTextAnchor.enabled = true;
    }
    
    public void SetDiceCountWithAnimation(int diceCount)
    {
        _motionObject.Shake(20.0f, null, 0.1f);
        _sparkEffect.Play();
        
        SetDiceCount(diceCount);
    }
}
