/*
 * One row of the gift filter window: it holds a GiftCategory, shows or hides its check mark
 * through isSelect, and passes taps to whatever onSelect holds.
 */
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// プレゼントのカテゴリー１行分
/// </summary>
public class GiftCategoryItem : MonoBehaviour 
{
	/** 選択時のコールバック */
	public delegate void OnSelect(GiftCategoryItem item);

    [SerializeField]
    private GiftCategory _category;
    [SerializeField]
    private GameObject _selectedRoot;

    public OnSelect onSelect;

    /// <summary>
    /// プレゼントのカテゴリー
    /// </summary>
    public GiftCategory category 
	{
		get { return _category; }
		set { _category = value; }
	}
	
	/** 選択状態 */ 
	private bool _isSelect;
    /// <summary>
    /// チェックのon/off
    /// </summary> 
    public bool isSelect
    {
        get { return _isSelect; }
        set
        {
            _isSelect = value;
            // The setter also toggles _selectedRoot, so the mark follows every assignment.
            _selectedRoot.SetActive(_isSelect);
        }
    }

    /// <summary>
    /// ボタン押下処理
    /// </summary>
    public void OnClick() 
	{
        // While onSelect is null, taps are ignored.
        if (onSelect != null)
        {
            onSelect(this);
        }
	}
}
