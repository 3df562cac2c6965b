/*
 * Keeps a long list scrolling with a fixed pool of at most _oneTimeItems row objects. Set stores
 * every param and builds the first rows. CheckPosition, run whenever the panel moves, sends each
 * row that has scrolled far out of the clip area to the opposite end of the pool. It moves the row
 * by the pool's total height and gives it the param _oneTimeItems places ahead or behind. Row
 * heights come from EventProductListItem.GetHeight, so every param must be an
 * EventProductListItemParam. While rows are being moved, the scroll view's restriction and any
 * SpringPanel are turned off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

using Obtero.Models.Data;

public class EventRewardListContainer : ListContainerBase
{
	[SerializeField]
	private Transform   _zPadding                   = null;

    /// <summary>
    /// Panel y from the previous check; CheckPosition does nothing while the panel y is unchanged.
    /// </summary>
    private float       _prePanelY                  = 0f;
    private Transform   _panelTrans                 = null;
    private bool        _isAutoSlideIn              = false;
    private float       _zPaddingHeight;
    private bool        _restrictWithinPanel        = false;
    private SpringPanel _springPanel                = null;

    [SerializeField]
    protected int       _oneTimeItems               = 15;

	protected List<ListItemParam> _allItemParams	= new List<ListItemParam>();

    public override void Awake()
    {
        base.Awake();

        if(panel == null)
        {
            _panelTrans = GetComponent<UIPanel>().transform;
        }
        else
        {
            _panelTrans = panel.transform;
        }

		if(_zPadding != null)
		{
			_zPaddingHeight = NGUIMath.CalculateRelativeWidgetBounds(_zPadding).size.y;
		}
    }

    public override void Init()
    {
        base.Init();
        // Each Init adds this handler and the Format that follows removes it.
        onSlideComplete += OnSlideComplete;
    }

    public override void Format()
    {
        onSlideComplete -= OnSlideComplete;
        base.Format();
    }

    private void OnSlideComplete()
    {
    }

	public virtual void Set<T>(List<ListItemParam> listItemParams, bool reposition) where T : ListItemBase
    {
        // Only the first initialItemCount params are built. The rest are swapped in while scrolling.
        int initialItemCount = Mathf.Min(listItemParams.Count, _oneTimeItems);

        _allItemParams.Clear();
        _allItemParams.AddRange(listItemParams);
        _prePanelY = panel.transform.localPosition.y;

        List<ListItemBase> items = base.Set<T>(initialItemCount, reposition);
        for (int i = 0; i < initialItemCount; i++)
        {
            T item = (T)items[i];
            item.paramIndex = i;
            // A reused row that already shows this param is not set up again.
            if (item.currentListItemParam != _allItemParams[i])
            {
                item.SetUp(_allItemParams[i]);
            }
        }
    }

    public override void Clear()
    {
        _allItemParams.Clear();
        base.Clear();
    }

    public override void CheckPosition()
    {
        float y = _panelTrans.localPosition.y;
        if (y != _prePanelY)
        {
            // Starts true. Any row swap in this pass clears it, and the result is written to the
            // scroll view.
            _restrictWithinPanel = true;
            foreach (var item in items)
            {
                CheckItemIsOutCamera(item);
            }

            scrollView.restrictWithinPanel = _restrictWithinPanel;

            // While rows are being moved, a SpringPanel on this object is disabled so that its
            // motion stops. It is looked up once and then cached.
            if(!_restrictWithinPanel)
            {
                if(_springPanel == null)
                {
                    _springPanel = GetComponent<SpringPanel>();
                }

                if(_springPanel != null)
                {
                    _springPanel.enabled = false;
                }
            }
        }
        _prePanelY = y;
    }

    private void CheckItemIsOutCamera(ListItemBase item)
    {
        // The top edge of the clip area; for example, a centre of -438 and a height of 876 give 0.
        float YY = panel.clipRange.y + panel.clipRange.w * 0.5f;
        var itemParam = (EventProductListItem.EventProductListItemParam)item.currentListItemParam;
        float oneItemHeight = EventProductListItem.GetHeight(itemParam.IsTitle());

        // A row more than two of its own heights above the top moves down, but only if the param
        // _oneTimeItems ahead exists. With 20 params and 15 rows, index 3 becomes 18 while index 5
        // stays.
        if (YY < item.transform.localPosition.y - oneItemHeight * 2f && item.paramIndex + _oneTimeItems < _allItemParams.Count)
        {
            _restrictWithinPanel = false;
            SwitchItemToBottom(item);
            // When the moved row now shows the last param, the padding is placed under the row's
            // bottom edge.
            if(item.paramIndex + 1 >= _allItemParams.Count)
            {
                itemParam = (EventProductListItem.EventProductListItemParam)item.currentListItemParam;
                SetZPadding(item.transform.localPosition.y - EventProductListItem.GetHeight(itemParam.IsTitle()) * 0.5f);
            }
        }
        else if (items.Count >= _oneTimeItems)
        {
            // firstY is the height of all pooled rows except this one. A row that lies lower than
            // the top by more than that, and has a param _oneTimeItems behind it, moves up.
            float firstY = 0f;
            foreach (var i in items)
            {
                itemParam = (EventProductListItem.EventProductListItemParam)i.currentListItemParam;
                firstY += EventProductListItem.GetHeight(itemParam.IsTitle());
            }
            firstY -= oneItemHeight;

            if (YY > item.transform.localPosition.y + firstY && item.paramIndex >= _oneTimeItems)
            {
                _restrictWithinPanel = false;
                SwitchItemToUp(item);
            }
            else if (_panelTrans.localPosition.y >= 0f)
            {
                if (_panelTrans.localPosition.y < _prePanelY)
                {
                    if(scrollView.restrictWithinPanel == false)
                    {
                        _restrictWithinPanel = false;
                    }
                }
            }
        }
    }

    private void SwitchItemToBottom(ListItemBase item)
    {
        Vector3 pos = item.transform.localPosition;
        var itemParam = (EventProductListItem.EventProductListItemParam)item.currentListItemParam;
        float currentItemHeight = EventProductListItem.GetHeight(itemParam.IsTitle());
        // Starts at the row's bottom edge and subtracts the heights of the next _oneTimeItems - 1
        // params, which are the other pooled rows, to reach the top of the new slot. With every
        // height 100 and the row at 0, the new centre is -50 - 1400 - 50 = -1500.
        float targetY = pos.y - (currentItemHeight * 0.5f);
        for (int i = item.paramIndex + 1; i < item.paramIndex + _oneTimeItems; ++i)
        {
            var any = (EventProductListItem.EventProductListItemParam)_allItemParams[i];
            currentItemHeight = EventProductListItem.GetHeight(any.IsTitle());
            targetY -= currentItemHeight;
        }

        {
            var any = (EventProductListItem.EventProductListItemParam)_allItemParams[item.paramIndex + _oneTimeItems];
            currentItemHeight = EventProductListItem.GetHeight(any.IsTitle());
        }
        item.transform.localPosition = new Vector3(pos.x, targetY - (currentItemHeight * 0.5f), pos.z);

        // The index and contents change only after the position, since both height lookups above
        // use the old index.
        item.paramIndex += _oneTimeItems;
        item.SetUp(_allItemParams[item.paramIndex]);
    }

    private void SwitchItemToUp(ListItemBase item)
    {
        Vector3 pos = item.transform.localPosition;
        var itemParam = (EventProductListItem.EventProductListItemParam)item.currentListItemParam;
        float currentItemHeight = EventProductListItem.GetHeight(itemParam.IsTitle());
        // Mirrors SwitchItemToBottom, working from the top edge upward over the previous
        // _oneTimeItems - 1 params. A row at -1500 with heights of 100 returns to 0.
        float targetY = pos.y + (currentItemHeight * 0.5f);
        for (int i = item.paramIndex - 1; i > item.paramIndex - _oneTimeItems; --i)
        {
            var any = (EventProductListItem.EventProductListItemParam)_allItemParams[i];
            currentItemHeight = EventProductListItem.GetHeight(any.IsTitle());
            targetY += currentItemHeight;
        }

        {
            var any = (EventProductListItem.EventProductListItemParam)_allItemParams[item.paramIndex - _oneTimeItems];
            currentItemHeight = EventProductListItem.GetHeight(any.IsTitle());
        }
        item.transform.localPosition = new Vector3(pos.x, targetY + (currentItemHeight * 0.5f), pos.z);

        item.paramIndex -= _oneTimeItems;

        item.SetUp(_allItemParams[item.paramIndex]);
    }

	private void SetZPadding(float tailPosY)
	{
		if(_zPadding == null)
		{
			return;
		}
		var zpos = _zPadding.localPosition;
		// Centres the padding half its height below tailPosY, so its top edge meets the row's
		// bottom edge.
		_zPadding.localPosition = new Vector3(zpos.x, tailPosY - _zPaddingHeight * 0.5f, zpos.z);
	}
}
