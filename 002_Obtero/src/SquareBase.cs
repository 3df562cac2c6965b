/*
 * Holds a board square's fixed size constants, its draw depth and stair count, and the positions
 * of its neighbouring squares.
 */
using UnityEngine;

public class SquareBase : MonoBehaviour
{
    public const float width  = 180f;
    public const float height = 90f;
    public const float stairHeight = 45f;

    protected const int _minSpriteDepth = 1000;
    protected const int _squareDepthRate = 10;

    [SerializeField] int _depth;
    public UISprite squareSprite;
    [SerializeField] int _stairs = 0;

    protected int _squareIndex;

    [HideInInspector]
    public Vector3 previousSquarePosition;

    [HideInInspector]
    public Vector3 nextSquarePosition;

    public virtual int depth
    {
        get { return _depth; }
        set {
            _depth = value;
            // Each square spans ten depth values starting at 1000, so depth 4 puts the square
            // sprite at 1040.
            squareSprite.depth = depth * _squareDepthRate + _minSpriteDepth;
        }
    }

    public int stairs
    {
        get {return _stairs;}
        set {_stairs = value;}
    }
}
