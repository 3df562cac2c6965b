/*
 * Animates a cheer gauge built from three sliders: under, a fading yellow layer, and over.
 * SetValue receives new counts: a first value, a drop or a changed upper bound snaps the display,
 * while a rise sets a target that Update climbs toward over half the polling interval. Once the
 * target is reached, Update fades the yellow layer and then moves the over slider up to it.
 * PlaySliderFillAnimation runs a coroutine that fills the gauge to its upper bound, plays the max
 * particle and empties all three sliders; while it runs, Update and SetValue do nothing.
 */
#region

using System.Collections;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

#endregion

public class InterleagueSlider : MonoBehaviour
{
    [SerializeField] private NumberImage _currentNumberBorder;
    [SerializeField] private NumberImage _currentNumber;
    [SerializeField] private NumberImage _upperNumberBorder;
    [SerializeField] private NumberImage _upperNumber;

    [SerializeField] private UISlider _underSlider;
    [SerializeField] private UISlider _yellowSlider;
    [SerializeField] private UISlider _overSlider;

    [SerializeField] private GameObject _yellowSpark;
    [SerializeField] private ParticleSystem _gaugeMaxParticle;

    /// <summary>
    /// -1 means no value has been shown yet.
    /// </summary>
    private float _current = -1;
    private float _updateValuePerSecond;
    private int _upper = -1;
    private bool _isPlayingFillAnimation;
    /// <summary>
    /// -1 means no target; PlaySliderFillAnimation sets this so the next SetValue snaps instead of
    /// animating.
    /// </summary>
    private int _targetCurrent = -1;

    public void Update()
    {
        if (_isPlayingFillAnimation) return;

        // Requires a positive target, so a target of 0 or -1 never animates upward.
        if (_targetCurrent > 0 && _current < _targetCurrent)
        {
            _current = _current + _updateValuePerSecond * Time.deltaTime;
            // Clamped, so the last frame does not overshoot the target.
            if (_current > _targetCurrent) _current = _targetCurrent;
            SetSliderValue((int) _current, _upper);
        }
        else if (_current == _targetCurrent && _yellowSlider.alpha > 0.0f)
        {
            if (_yellowSpark != null && _yellowSpark.activeSelf) _yellowSpark.SetActive(false);
            // Fades at 2 per second, so a fully visible yellow layer disappears in 0.5 seconds.
            _yellowSlider.alpha = _yellowSlider.alpha - 2 * Time.deltaTime;
            if (_yellowSlider.alpha <= 0.0f)
            {
                _yellowSlider.alpha = 0.0f;
                _overSlider.value = _yellowSlider.value;
            }
        }
    }

    public void SetValue(int current, int upper)
    {
        if (_isPlayingFillAnimation) return;

        // Snaps on the first call, on a drop below the target, or when the upper bound changes.
        if (_targetCurrent < 0 || current < _targetCurrent || _upper != upper)
        {
            _targetCurrent = current;
            _current = current;
            _upper = upper;
            SetSliderValue(current, upper);

            // The over slider is matched at once, so a snap leaves no catch-up.
            _overSlider.value = _underSlider.value;

            _yellowSlider.alpha = 0;
            if (_yellowSpark != null) _yellowSpark.SetActive(false);
        }
        else if (_current != current)
        {
            var gameState = GameServiceGenerated.New().GetState();

            // Any climb still in progress jumps to its old target first, so the new climb starts
            // from a settled value.
            _current = _targetCurrent;
            SetSliderValue((int) _current, _upper);
            _overSlider.value = _underSlider.value;

            _targetCurrent = current;
            // Rate that covers the gap in half the polling interval, e.g. 40 to 60 with an
            // interval of 10 gives 20 / 5 = 4 per unit time.
            _updateValuePerSecond = (_targetCurrent - _current) / (gameState.pollingTimeInterval / 2.0f);

            // This happens when the new count equals the target the previous climb was heading
            // for: the snap above has already reached it, so the yellow layer is hidden.
            if (_current == _targetCurrent)
            {
                _yellowSlider.alpha = 0;
                if (_yellowSpark != null) _yellowSpark.SetActive(false);
            }
        }

        if (_currentNumberBorder != null) _currentNumberBorder.SetNumber(current);
        if (_currentNumber != null) _currentNumber.SetNumber(current);
        if (_upperNumberBorder != null) _upperNumberBorder.SetNumber(upper);
        if (_upperNumber != null) _upperNumber.SetNumber(upper);
    }

    private void SetSliderValue(int current, int upper)
    {
        // The ratio comes from the _current and _upper fields, not from the arguments, so callers
        // set _current first. For example, 30 of 60 puts both sliders at 0.5 and makes the yellow
        // layer fully visible.
        var ratio = _current / _upper;
        _yellowSlider.value = _underSlider.value = ratio;
        _yellowSlider.alpha = 1.0f;

        if (_yellowSpark != null) _yellowSpark.SetActive(true);
    }

    private void OnDisable()
    {
        // Deactivation stops the fill coroutine, so its flag is released here.
        _isPlayingFillAnimation = false;
    }

    public Coroutine PlaySliderFillAnimation()
    {
        // The target is cleared even when the fill does not run, so the next SetValue always
        // snaps.
        _targetCurrent = -1;

        // Unity cannot start a coroutine on an inactive object, so null is returned and the flag
        // stays clear.
        if (!gameObject.activeInHierarchy) return null;

        _isPlayingFillAnimation = true;
        return StartCoroutine(CoPlayFillAnimation());
    }

    private IEnumerator CoPlayFillAnimation()
    {
        var seconds = 1.0f;
        // A constant rate that fills the remaining range in one second, e.g. 30 of 60 climbs at 30
        // per second.
        var updateValuePerSecond = (_upper - _current) / seconds;
        while (_current < _upper)
        {
            _current = _current + updateValuePerSecond * Time.deltaTime;
            SetSliderValue((int) _current, _upper);
            yield return null;
        }

        if (_gaugeMaxParticle != null)
        {
            _gaugeMaxParticle.gameObject.SetActive(true);
            _gaugeMaxParticle.Play();
            yield return null;
            // The coroutine waits until the particle system stops on its own, then holds for
            // another 0.2 seconds before hiding it.
            while (_gaugeMaxParticle.isPlaying)
                yield return null;

            yield return new WaitForSeconds(0.2f);
            _gaugeMaxParticle.Stop();
            _gaugeMaxParticle.gameObject.SetActive(false);
        }

        yield return null;

        yield return new WaitForSeconds(0.3f);

        // All three sliders are emptied after the fill; _current is left at the upper bound until
        // the next SetValue snaps it.
        _yellowSlider.value = 0.0f;
        _underSlider.value = 0.0f;
        _overSlider.value = 0.0f;
        if (_yellowSpark != null) _yellowSpark.SetActive(false);

        _isPlayingFillAnimation = false;
    }
}
