/*
 * Shows an event card's amount by setting the same value on a plain and a lit number image and
 * then activating the object; Hide only deactivates it.
 */
using UnityEngine;

public class PracticeEventCardInfo : MonoBehaviour
{
    // -------------------------------------------------------
    // インスペクタのUI

    [SerializeField]
    private NumberImage _amount;
    [SerializeField]
    private NumberImage _amountLight;

    // -------------------------------------------------------
    // Public

    public void Show(int amount)
    {

        _amount.SetNumber(amount);
        _amountLight.SetNumber(amount);

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
