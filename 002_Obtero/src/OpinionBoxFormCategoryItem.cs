/*
 * Sets the text of one category row on the confirm page.
 */
using UnityEngine;
using Beltelio;

public class OpinionBoxFormCategoryItem : MonoBehaviour
{
    [SerializeField]
    private ShirinkWidthLabel _label;

    public void SetLabel(string str)
    {
        _label.text = str;
    }
}
