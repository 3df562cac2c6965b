/*
 * Copies the text of the UILabel on the same object to the clipboard when CopyClipboard is
 * invoked.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CopyToClipboardActionReceiver : MonoBehaviour {

    UILabel _label;
    public UILabel label
    {
        get { return _label ?? ( _label = GetComponent<UILabel>() ); }
    }

    void CopyClipboard()
    {
        if( label != null )
        {
            UniPasteBoard.setClipBoardString( label.text );
        }
    }
}
