/*
 * Sends depth, color and alpha values to a set of UIWidgets, skipping null entries, and remembers
 * the last value set. The getters report what was last assigned through this group, not the
 * widgets' own values. Before any assignment, depth is 0, color is all zeros and alpha is 0.
 */
using UnityEngine;

/// <summary>
/// UIWidgetを複数扱うための簡易構造体
/// </summary>
public class UIWidgetGroup : MonoBehaviour
{
	/// <summary>
	/// UIWidgetの配列
	/// </summary>
	public UIWidget[] widgets;

	/// <summary>
	/// 現在の深度
	/// </summary>
	private int _depth = 0;
	/// <summary>
	/// 現在の色
	/// </summary>
	private Color _curColor;
	private float _alpha;

	/// <summary>
	/// 現在の深度
	/// </summary>
    public int CurrentDepth
    {
        get
        {
            return _depth;
        }
    }

	/// <summary>
	/// 設定された深度に変更する関数
	/// </summary>
	/// <param name="depth">Depth.</param>
	public virtual void SetDepth(int depth)
	{
		// Every widget gets the same depth, not an offset, and the value is stored even when
		// widgets is null.
		_depth = depth;
		if (widgets != null)
		{
			foreach (var item in widgets)
			{
				if (item != null)
				{
					item.depth = depth;
				}
			}
		}
	}

    /// <summary>
    /// 色の変更プロパティ
    /// </summary>
    public virtual Color color
    {
        get
        {
            return _curColor;
        }
        set
        {
            if(widgets != null)
            {
                foreach (var item in widgets)
                {
                    if (item != null)
                    {
                        item.color = value;
                    }
                }
            }
            // Stored after the loop, so a null widgets array still records the value for the
            // getter.
            _curColor = value;
        }
    }

    /// <summary>
    /// アルファ値プロパティ
    /// </summary>
    public virtual float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            if (widgets != null)
            {
                foreach (var item in widgets)
                {
                    if (item != null)
                    {
                        item.alpha = value;
                    }
                }
            }
            _alpha = value;
        }
    }
}
