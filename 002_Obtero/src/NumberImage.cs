/*
 * Draws a number as a row of sprites, one per character, placed left to right inside a single
 * child container. SetNumber turns the value into text with an optional grouping pattern, custom
 * format and leading plus or cross; SetNumberFormat maps each character to a sprite name, reuses
 * or creates child sprites and trims extras, lays them out with padding, shrinks the container to
 * fit maxWidth and shifts it to match the pivot. The sprites then become the group's widgets so
 * SetDepth can stack them.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NumberImage : UIWidgetGroup
{
    public enum SignType
    {
        Default = 0,
        Plus    = 1,
        Cross   = 2,
    }
    
    public enum StretchDirection
    {
        WidthAndHeight,
        WidthOnly,
    }

    //-------------------
    // Inspector fields
    //-------------------
    public GameObject numberSpritePrefab;
    public string numberPrefixName = "score_num_";
    public string commaSpriteName = string.Empty;
    public string format = string.Empty;
    public SignType signType;
    public bool showSignWhenZero;
    public float padding;
    public float maxWidth;
    public int depth;
    
    public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
    public StretchDirection stretch;

    /// <summary>
    /// _number is the serialized int copy; Awake seeds the 64-bit value from it, and SetNumber
    /// writes both, truncating to int.
    /// </summary>
    [SerializeField]
    private int _number;
    private long _number64;
    
    [SerializeField]
    private Color _color = Color.white;
    
    public bool isDepthIncrement;
    public bool isDepthIncrementAsc;

    private Transform _numbersContainer;
    private List<UISprite> _numbers;
    
    public override Color color
    {
        get
        {
            return _color;
        }
        set
        {
            base.color = value;
            this._color = value;
        }
    }
    
    public long number
    {
        get
        {
            return _number64;
        }
        set
        {
            // Also redraws when the container was never built, so setting the same value on a
            // fresh object still draws it.
            if (_number64 != value || _numbersContainer == null)
            {
                _number64 = value;
                SetNumber(_number64);
            }
        }
    }
    
    public Transform numbersContainer
    {
        get
        {
            if (_numbersContainer == null)
            {
                Transform myTransform = transform;

                // An existing first child is taken as the container, so anything placed first
                // under this object is treated as the digit holder.
                if (myTransform.childCount > 0)
                {
                    _numbersContainer = myTransform.GetChild(0);
                }
                else
                {
                    _numbersContainer = new GameObject("NumbersContainer").transform;
                    _numbersContainer.parent = myTransform;
                    NGUITools.SetLayer(_numbersContainer.gameObject, gameObject.layer);
                }
            }
            
            return _numbersContainer;
        }
    }
    
    private List<UISprite> numbers
    {
        get
        {
            // The list is built once from the container's current children, in child order.
            if (_numbers == null)
            {
                _numbers = new List<UISprite>();
                for (int i = 0; i < numbersContainer.childCount; i++)
                {
                    UISprite numSprite = numbersContainer.GetChild(i).GetComponent<UISprite>();
                    _numbers.Add(numSprite);
                }
            }
            
            return _numbers;
        }
    }
    
    public void Awake()
    {
        this._number64 = _number;
    }
    
    public void SetNumber(long value)
    {
        if (gameObject == null)
        {
            return;
        }
        
        _number = (int)value;
        _number64 = value;

        string numberFormat = null;
        if (!string.IsNullOrEmpty(commaSpriteName))
        {
            // A comma sprite name turns on grouping with the #,###0 pattern, e.g. 1234567 becomes
            // 1,234,567 under a culture that groups with commas; this takes precedence over
            // format.
            numberFormat = string.Format("{0:#,###0}", value);
        }
        else if (!string.IsNullOrEmpty(format))
        {
            numberFormat = string.Format(format, value); // eg: string.Format("{0:0.0}", value);
        }
        else
        {
            numberFormat = value.ToString();
        }

        switch (signType)
        {
            case SignType.Plus:
            {
                // Positive values get the sign, zero only when showSignWhenZero is set; negatives
                // already carry '-' from formatting.
                if (value > 0 || (showSignWhenZero && value == 0))
                {
                    numberFormat = "+" + numberFormat;
                }
            }
            break;
                
            case SignType.Cross:
            {
                if (value > 0 || (showSignWhenZero && value == 0))
                {
                    numberFormat = "x" + numberFormat;
                }
            }
            break;
                
            default:
            break;
        }

        SetNumberFormat(numberFormat);
    }
    
    public void SetNumber(float number, string format)
    {
        if (gameObject == null)
        {
            return;
        }

        string numberFormat = null;
        if (!string.IsNullOrEmpty(format))
        {
            numberFormat = string.Format(format, number);
        }
        else
        {
            numberFormat = number.ToString();
        }

        SetNumberFormat(numberFormat);
    }

    public void SetNumberFormat(string numberFormat)
    {
        if (gameObject == null)
        {
            return;
        }
                
        // Trims surplus sprites beyond the new character count before layout, keeping the rest for
        // reuse.
        ClearNumber(numberFormat.Length);
        
        // The container's transform is reset each time so scale and pivot offset from the last
        // call don't accumulate.
        numbersContainer.localPosition = Vector3.zero;
        numbersContainer.localScale    = Vector3.one;
        numbersContainer.localRotation = Quaternion.Euler(0, 0, 0);

        List<UIWidget> _widgetsList = new List<UIWidget>();
        
        Vector3 pos = new Vector3();
        var existingCount = numbers.Count;
        var totalWidth = 0f;
        var oldWidth = 0f;
        var maxHeight = 0f;

        for (int i = 0; i < numberFormat.Length; i++)
        {
            string spriteNameSuffix = string.Empty;
            // Symbols map to named sprites; any other character, normally a digit, is appended to
            // the prefix, e.g. '7' becomes score_num_7 with the default prefix. A comma with no
            // comma sprite name yields an empty name and is skipped.
            switch (numberFormat[i])
            {
                case ',':
                spriteNameSuffix = commaSpriteName;
                break;
                
                case '+':
                spriteNameSuffix = numberPrefixName + "plus";
                break;
                
                case '-':
                spriteNameSuffix = numberPrefixName + "minus";
                break;
                
                case 'x':
                spriteNameSuffix = numberPrefixName + "cross";
                break;
                
                case '.':
                spriteNameSuffix = numberPrefixName + "dot";
                break;
                
                case '/':
                spriteNameSuffix = numberPrefixName + "slash";
                break;

                case ':':
                spriteNameSuffix = numberPrefixName + "colon";
                break;

                default:
                spriteNameSuffix = numberPrefixName + numberFormat[i];
                break;
            }
            
            if (!string.IsNullOrEmpty(spriteNameSuffix))
            {
                UISprite aSprite = null;
                // Reuses the sprite at the same index when one exists; otherwise a new child is
                // created from the prefab, or a plain UISprite when the prefab has none.
                if ((existingCount <= i) || (numbers[i] == null))
                {
                    // The digit prefab is a sprite; without the editor data that set it, a plain sprite stands for it.
                    GameObject newGo = numberSpritePrefab != null && numberSpritePrefab.GetComponent<UISprite>() != null ? NGUITools.AddChild(numbersContainer.gameObject, numberSpritePrefab) : NGUITools.AddChild<UISprite>(numbersContainer.gameObject).gameObject;
                    aSprite = newGo.GetComponent<UISprite>();
                    numbers.Add(aSprite);
                }
                else
                {
                    aSprite = numbers[i];
                }
                
                aSprite.spriteName = spriteNameSuffix;
                aSprite.color      = color;                

                ResizeNumberImage(aSprite);
                
                // The row height is taken from the first drawn sprite only.
                if (maxHeight == 0f)
                {
                    maxHeight = aSprite.height;
                }
                var spriteSize = new Vector2(aSprite.width, aSprite.height);

                // Each step moves by half the previous width plus half the current one plus
                // padding; e.g. widths 20 and 30 with padding 2 put centres at 10 and 37, total
                // width 52.
                var prefix = i > 0 ? padding : 0f;

                pos.x += (oldWidth + spriteSize.x) / 2f + prefix;
                totalWidth += spriteSize.x + prefix;
                oldWidth = spriteSize.x;

                aSprite.transform.localPosition = pos;
                _widgetsList.Add(aSprite);
            }
        }

        var scale = 1f;
        // Shrinks only, never enlarges; e.g. total 52 with maxWidth 40 scales by about 0.77, and
        // maxWidth 0 disables the limit.
        if (totalWidth > maxWidth && maxWidth > 0f)
        {
            scale = maxWidth / totalWidth;
            switch(stretch)
            {
                case StretchDirection.WidthAndHeight:
                numbersContainer.localScale = new Vector3(scale, scale, 1f);
                break;
                
                case StretchDirection.WidthOnly:
                numbersContainer.localScale = new Vector3(scale, 1f, 1f);
                break;
            }
        }

       // Width and height passed on are the scaled sizes, so the pivot offset matches what is
       // drawn.
       FixByAnchor(totalWidth * scale, maxHeight * scale);

        widgets = _widgetsList.ToArray();
        SetDepth(depth);
    }

    protected virtual void ResizeNumberImage(UISprite numSprite)
    {
        numSprite.MakePixelPerfect();
    }

    void FixByAnchor(float width, float height)
    {
        var localPos = numbersContainer.localPosition;
        switch(this.pivot)
        {
            case UIWidget.Pivot.Center:
                localPos.x = -width / 2f;
                break;

            case UIWidget.Pivot.Top:
                localPos.y = -height / 2f;
                localPos.x = -width / 2f;
                break;

            case UIWidget.Pivot.Bottom:
                localPos.y = height / 2f;
                localPos.x = -width / 2f;
                break;

            case UIWidget.Pivot.Left:
                break;

            case UIWidget.Pivot.Right:
                localPos.x = -width;
                break;

            case UIWidget.Pivot.TopLeft:
                localPos.y = -height / 2f;
                break;

            case UIWidget.Pivot.TopRight:
                localPos.y = -height / 2f;
                localPos.x = -width;
                break;

            case UIWidget.Pivot.BottomLeft:
                localPos.y = height / 2f;
                break;

            case UIWidget.Pivot.BottomRight:
                localPos.y = height / 2f;
                localPos.x = -width;
                break;
        }

        localPos.z = numbersContainer.localPosition.z;
        numbersContainer.localPosition = localPos;
    }

    void ClearNumber(int numNextDigits = 0)
    {
        // Removes from the end until numNextDigits remain; with the default 0 every sprite is
        // removed, and a larger argument removes nothing.
        var count = numbers.Count - numNextDigits;
        for (int i = 0; i < count; i++)
        {
            var index = numbers.Count - 1;
            if (numbers[index] != null)
            {
                var trans = numbers[index].transform;
                // In the editor outside play mode Destroy is not allowed, so DestroyImmediate is
                // used there.
                if (!Application.isPlaying && Application.isEditor)
                {
                    DestroyImmediate(trans.gameObject);
                }
                else
                {
                    Destroy(trans.gameObject);
                }
            }

            // Null entries are removed from the list too, keeping indices aligned with the
            // remaining sprites.
            numbers.RemoveAt(index);
        }
    }

    public override void SetDepth(int depth)
    {
        if (gameObject == null)
        {
            return;
        }

        this.depth = depth;
        
        base.SetDepth(depth);
        
        // With isDepthIncrement, each sprite's index is added to the depth it has after
        // base.SetDepth: ascending gives the first character +0 and the last +n-1, descending the
        // reverse; e.g. three sprites each at 5, descending, get 7, 6, 5.
        if (isDepthIncrement && widgets != null)
        {
            int widgetsLength = widgets.Length;
            
            if (isDepthIncrementAsc)
            {
                for (int widgetIndex = 0; widgetIndex < widgetsLength; widgetIndex++)
                {
                    widgets[widgetIndex].depth = widgets[widgetIndex].depth + widgetIndex;
                    widgets[widgetIndex].Update();
                }
            }
            else
            {
                for (int widgetSlot = 0; widgetSlot < widgetsLength; widgetSlot++)
                {
                    widgets[widgetSlot].depth = widgets[widgetSlot].depth + (widgetsLength - widgetSlot - 1);
                    widgets[widgetSlot].Update();
                }
            }   
        }
    }

    public void Clear()
    {
        if (gameObject == null)
        {
            return;
        }
        // Removes every digit sprite but keeps the container and the stored number.
        ClearNumber();
    }
}
