/*
 * Splits one HP pool into several stacked bar layers of equal size. The main slider shows only the
 * current layer's fill, with the next lower layer's color drawn underneath. Setting maxPoint works
 * out the layer count and points per layer from largestHitPoint and gaugeTimes, and grows the row
 * of layer icons to match. Each currentPoint change runs the layer-aware UpdateGauge through the
 * base setter, then UpdateIcon, which picks a face step from the layer index and fill. Setup must
 * assign gaugeTimes and largestHitPoint before maxPoint, and maxPoint before currentPoint.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MiniGameHitPointMultiLayerGauge : MiniGameHitPointGaugeBase
{
    protected const float _oneGaugeNextIconPercent = 0.5f; 

    [SerializeField]
    private UISprite _iconSprite;
    [SerializeField]
    private MiniGameAvatarFaceIcon _avatarFaceIcon;

    private UIAtlas _avatarFaceAtlas;

    private float _alertPercent = 0.25f;
    [SerializeField]
    private UISprite _gaugeBelow;

    [SerializeField]
    private List<UISprite> _gaugeIndexIcons;

    protected readonly string _pageIconNew = "icon_heart_red";
    protected readonly string _pageIconPass = "icon_heart_gray";


    [HideInInspector]
    public int? largestHitPoint;

    protected int _gaugeTimes = 5;
    public int gaugeTimes
    {
        get { return _gaugeTimes; }
        // Values of 0 or below become 1, so the per-layer size in maxPoint is never divided by
        // zero through this count.
        set { _gaugeTimes = (value > 0) ? value : 1; }
    }

    /// <summary>
    /// Rows of face steps chosen by layer count: the row at count-1, or the last row for 5 or more
    /// layers. Within a row, the top layer reads the first entry and layer 0 the last.
    /// </summary>
    protected readonly List<int[]> _raidIconIds = new List<int[]>()
    {
        new int[] { 1 },
        new int[] { 1, 4 },
        new int[] { 1, 3, 4 },
        new int[] { 1, 2, 3, 4 },
        new int[] { 1, 1, 2, 3, 4 }
    };

    protected List<Color> _gaugeColors = new List<Color>()
    {
        Beltelio.Util.ColorUtil.HexToColor("ffcc00"),
        Beltelio.Util.ColorUtil.HexToColor("00cc00"),
        Beltelio.Util.ColorUtil.HexToColor("00ffee"),
        Beltelio.Util.ColorUtil.HexToColor("0033ff"),
        Beltelio.Util.ColorUtil.HexToColor("aa00ff") 
    };

    protected Color _alertGaugeColor = Beltelio.Util.ColorUtil.HexToColor("ee0000");

    private float _gaugeStepPoint;
    private int _gaugeStepCount;
    private int _gaugeCurrentStep;

    protected MiniGameAvatarFaceIcon avatarFaceIcon
    {
        get { return _avatarFaceIcon; }
    }

    public UIAtlas avatarFaceAtlas
    {
        get { return _avatarFaceAtlas; }
        set
        {
            _avatarFaceAtlas = value; 
            UpdateIcon();
        }
    }

    public override int maxPoint
    {
        get { return base.maxPoint; }
        set
        {
            base.maxPoint = value;
            int largestHitPoint = GetLargestHitPoint();

            float onstepMaxHitPoint = (float)largestHitPoint / (float)_gaugeTimes;

            // Example: largestHitPoint 10000 and gaugeTimes 5 give 2000 per full layer; a maxPoint
            // of 5000 then needs ceil(2.5) = 3 layers of 1666.67 points each, and the top layer
            // index is 2.
            _gaugeStepCount = Mathf.CeilToInt(maxPoint / onstepMaxHitPoint);

            _gaugeStepPoint = (float)maxPoint / (float)_gaugeStepCount;
            // Starts at the top layer; UpdateGauge only lowers it until maxPoint is set again.
            _gaugeCurrentStep = _gaugeStepCount - 1;

            if (_gaugeIndexIcons != null && _gaugeIndexIcons.Count > 0)
            {
                if (_gaugeIndexIcons.Count < _gaugeStepCount)
                {
                    // Missing index icons are cloned from the first one under the same parent, and
                    // that parent's UITable is repositioned to lay them out; surplus icons are
                    // kept but hidden.
                    GameObject indexImage = _gaugeIndexIcons[0].gameObject;
                    Transform parent = indexImage.transform.parent;

                    for (int i = _gaugeIndexIcons.Count; i < _gaugeStepCount; ++i)
                    {
                        GameObject cloneIndex = Beltelio.Util.ObjectUtil.CloneGameObject(indexImage, parent);
                        UISprite sprite = cloneIndex.GetComponent<UISprite>();
                        _gaugeIndexIcons.Add(sprite);
                    }
                    indexImage.transform.parent.GetComponent<UITable>().Reposition();
                }

                for (int i = 0; i < _gaugeIndexIcons.Count; ++i)
                {
                    _gaugeIndexIcons[i].gameObject.SetActive(i < _gaugeStepCount);
                }
            }
        }
    }

    public void Setup(int currentHP, int maxHP, int largestHP, int gaugeTimes)
    {
        this.gaugeTimes = gaugeTimes;
        this.largestHitPoint = largestHP;
        this.maxPoint = maxHP;
        this.currentPoint = currentHP;

        SetSlowGaugeValue(_hpSlider.value);
    }

    public override void Awake()
    {
        base.Awake();
        // The gauge's prefab held the layer under its bar, as the prefab file built it.
        _gaugeBelow = MiniGameController.Own<UISprite>(_gaugeBelow, transform);
    }

    protected virtual int GetLargestHitPoint()
    {
        return largestHitPoint.HasValue ? largestHitPoint.Value : _maxPoint;
    }

    public override long currentPoint
    {
        get
        {
            return base.currentPoint;
        }
        set
        {
            base.currentPoint = (value < 0) ? 0 : value;
            UpdateIcon();
        }
    }

    protected virtual void UpdateIcon()
    {
        if (_iconSprite == null)
        {
            return;
        }

        int[] iconIds = (_gaugeStepCount < _raidIconIds.Count)
            ? _raidIconIds[_gaugeStepCount - 1]
            : _raidIconIds[_raidIconIds.Count - 1];

        int faceStep = 0;
        string spriteName = string.Empty;

        // Face steps 6, 5 and 4 override the table: 6 when the last layer is empty, 5 when the
        // last layer is at or below 25% fill, and 4 when a single-layer gauge is at or below half
        // fill.
        if (_gaugeCurrentStep == 0 && _currentPoint <= 0)
        {
            faceStep = 6;
        }
        else if (_gaugeCurrentStep == 0 && _hpSlider.value <= _alertPercent)
        {
            faceStep = 5;
        }
        else if (_gaugeStepCount == 1 && _hpSlider.value <= _oneGaugeNextIconPercent)
        {
            faceStep = 4;
        }
        else
        {
            // With 3 layers and row {1, 3, 4}, layer 2 maps to index 0 (step 1) and layer 0 to
            // index 2 (step 4); the clamp keeps higher layers on the first entry.
            int index = Mathf.Clamp(iconIds.Length - 1 - _gaugeCurrentStep, 0, iconIds.Length - 1);
            faceStep = iconIds[index];
        }

        Obtero.Models.State.MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
        // A team showdown against a non-NPC rival shows an avatar face; every other case sets the
        // sprite named by GetIconAtStep at its pixel size.
        if (miniGameState.miniGame.IsTeamShowdown() && !miniGameState.miniGame.isUsingNpcId
            )
        {
            SetupAvatarFace(faceStep);
        }
        else
        {
            spriteName = GetIconAtStep(faceStep);
            _iconSprite.spriteName = spriteName;
            _iconSprite.MakePixelPerfect();
        }
    }

    private void SetupAvatarFace(int faceStep)
    {
        // Needs both the face icon and the atlas; setting avatarFaceAtlas later reruns UpdateIcon.
        if (_avatarFaceIcon == null || avatarFaceAtlas == null)
        {
            return;
        }

        _avatarFaceIcon.gameObject.SetActive(true);
        BaseAvatarAnimation.Face animationFace;
        switch (faceStep)
        {
            case 6: animationFace = BaseAvatarAnimation.Face.Sad; break;
            case 3:
            case 4:
            case 5: animationFace = BaseAvatarAnimation.Face.Angry; break;
            default: animationFace = BaseAvatarAnimation.Face.Smiley; break;
        }

        Obtero.Models.State.MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
        _avatarFaceIcon.Setup(avatarFaceAtlas, miniGameState.miniGame.rivalAnimationData, animationFace);
    }

    protected virtual string GetIconAtStep(int step)
    {
        return string.Format("icon_{0}", step);
    }

    protected override void UpdateGauge()
    {
        float newProgress = 1;
        int newGaugeStep = _gaugeCurrentStep;

        // At or above the maximum, the current layer is kept and shown full.
        if (currentPoint < maxPoint)
        {            
            float baseStep = (_gaugeStepPoint != 0.0f) ? currentPoint / _gaugeStepPoint : 0.0f;
            
            newGaugeStep = Mathf.FloorToInt(baseStep);

            // An exact layer boundary drops one layer, so the lower layer shows full instead of
            // the upper one empty. With 1000 points per layer, 2000 gives layer 1 at progress 1,
            // while 2500 gives layer 2 at progress 0.5.
            if (newGaugeStep > 0 && currentPoint > 0 && _gaugeStepPoint > 0 && currentPoint % _gaugeStepPoint == 0)
            {
                newGaugeStep -= 1;
            }

            newProgress = baseStep - newGaugeStep;
        }
        
        // Only a drop in layer is applied; it fills the slow bar to 1 so the emptied layer trails
        // down.
        if (newGaugeStep < _gaugeCurrentStep)
        {
            _gaugeCurrentStep = newGaugeStep;
            GaugeOver();
        }
        
        SetColor(_gaugeCurrentStep, newProgress);

        if (newProgress > 0)
        {
            _hpForeground.gameObject.SetActive(true);
            _hpSlider.value = newProgress;
        }
        else
        {
            _hpForeground.gameObject.SetActive(false);
        }
    }

    private void SetColor(int gaugeIndex, float gaugeValue)
    {
        // Colors cycle by layer index modulo the list length, and the layer drawn underneath takes
        // the next lower index. Layer 0 has no lower layer and switches to the alert color below
        // 25% progress.
        int id = gaugeIndex % _gaugeColors.Count;
        Color newGaugeColor = _gaugeColors[id];

        if (gaugeIndex > 0)
        {
            _gaugeBelow.gameObject.SetActive(true);
            int belowId = (gaugeIndex - 1) % _gaugeColors.Count;
            _gaugeBelow.color = _gaugeColors[belowId];
        }
        else
        {
            _gaugeBelow.gameObject.SetActive(false);
            if (gaugeValue < _alertPercent)
            {
                newGaugeColor = _alertGaugeColor;
            }
        }
        _hpForeground.color = newGaugeColor;

        if (_gaugeIndexIcons != null && _gaugeIndexIcons.Count > 0)
        {
            for (int i = 0; i < _gaugeIndexIcons.Count; ++i)
            {
                // Icons up to the current layer index use _pageIconNew while progress is above 0,
                // and the rest use _pageIconPass; e.g. layer 1 of 3 marks icons 0 and 1.
                string iconName = (i <= gaugeIndex && 0.0f < gaugeValue) ? _pageIconNew : _pageIconPass;
                _gaugeIndexIcons[i].spriteName = iconName;
            }
        }
    }

    private void GaugeOver()
    {
        SetSlowGaugeValue(1);
    }
}
