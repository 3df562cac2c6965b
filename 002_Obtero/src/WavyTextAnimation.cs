/*
 * Loops a wave across a row of text objects, starting each one's Animation 0.03 s after the
 * previous one. Each pass ends with a pause of 0.8 s (0.45 plus _delayLoop), and the loop ends at
 * the first check after the object leaves the active hierarchy. SetDepth and Format share one
 * cached list of child widgets. The list is gathered on first use, inactive children included, so
 * widgets added later are not picked up.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class WavyTextAnimation : BaseGameAnimation
{
    [SerializeField]
    private GameObject[] _texts;
    private UIWidget[] _widgets;
    private OnBaseGameAnimationComplete callback;
    private float _delayLoop = 0.35f;

    public override void Play(params object[] args)
    {
        base.Play(args);
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        while (gameObject.activeInHierarchy)
        {
            for (int i = 0; i < _texts.Length; i++)
            {
                _texts[i].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.03f);
            }
            yield return new WaitForSeconds(0.45f + _delayLoop);
        }
    }

    public void SetDepth(int depth)
    {
        if (_widgets == null)
        {
            _widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        }
        foreach (var widget in _widgets)
        {
            widget.depth = depth;
        }
    }

    public override void Format()
    {
        base.Format();

        for (int i = 0; i < _texts.Length; i++)
        {
            // Stops every text animation and returns each cached widget to scale 1 at the local
            // origin, clearing any pose left mid-wave.
            _texts[i].GetComponent<Animation>().Stop();
        }

        if (_widgets == null)
        {
            _widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        }
        foreach (var widget in _widgets)
        {
            widget.transform.localScale = Vector3.one;
            widget.transform.localPosition = Vector3.zero;
        }
    }
}
