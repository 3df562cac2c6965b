/*
 * Builds an NGUI atlas at run time from one NPC texture loaded from Resources, and shows that
 * NPC's head and a chosen face with it. Setup starts the CoSetup coroutine, which unloads any
 * texture it held before, loads the new one and then turns every UV rectangle in the serialized
 * TextureAtlas into pixel sprite data. The texture goes into the atlas material, which is created
 * when missing, and both sprites are pointed at it. The completion callback runs whether or not
 * the load succeeded. Release, also called from OnDestroy, unloads the held texture.
 */
using UnityEngine;
using System.Collections;

using Obtero;
using Obtero.Assets;

using SmoothMoves;

public class MissionNpcFaceIcon : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private TextureAtlas _textureAtlas;

    [SerializeField]
    private UIAtlas _atlas;

    [SerializeField]
    private UISprite _headSprite;

    [SerializeField]
    private UISprite _faceSprite;

    public delegate void FaceIconCreationCompleted ();

    /// <summary>
    /// Holds the loaded texture between calls so it can be unloaded on the next Setup or on
    /// Release.
    /// </summary>
    private CommonLoadingItem<Texture2D> _loadItem;

    public void Setup (int npcId, BaseAvatarAnimation.Face face, FaceIconCreationCompleted onComplete)
    {
        StartCoroutine (CoSetup (npcId, face, onComplete));
    }

    private IEnumerator CoSetup (int npcId, BaseAvatarAnimation.Face face, FaceIconCreationCompleted onComplete)
    {
        // The id is padded to three digits, so npc 7 gives the path ending in npc_007.
        var facePath = string.Format ("{0}NpcAvatarAnimation/npc/npc_{1:000}", "Textures/AvatarAnimation/", npcId);

        if (_loadItem != null)
        {
            _loadItem.Unload (true);
            _loadItem = null;
        }
        _loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath (facePath);

        // The load runs only when nothing is loaded yet and the object is alive and active in the
        // hierarchy. Otherwise the code goes on with whatever Result already holds.
        if (_loadItem.Result == null && !isDestroiedObject && gameObject.activeInHierarchy)
            yield return StartCoroutine (_loadItem.Load ());

        if (_loadItem != null && _loadItem.Result != null)
        {
            var spriteList = new System.Collections.Generic.List<UISpriteData> ();
            for (var j = 0; j < _textureAtlas.textureNames.Count; j++)
            {
                var texWidth = _loadItem.Result.width;
                var texHeight = _loadItem.Result.height;

                var uv = _textureAtlas.uvs[j];

                var x = Mathf.RoundToInt (uv.xMin * texWidth);
                var width = Mathf.RoundToInt (uv.xMax * texWidth) - x;
                // UVs count up from the bottom edge, but the sprite rect counts down from the top.
                // For a 256 by 256 texture with UV x 0.25 to 0.5 and y 0.5 to 0.75: x is 64, width
                // is 64, y is 128, height is 64, and the rect's top is 256 minus 128 minus 64,
                // which is 64.
                var y = texHeight - Mathf.RoundToInt (((1 - uv.yMin) * texHeight));
                var height = texHeight - Mathf.RoundToInt (((1 - uv.yMax) * texHeight)) - y;

                var spriteData = new UISpriteData ();
                spriteData.name = _textureAtlas.textureNames[j];
                spriteData.SetRect (x, texHeight - y - height, width, height);

                spriteList.Add (spriteData);
            }

            _atlas.spriteList = spriteList;

            // A material is made only when the atlas has none. If the shader is not found either,
            // the sprites below are not assigned.
            if (_atlas.spriteMaterial == null)
            {
                var shader = Shader.Find ("Unlit/Transparent Colored");
                if (shader != null)
                {
                    _atlas.spriteMaterial = new Material (shader);
                }
            }

            if (_atlas.spriteMaterial != null)
            {
                _atlas.spriteMaterial.mainTexture = _loadItem.Result;

                _headSprite.atlas = _atlas;
                _headSprite.spriteName = "front_head";
                _headSprite.MakePixelPerfect ();

                _faceSprite.atlas = _atlas;
                // The face enum value is written with two digits, so a face of 3 selects
                // front_face_03.
                _faceSprite.spriteName = string.Format ("front_face_{0:00}", (int)face);
                _faceSprite.MakePixelPerfect ();
            }
        }

        // Runs on success and on failure alike, so the caller is always told when the coroutine
        // ends.
        if (onComplete != null)
        {
            onComplete ();
        }
    }

    /// <summary>
    /// 搭載されているアイテムの解放
    /// </summary>
    public void Release ()
    {
        if (_loadItem != null)
        {
            _loadItem.Unload (true);
            _loadItem = null;
        }
    }

    public override void OnDestroy ()
    {
        base.OnDestroy ();

        Release ();
    }

}
