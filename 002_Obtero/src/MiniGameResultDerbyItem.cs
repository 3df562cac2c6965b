/*
 * Shows one result slot as a note pasted in place, then plays a sequence in which gained products
 * fly in on notes and the next target's note lands last. The pasted note starts on the first
 * gained item; with nothing gained it shows the next target, and with neither it is cleared.
 * centerPosition must be set before SetUp, because SetUp copies it into two of the notes, and
 * SetUp must run before Play. PlayComplete cuts the sequence short and leaves the same end state:
 * the shield fading out and only the next-target paste showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Models.Data;
using UnityEngine;

public class MiniGameResultDerbyItem : MonoBehaviour
{
    
    [SerializeField]
    ColorObject _shield;

    [SerializeField]
    MiniGameResultItemPostit _getPostit;
    [SerializeField]
    MiniGameResultItemPostit _nextPostit;

    [SerializeField]
    MiniGameResultItemPostit _getPostitPaste;
    [SerializeField]
    MiniGameResultItemPostit _nextPostitPaste;

    [NonSerialized]
    public Vector3 centerPosition;

    /// <summary>
    /// True only while CoPlay runs, so callers can poll it to know when the slot has finished
    /// animating.
    /// </summary>
    public bool isPlaying { get; private set; }


    /// <summary>
    /// A null value means the slot ends cleared, with point 0 and no product.
    /// </summary>
    MiniGameResultController.GotItemParam _nextItemParam;
    List<MiniGameResultController.GotItemParam> _getItemParams;

    /// <summary>
    /// Both flags are fixed in SetUp and read again by CoPlay and PlayComplete; if _isSetGet is
    /// false, Play does nothing.
    /// </summary>
    bool _isSetNext;
    bool _isSetGet;

    public void SetUp(MiniGameResultController.GotItemParam nextParam, List<MiniGameResultController.GotItemParam> getParamList)
    {
        // The prefab held its shield and its four notes, as the prefab file built it.
        _shield = MiniGameController.Own<ColorObject>(_shield, transform);
        _getPostit = MiniGameController.Own<MiniGameResultItemPostit>(_getPostit, transform);
        _nextPostit = MiniGameController.Own<MiniGameResultItemPostit>(_nextPostit, transform);
        _getPostitPaste = MiniGameController.Own<MiniGameResultItemPostit>(_getPostitPaste, transform);
        _nextPostitPaste = MiniGameController.Own<MiniGameResultItemPostit>(_nextPostitPaste, transform);

        isPlaying = false;
        _shield.alpha = 0;
        _shield.gameObject.SetActive(false);

        _nextItemParam = nextParam;
        _getItemParams = getParamList;
        _isSetNext = _nextItemParam != null;
        _isSetGet = _getItemParams != null && _getItemParams.Count > 0;

        _nextPostit.centerPosition = centerPosition;
        _getPostit.centerPosition = centerPosition;
        // Only the paste note starts visible; the flying notes and the get paste stay hidden until
        // CoPlay needs them.
        _nextPostitPaste.gameObject.SetActive(true);

        _nextPostit.gameObject.SetActive(false);
        _getPostitPaste.gameObject.SetActive(false);
        _getPostit.gameObject.SetActive(false);

        // The slot first shows what the first gained item will be, so the first flight looks like
        // this very note lifting off.
        if (_isSetGet)
        {
            _nextPostitPaste.Setup(_getItemParams[0].point, _getItemParams[0].firstProduct);
        }
        else if (_isSetNext)
        {
            _nextPostitPaste.Setup(_nextItemParam.point, _nextItemParam.firstProduct);
        }
        else
        {
            _nextPostitPaste.Setup(0, null);
        }
    }

    public void Play()
    {
        // With nothing gained there is no sequence, isPlaying stays false and the slot keeps what
        // SetUp showed.
        if(!_isSetGet) return;
        // The coroutine is started by name because StopCoroutine("CoPlay") in PlayComplete only
        // stops coroutines that were started by that string.
        StartCoroutine("CoPlay");
    }

    IEnumerator CoPlay()
    {
        isPlaying = true;

        // The shield appears at the center and fades in over 0.3s behind the flights.
        _shield.transform.position = centerPosition;
        _shield.gameObject.SetActive(true);
        _shield.ChangeAlpha(1, 0.3f, null);
        
        // For example, two params holding 2 and 1 products give three flights. Only the first one
        // (i = 0, j = 0) takes the lift-off path; the other two appear 50 units below the center.
        for(int i = 0; i < _getItemParams.Count; i++)
        {
            var param = _getItemParams[i];
            
            for (int j = 0; j < param.products.Count; j ++)
            {
                ProductEntity product = param.products[j];

                _getPostit.Setup(param.point, product);
                _getPostit.transform.position = centerPosition;
                _getPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;

                _getPostitPaste.Setup(param.point, product);

                if (i == 0 && j == 0)
                {
                    _nextPostit.Setup(param.point, product);
                    _nextPostit.transform.localPosition = Vector3.zero;
                    _nextPostit.transform.localScale = Vector3.one;
                    _nextPostit.gameObject.SetActive(true);

                    yield return new WaitForEndOfFrame();
                    _nextPostitPaste.gameObject.SetActive(false);

                    yield return StartCoroutine(_nextPostit.CoMotionBefore());

                    yield return new WaitForSeconds(0.5f);

                    _getPostit.gameObject.SetActive(true);
                    yield return new WaitForEndOfFrame();

                    _nextPostit.gameObject.SetActive(false);

                    _getPostit.GetComponent<Animation>().Play();
                }
                else
                {
                    _getPostit.transform.localPosition += new Vector3(0,-50,0);
                    _getPostit.gameObject.SetActive(true);

                    _getPostit.PlayGetItemAnimation();
                    yield return StartCoroutine(_getPostit.CoMotionBefore());

                }
                
                // Landing: a 0.5s hold, then CoMotionAfter. The paste is shown one frame before
                // the flying note is hidden, again to avoid a gap, and there is a 0.2s pause
                // before the next product.
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(_getPostit.CoMotionAfter());

                _getPostit.StopGetItemAnimation();
                _getPostitPaste.gameObject.SetActive(true);

                yield return new WaitForEndOfFrame();
                _getPostit.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.2f);
            }
        }

        // After all gained products, the next target's note rises from 50 units below the center
        // and lands, so the slot ends on the next target, or cleared if there is none.
        if (_isSetNext)
        {
            _nextPostitPaste.Setup(_nextItemParam.point, _nextItemParam.firstProduct);
            _nextPostit.Setup(_nextItemParam.point, _nextItemParam.firstProduct);
        }
        else
        {
            _nextPostitPaste.Setup(0, null);
            _nextPostit.Setup(0, null);
        }

        _nextPostit.transform.position = centerPosition;
        _nextPostit.transform.localPosition += new Vector3(0,-50,0);
        _nextPostit.transform.localScale = MiniGameResultItemPostit.defaultScale;
        _nextPostit.gameObject.SetActive(true);

        yield return StartCoroutine(_nextPostit.CoMotionBefore());

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(_nextPostit.CoMotionAfter());

        _nextPostitPaste.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        _nextPostit.gameObject.SetActive(false);
        // The get paste is hidden so that only the next-target paste remains, the same state
        // PlayComplete forces.
        _getPostitPaste.gameObject.SetActive(false);

        HideShield(0.3f);
        isPlaying = false;
    }

    public void PlayComplete()
    {
        // Only a running sequence needs finishing; after SetUp alone, the slot is already in its
        // start state.
        if(!isPlaying) return;

        // The sequence is stopped mid-step and the slot is forced to the state CoPlay's last lines
        // produce, with a quicker 0.1s shield fade.
        StopCoroutine("CoPlay");
        _getPostit.Complete();
        _nextPostit.Complete();
        isPlaying = false;

        HideShield(0.1f);

        _nextPostitPaste.gameObject.SetActive(true);
        _nextPostit.gameObject.SetActive(false);
        _getPostit.gameObject.SetActive(false);
        _getPostitPaste.gameObject.SetActive(false);

        if (_isSetNext)
        {
            _nextPostitPaste.Setup(_nextItemParam.point, _nextItemParam.firstProduct);
        }
        else
        {
            _nextPostitPaste.Setup(0, null);
        }

    }
    
    /// <summary>
    /// Returns early when the shield was never shown. The GameObject is only deactivated once the
    /// fade to 0 has finished.
    /// </summary>
    void HideShield(float time)
    {
        if (!_shield.gameObject.activeSelf) return;

        _shield.ChangeAlpha(0, time, () =>
        {
            _shield.gameObject.SetActive(false);
        });
    }

}
