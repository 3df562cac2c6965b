/*
 * Keeps a pool of 20 spark items, cloned under this object in Awake. Play starts a coroutine that
 * cycles through the pool endlessly, relaunching each item with the gravity, bounce and velocity
 * settings and the ground transform's current position, then waiting before the next launch. Burst
 * mode uses a shorter wait, twice the item scale and the burst velocities. Stop halts only the
 * launching; items already in flight finish their own motion.
 */
using Beltelio.Util;
using UnityEngine;

/// <summary>エフェクト</summary>
public class StrengthenParticleEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] private Transform _groundTransform;
    [SerializeField] private StrengthenParticleEffectItem _prefab;

    private float _duration;
    private float _scale;
    /// <summary>
    /// This flag is read once when a coroutine starts. Play does not stop an earlier coroutine, so
    /// two calls run two launch loops until Stop.
    /// </summary>
    private bool _isBurst;
    private System.Collections.Generic.List<StrengthenParticleEffectItem> _particles;

    [SerializeField] private float _gravity = -300f;
    [SerializeField] private float _reflection = 0.5f;
    [SerializeField] private float _vectorY = 50f;
    [SerializeField] private float _vectorX = 20f;

    [SerializeField] private float _burstVectorY = 50f;
    [SerializeField] private float _burstVectorX = 20f;

    public override void Awake()
    {
        base.Awake();

        _particles = new System.Collections.Generic.List<StrengthenParticleEffectItem>();
        // With 20 items and the normal 0.05 second interval the pool wraps every second. In burst
        // mode (0.01 seconds) it wraps every 0.2 seconds, and an item still in flight is
        // relaunched from the origin.
        for (int i = 0; i < 20; i++)
        {
            var particle = _prefab.CloneGameObject<StrengthenParticleEffectItem>(null);
            particle.transform.parent = transform;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localScale = Vector3.one;
            _particles.Add(particle);
        }
    }

    public void Play(bool isBurst = false)
    {
        _isBurst = isBurst;
        StartCoroutine(CoPlayAnimation());
    }

    private System.Collections.IEnumerator CoPlayAnimation()
    {
        // By default one item is launched every 0.05 seconds at scale 1, using the normal
        // velocities.
        var dureation = 0.05f;
        var scale = 1f;

        var vectorX = _vectorX;
        var vectorY = _vectorY;

        if (_isBurst)
        {
            dureation = 0.01f;
            scale = 2f;
            vectorX = _burstVectorX;
            vectorY = _burstVectorY;
        }

        // This loop never exits on its own. It ends only through Stop or when the object is
        // disabled.
        while (true)
        {
            foreach (var item in _particles)
            {
                item.gameObject.SetActive(true);

                item.Play(
                    _gravity,
                    _reflection,
                    vectorY,
                    vectorX,
                    _groundTransform.position);

                item.transform.localScale = Vector3.one * scale;
                yield return new WaitForSeconds(dureation);
            }
        }
    }

    /// <summary>強化終了</summary>
    public void Stop()
    {
        StopAllCoroutines();
    }
}
