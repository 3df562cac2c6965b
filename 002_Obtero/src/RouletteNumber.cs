/*
 * A number reel built from two labels: the upper label shows the current list value and the lower
 * one the next, while the required Animation component moves this transform. currentNumber works
 * out from the vertical offset which of the two values is nearer to rest. NextNumber steps the
 * index with wraparound, and SetNumber2 fills the lower label.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

// as the prefab carried: its clips
[RequireComponent(typeof(Animation))]
public class RouletteNumber : BaseScript
{
    /// <summary>
    /// Both colours are looked up once, when the class is first used.
    /// </summary>
    public static readonly Color normalColor = ColorSelector.GetColorByName("txt_practice_roulette_number_normal");
    
    public static readonly Color maxColor = ColorSelector.GetColorByName("txt_practice_roulette_number_max");
    
    [SerializeField] UILabel[] _numberImages;
    
    int[] _numberList;
    int _currentIndex;
    float _haftDistance;
    Transform _transform;
    int _maxNumber;

    public int currentNumber
    {
        get
        {
            if (_transform != null)
            {
                var dist = Mathf.Abs(_transform.localPosition.y);
                // Half the label spacing decides the value: with labels at y 0 and -60 the limit
                // is 30, so an offset of -40 reports the next value and -20 the current one.
                if (dist < _haftDistance)
                {
                    return _numberList[_currentIndex];
                }
                var nextIdx = (_currentIndex + 1) % _numberList.Length;
                return _numberList[nextIdx];
            }
            // Before Setup there is no cached transform, and -1 is returned.
            return -1;
        }
    }

    public void Setup(int[] numberList, bool isStartRoulette = true, int maxNum = 0)
    {
        _numberList = numberList;
        // Integer Random.Range excludes its upper bound, so the start index runs from 0 to Length
        // - 1. An empty list throws in SetNumber1.
        _currentIndex = Random.Range(0, _numberList.Length);
        // With the default of 0, any entry equal to 0 gets the max colour.
        _maxNumber = maxNum;
        
        _transform = transform;
        // as the scene file filled: the reel's two number labels (read here, before the reel is first shown)
        if (_numberImages.Length == 0)
        {
            _numberImages = new[] { NGUITools.AddChild<UILabel>( gameObject ), NGUITools.AddChild<UILabel>( gameObject ) };
            _numberImages[1].cachedTransform.localPosition = new Vector3(0f, -60f, 0f);
        }
        _haftDistance = 0.5f * Mathf.Abs(_numberImages[0].cachedTransform.localPosition.y - _numberImages[1].cachedTransform.localPosition.y);
        
        SetNumber1();
        _numberImages[1].text = string.Empty;
        
        if (isStartRoulette)
        {
            StartRoulette();
        }
    }
    
    public void StartRoulette()
    {
        GetComponent<Animation>().Play();
    }
    
    void SetNumber1()
    {
        // Values show with a plus sign, so 20 appears as +20.
        _numberImages[0].text = "+" + _numberList[_currentIndex];

        SetColor(_numberImages[0], _numberList[_currentIndex]);
    }

    void SetNumber2()
    {
        var nextIdx = (_currentIndex + 1) % _numberList.Length;
        _numberImages[1].text = "+" + _numberList[nextIdx];

        SetColor(_numberImages[1], _numberList[nextIdx]);
    }

    void SetColor(UILabel label, int n)
    {
        if (n == _maxNumber)
        {
            label.color = maxColor;
        }
        else
        {
            label.color = normalColor;
        }
    }

    void NextNumber()
    {
        _currentIndex++;
        // Wraps round: with three values, index 2 becomes 0.
        _currentIndex = _currentIndex % _numberList.Length;
        SetNumber1();
    }
}
