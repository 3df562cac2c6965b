/*
 * Draws two glowing streaks that run around the outline of a rounded rectangle, as an NGUI widget
 * whose geometry is rebuilt every frame. Update advances _progress around the lap and marks the
 * widget changed, so OnFill runs again. OnFill samples points along the outline through
 * GetPosition and turns each pair of neighbouring points into a quad with AddVertices, pushed
 * outward along the outline normal. The sprite's UVs are stretched along each streak, and the
 * second streak trails half a lap behind. Awake resets effectEnabled, so nothing is drawn until
 * another script turns it on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameTimeScaleButtonEffect : UIWidget
{
    [Header("UIWidget")]
    [SerializeField] private int _depth;

    [SerializeField] private Color32 _color;

    [Header("effect素材")]
    [SerializeField] private UIAtlas _atlas;

    [SerializeField] private string _spriteName;

    [SerializeField] [Range(0.0f, 1.0f)] private float _progress;

    [Header("Reset On Awake")]
    public bool effectEnabled = false;

    /// <summary>
    /// Sprite rect taken from the atlas the first time Setup runs; while it is null, OnFill emits
    /// no geometry.
    /// </summary>
    private UISpriteData _sprite;

    [Header("effect特性")]
    [SerializeField]
    private float _width = 400.0f;

    [SerializeField] private float _height = 300.0f;
    [SerializeField] private float _radius = 20.0f;

    [SerializeField] private float _effectWidth = 20.0f;

    /// <summary>
    /// Share of one lap that each streak covers; the 0.5 cap means the two streaks, half a lap
    /// apart, can at most meet end to end.
    /// </summary>
    [SerializeField] [Range(0.0f, 0.5f)] private float _effectLength = 0.33f;
    /// <summary>
    /// Number of quads per streak; at 0 both loops in OnFill run zero times, so nothing is drawn.
    /// </summary>
    [SerializeField] private int _effectVertex = 10;

    /// <summary>
    /// Lap speed: _progress rises by deltaTime * 0.5 * this value, so the default 0.325 gives
    /// 0.1625 of a lap per second, about 6.15 seconds per lap.
    /// </summary>
    [SerializeField] [Range(0.0f, 1.0f)] private float _deltaTimeScale = 0.325f;
    /// <summary>
    /// True until the first Update has run Setup.
    /// </summary>
    private bool _shouldSetup = true;

    public override Material material { get { return _atlas != null ? _atlas.spriteMaterial : null; } }

    protected override void Awake()
    {
        base.Awake();
        effectEnabled = false;
    }

    private void Setup()
    {
        // The flag is cleared before the lookup, so Setup is attempted only once; _atlas must
        // already be assigned.
        _shouldSetup = false;

        if (_sprite == null)
        {
            _sprite = _atlas.GetSprite(_spriteName);
        }

        // Applies the serialized depth to the widget's own depth.
        depth = _depth;
    }

    public override void Update()
    {
        base.Update();

        if (_shouldSetup)
        {
            Setup();
        }

        // Wrapping keeps _progress in [0, 1), e.g. 0.98 + 0.05 becomes 0.03.
        _progress += Time.deltaTime * 0.5f * _deltaTimeScale;
        _progress = Mathf.Repeat(_progress, 1.0f);
        // Setting mChanged every frame makes NGUI rebuild the geometry, which is what moves the
        // streaks.
        mChanged = true;
    }


    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        if (!effectEnabled || _sprite == null)
        {
            return;
        }

        // Converts the sprite's pixel rect into 0–1 UVs and flips v. For example, a sprite at y =
        // 0 with height 64 on a 256-high texture gives yMin = 1 and yMax = 0.75.
        float xMin = _sprite.x;
        float xMax = _sprite.x + _sprite.width;
        float yMin = _sprite.y;
        float yMax = _sprite.y + _sprite.height;

        var width = (float) _atlas.texture.width;
        var height = (float) _atlas.texture.height;

        xMin = xMin / width;
        xMax = xMax / width;

        yMin = 1f - yMin / height;
        yMax = 1f - yMax / height;

        // Progress step per quad, e.g. length 0.33 split over 10 quads gives 0.033 of a lap each.
        float deltaVertex = _effectLength * (1.0f / _effectVertex);

        // Each quad takes an equal slice of the sprite's U range, so the whole sprite is stretched
        // once along the streak.
        float deltaUV = (xMax - xMin) * (1.0f / _effectVertex);
        for (var i = 0; i < _effectVertex; i++)
        {
            float positionX1;
            float positionY1;
            float normalX1;
            float normalY1;
            var progress1 = _progress + deltaVertex * i;
            GetPosition(progress1, out positionX1, out positionY1, out normalX1, out normalY1);

            float positionX2;
            float positionY2;
            float normalX2;
            float normalY2;
            // The end of one quad is the start of the next, so the streak has no gaps; values past
            // 1 are wrapped by GetPosition.
            var progress2 = progress1 + deltaVertex;
            GetPosition(progress2, out positionX2, out positionY2, out normalX2, out normalY2);

            // Adds four vertices per quad (inner start, outer start, outer end, inner end),
            // matched by four colours and four UVs, so the three lists stay aligned.
            AddVertices(verts, positionX1, positionY1, normalX1, normalY1, positionX2, positionY2, normalX2, normalY2,
                _effectWidth);
            cols.Add(_color);
            cols.Add(_color);
            cols.Add(_color);
            cols.Add(_color);

            float u1 = xMin + i * deltaUV;
            float u2 = u1 + deltaUV;

            // Inner-edge vertices get v = yMax and outer-edge vertices get v = yMin, so the
            // sprite's height runs across the width of the streak.
            uvs.Add(new Vector2(u1, yMax));
            uvs.Add(new Vector2(u1, yMin));
            uvs.Add(new Vector2(u2, yMin));
            uvs.Add(new Vector2(u2, yMax));
        }

        for (var i = 0; i < _effectVertex; i++)
        {
            float positionX1;
            float positionY1;
            float normalX1;
            float normalY1;
            // The 0.5 offset places the second streak exactly half a lap ahead, with the same UV
            // mapping.
            var progress1 = _progress + deltaVertex * i + 0.5f;
            GetPosition(progress1, out positionX1, out positionY1, out normalX1, out normalY1);

            float positionX2;
            float positionY2;
            float normalX2;
            float normalY2;
            var progress2 = progress1 + deltaVertex;
            GetPosition(progress2, out positionX2, out positionY2, out normalX2, out normalY2);

            AddVertices(verts, positionX1, positionY1, normalX1, normalY1, positionX2, positionY2, normalX2, normalY2,
                _effectWidth);
            cols.Add(_color);
            cols.Add(_color);
            cols.Add(_color);
            cols.Add(_color);

            float u1 = xMin + i * deltaUV;
            float u2 = u1 + deltaUV;

            uvs.Add(new Vector2(u1, yMax));
            uvs.Add(new Vector2(u1, yMin));
            uvs.Add(new Vector2(u2, yMin));
            uvs.Add(new Vector2(u2, yMax));
        }
    }

    /// <summary>
    /// Maps a progress value to a point on a rounded rectangle centred at the origin, _width by
    /// _height with corner radius _radius, and returns the outward unit normal there. The lap goes
    /// clockwise: top edge rightward, top-right arc, right edge downward, bottom-right arc, bottom
    /// edge leftward, bottom-left arc, left edge upward, top-left arc. With the defaults 400×300
    /// and r = 20, the straight parts are 360 and 260, each arc is about 31.42, and the lap is
    /// about 1365.7. Progress 0.25 therefore falls 341.4 along the top edge, at (161.4, 150) with
    /// normal (0, 1).
    /// </summary>
    private void GetPosition(float progress, out float x, out float y, out float nx, out float ny)
    {
        x = 0.0f;
        y = 0.0f;
        nx = 0.0f;
        ny = 0.0f;

        // Callers pass values up to about 1.5 (the second streak plus the streak length), so the
        // value is wrapped first.
        progress = Mathf.Repeat(progress, 1.0f);
        var width = _width;
        var height = _height;
        var halfWidth = width * 0.5f;
        var halfHeight = height * 0.5f;
        float smallWidth = width - _radius * 2.0f;
        float smallHeight = height - _radius * 2.0f;
        var halfSmallWidth = smallWidth * 0.5f;
        var halfSmallHeight = smallHeight * 0.5f;
        float arc = Mathf.PI * _radius / 2.0f;
        float totalLength = smallWidth * 2.0f + smallHeight * 2.0f + arc * 4f;
        float length = progress * totalLength;

        if (length < smallWidth)
        {
            float localLength = length;
            x = -halfSmallWidth + localLength;
            y = halfHeight;
            nx = 0.0f;
            ny = 1.0f;
        }
        else if (length < smallWidth + arc)
        {
            float localLength = length - smallWidth;
            // The corner angle runs from 0 to π/2, measured from straight up. The point lies on a
            // circle of radius _radius centred at the inner corner, and the unit normal is (sin,
            // cos). At angle 0 this gives (halfSmallWidth, halfHeight), the end of the top edge.
            float localRate = localLength / arc * Mathf.PI / 2.0f;
            float sin = Mathf.Sin(localRate);
            float cos = Mathf.Cos(localRate);
            x = halfSmallWidth + _radius * sin;
            y = halfSmallHeight + _radius * cos;
            nx = sin;
            ny = cos;
        }
        else if (length < smallWidth + smallHeight + arc)
        {
            float localLength = length - smallWidth - arc;
            x = halfWidth;
            // Along the right edge, y falls from the top inner corner toward the bottom one.
            y = halfSmallHeight - localLength;
            nx = 1.0f;
            ny = 0.0f;
        }
        else if (length < smallWidth + smallHeight + arc * 2.0f)
        {
            float localLength = length - smallWidth - smallHeight - arc;
            // Each later corner adds π/2 to the angle, so the normal keeps turning clockwise from
            // where the previous arc left off.
            float localRate = (1.0f + localLength / arc) * Mathf.PI / 2.0f;
            float sin = Mathf.Sin(localRate);
            float cos = Mathf.Cos(localRate);
            x = halfSmallWidth + _radius * sin;
            y = -halfSmallHeight + _radius * cos;
            nx = sin;
            ny = cos;
        }
        else if (length < smallWidth * 2.0f + smallHeight + arc * 2.0f)
        {
            float localLength = length - smallWidth - smallHeight - arc * 2f;
            x = halfSmallWidth - localLength;
            y = -halfHeight;
            nx = 0.0f;
            ny = -1.0f;
        }
        else if (length < smallWidth * 2.0f + smallHeight + arc * 3.0f)
        {
            float localLength = length - smallWidth * 2.0f - smallHeight - arc * 2f;
            float localRate = (2.0f + localLength / arc) * Mathf.PI / 2.0f;
            float sin = Mathf.Sin(localRate);
            float cos = Mathf.Cos(localRate);
            x = -halfSmallWidth + _radius * sin;
            y = -halfSmallHeight + _radius * cos;
            nx = sin;
            ny = cos;
        }
        else if (length < smallWidth * 2.0f + smallHeight * 2.0f + arc * 3.0f)
        {
            float localLength = length - smallWidth * 2.0f - smallHeight - arc * 3f;
            x = -halfWidth;
            y = -halfSmallHeight + localLength;
            nx = -1.0f;
            ny = 0.0f;
        }
        else
        {
            float localLength = length - smallWidth * 2.0f - smallHeight * 2.0f - arc * 3.0f;
            // The last arc ends at angle 2π, back at (-halfSmallWidth, halfHeight), which is where
            // the top edge starts, so the loop closes.
            float localRate = (3.0f + localLength / arc) * Mathf.PI / 2.0f;
            float sin = Mathf.Sin(localRate);
            float cos = Mathf.Cos(localRate);
            x = -halfSmallWidth + _radius * sin;
            y = halfSmallHeight + _radius * cos;
            nx = sin;
            ny = cos;
        }
    }

    /// <summary>
    /// The inner edge lies on the outline and the outer edge sits effectWidth further out along
    /// each point's own normal; on corners the two normals differ, so the quad fans out to follow
    /// the curve.
    /// </summary>
    private void AddVertices(BetterList<Vector3> vertices, float x1, float y1, float nx1, float ny1, float x2, float y2
                             , float nx2, float ny2, float effectWidth)
    {
        vertices.Add(new Vector3(x1, y1));
        vertices.Add(new Vector3(x1 + nx1 * effectWidth, y1 + ny1 * effectWidth));
        vertices.Add(new Vector3(x2 + nx2 * effectWidth, y2 + ny2 * effectWidth));
        vertices.Add(new Vector3(x2, y2));
    }
}
