/*
 * Moves one spark with simple per-frame physics and drags a trail of sprites behind it. Play sets
 * a random launch velocity and resets the spark to its local origin. LateUpdate moves it, damps
 * horizontal speed, applies gravity, and ends the flight once it has been below ground level
 * twice. The trail works through a position history with one entry per sprite, newest first, so
 * each sprite sits where the spark was some frames earlier.
 */
using UnityEngine;

/// <summary>火花エフェクト</summary>
public class StrengthenParticleEffectItem : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private UISprite[] _sprites;

    private float _gravity;
    private float _reflection;
    private float _velocityY;
    private float _velocityX;
    private Vector3 _ground;

    /// <summary>
    /// This is the current velocity in local units per frame, not per second.
    /// </summary>
    private float _vx;
    private float _vy;
    private float _vxp;
    private float _vyp;
    private int _reflectCount;
    private System.Collections.Generic.List<Vector3> _positions;
    private bool _isActive;

    private Transform _cachedTransform;

    public override void Awake()
    {
        base.Awake();

        _positions = new System.Collections.Generic.List<Vector3>();
        _cachedTransform = transform;

        foreach (var sprite in _sprites)
        {
            // The history starts with one entry per sprite. LateUpdate always inserts one and
            // removes one, so its length stays equal to the sprite count.
            _positions.Add(sprite.transform.position);
        }
    }

    /// <summary>無効時</summary>
    public override void OnDisable()
    {
        base.OnDisable();
        // Disabling the object clears the active flag and snaps the spark and its trail sprites
        // back to the origin.
        Stop();
    }

    /// <summary>再生</summary>
    /// <param name="gravity"></param>
    /// <param name="reflection"></param>
    /// <param name="vectorY"></param>
    /// <param name="vectorX"></param>
    /// <param name="ground"></param>
    public void Play(float gravity, float reflection, float vectorY, float vectorX, Vector3 ground)
    {
        gameObject.SetActive(true);
        _gravity = gravity;
        _reflection = reflection;
        _velocityY = vectorY;
        _velocityX = vectorX;
        _ground = ground;

        // Horizontal speed is uniform within ±vectorX. Vertical speed is between 0 and vectorY, so
        // launches are never downward.
        _vx = Random.Range(-_velocityX, _velocityX);
        _vy = Random.Range(0f, _velocityY);
        _isActive = true;
        _reflectCount = 0;

        _cachedTransform.localPosition = Vector3.zero;
    }

    /// <summary>終了</summary>
    public void Stop()
    {
        _isActive = false;
        _cachedTransform.localPosition = Vector3.zero;
        gameObject.SetActive(false);

        foreach (var sprite in _sprites)
        {
            sprite.transform.localPosition = Vector3.zero;
        }
    }

    private void LateUpdate()
    {
        if (_isActive)
        {
            var direction = new Vector3(_vx, _vy, 0f);
            // Velocity is added once per frame without deltaTime, so travel distance depends on
            // frame rate. The damping and gravity below do use deltaTime.
            _cachedTransform.localPosition += direction;

            // Horizontal speed decays by half of deltaTime each frame. At 60 fps that is about
            // 0.83% per frame.
            _vx += -_vx * (0.5f * Time.deltaTime); // 摩擦係数
            _vy += _gravity * Time.deltaTime; // 重力

            if (_cachedTransform.position.y < _ground.y)
            {
                // The vertical speed is multiplied by the reflection factor. With 0.5, a speed of
                // -300 becomes -150.
                _vy = _vy * _reflection; // 反発
                _reflectCount += 1;

                // The count has to pass 1, so the spark stops on its second frame found below
                // ground level.
                if (_reflectCount > 1)
                {
                    _isActive = false;
                    gameObject.SetActive(false);
                }
            }

            // The newest position goes in front and the oldest is dropped. Sprite i is therefore
            // placed where the spark was i frames ago.
            _positions.Insert(0, _cachedTransform.position);
            _positions.RemoveAt(_positions.Count - 1);

            for (var i = 0; i < _sprites.Length; i++)
            {
                _sprites[i].transform.position = _positions[i];
            }
        }
    }
}
