/*
 * Converts SmoothMoves keyframes to and from a plain serializable form, and supplies surrogates
 * that let a formatter store Unity Vector3 and Color values as named floats.
 * SerializableKeyframeSM copies a keyframe field by field and keeps the atlas only by name.
 * TransferToKeyFrameSM rebuilds a KeyframeSM and resolves that name through
 * SmoothMovesAnimationSaveData.atlasNameList and atlasList, so both lists must be filled and
 * index-aligned before keyframes are restored. Each surrogate writes fields under fixed keys in
 * GetObjectData and reads the same keys back in SetObjectData.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using SmoothMoves;

[System.Serializable]
public class SerializableKeyframeSM {

    public int boneDataIndex;
    public int frame;
    public bool userTriggerCallback;
    public string userTriggerTag;
    public bool useKeyframeType;
    public KeyframeSM.KEYFRAME_TYPE keyframeType;

    public KeyframeVector2CurveParameter localPosition;
    public KeyframeVector3CurveParameter localPosition3;
    public KeyframeFloatCurveParameter localRotation;
    public KeyframeVector3CurveParameter localScale3;
    public KeyframeVector2CurveParameter imageScale; 
    public KeyframeColorCurveParameter color;

    // Texture Atlas 
    public bool useAtlas;
    /// <summary>
    /// Holds the atlas's name instead of the atlas object; it is empty when the source keyframe had
    /// no atlas.
    /// </summary>
    public string atlasName;
    public bool useTextureGUID;
    public string textureGUID;
    public bool usePivotOffset;
    public Vector2 pivotOffset;
    public bool useDefaultPivot;
    public bool useDepth;
    public int depth;

    public bool useCollider;
    public ColliderSM collider;

    public int textureIndex;

    /// <summary>
    /// Captures the keyframe field by field; keyframe must be non-null, since every assignment
    /// reads from it.
    /// </summary>
    public SerializableKeyframeSM(KeyframeSM keyframe)
    {
        boneDataIndex = keyframe.boneDataIndex;
        frame = keyframe.frame;
        userTriggerCallback = keyframe.userTriggerCallback;
        userTriggerTag = keyframe.userTriggerTag;
        useKeyframeType = keyframe.useKeyframeType;
        keyframeType = keyframe.keyframeType;

        localPosition = keyframe.localPosition;
        localPosition3 = keyframe.localPosition3;
        localRotation = keyframe.localRotation;
        localScale3 = keyframe.localScale3;
        imageScale = keyframe.imageScale;
        color = keyframe.color;

        // Frame 0 is always marked as using its atlas, even when the source's useAtlas is false:
        // frame 0 with false gives true, while frame 3 with false stays false.
        useAtlas = keyframe.useAtlas || frame == 0;
        // A null atlas is saved as an empty name, which TransferToKeyFrameSM skips when looking up
        // an atlas.
        atlasName = keyframe.atlas != null ? keyframe.atlas.name : string.Empty;
        useTextureGUID = keyframe.useTextureGUID;
        textureGUID = keyframe.textureGUID;
        usePivotOffset = keyframe.usePivotOffset;
        pivotOffset = keyframe.pivotOffset;
        useDefaultPivot = keyframe.useDefaultPivot;
        useDepth = keyframe.useDepth;
        depth = keyframe.depth;

        useCollider = keyframe.useCollider;
        collider = keyframe.collider;
        textureIndex = keyframe.textureIndex;
    }

    /// <summary>
    /// Starts from a keyframe built with the bone index and DEFAULT_VALUE settings, then overwrites
    /// each saved field.
    /// </summary>
    public KeyframeSM TransferToKeyFrameSM()
    {
        KeyframeSM temp_keyframeSM = new KeyframeSM(boneDataIndex, AnimationClipBone.DEFAULT_SETTING.DEFAULT_VALUE);
        temp_keyframeSM.frame = frame;
        temp_keyframeSM.userTriggerCallback = userTriggerCallback;
        temp_keyframeSM.userTriggerTag = userTriggerTag;
        temp_keyframeSM.useKeyframeType = useKeyframeType;
        temp_keyframeSM.keyframeType = keyframeType;
        temp_keyframeSM.localPosition = localPosition;
        temp_keyframeSM.localPosition3 = localPosition3;
        temp_keyframeSM.localRotation = localRotation;
        temp_keyframeSM.localScale3 = localScale3;
        temp_keyframeSM.imageScale = imageScale;
        temp_keyframeSM.color = color;
        temp_keyframeSM.useAtlas = useAtlas;
        // The atlas is looked up only when useAtlas is set and a name was saved; otherwise the
        // keyframe keeps the atlas its constructor set.
        if (useAtlas && (!string.IsNullOrEmpty(atlasName)))
        {
            Debug.Log("Atlas name:" + atlasName);
            // For example, names ["A","B"] and atlasName "B" give index 1, so atlasList[1] is
            // used. A name missing from the list gives -1, and indexing with -1 throws.
            int atlasIndex = SmoothMovesAnimationSaveData.atlasNameList.FindIndex(x => x == atlasName);
            temp_keyframeSM.atlas = SmoothMovesAnimationSaveData.atlasList[atlasIndex];
        }
        temp_keyframeSM.useTextureGUID = useTextureGUID;
        temp_keyframeSM.textureGUID = textureGUID;
        temp_keyframeSM.usePivotOffset = usePivotOffset;
        temp_keyframeSM.pivotOffset = pivotOffset;
        temp_keyframeSM.useDefaultPivot = useDefaultPivot;
        temp_keyframeSM.useDepth = useDepth;
        temp_keyframeSM.depth = depth;
        temp_keyframeSM.useCollider = useCollider;
        temp_keyframeSM.collider = collider;
        temp_keyframeSM.textureIndex = textureIndex;

        return temp_keyframeSM;
    }
}

/// <summary>
/// Stores a Vector3 as three floats under the keys x, y and z; a formatter uses it only when it is
/// registered for Vector3 with a surrogate selector.
/// </summary>
public class Vector3SerializationSurrogate : ISerializationSurrogate
{
    public Vector3SerializationSurrogate()
    { }

    public void GetObjectData(System.Object obj, SerializationInfo info, StreamingContext context)
    {
        Vector3 vec3 = (Vector3)obj;
        info.AddValue("x", vec3.x);
        info.AddValue("y", vec3.y);
        info.AddValue("z", vec3.z);
    }

    public System.Object SetObjectData(System.Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        // Vector3 is a struct, so the fields are set on an unboxed copy, which is then reboxed and
        // returned as the result. Each key must be present, or GetValue throws.
        Vector3 v3 = (Vector3)obj;
        v3.x = (float)info.GetValue("x", typeof(float));
        v3.y = (float)info.GetValue("y", typeof(float));
        v3.z = (float)info.GetValue("z", typeof(float));
        obj = v3;
        return obj;
    }
}

/// <summary>
/// Uses the same scheme as the Vector3 surrogate, with four float keys r, g, b and a.
/// </summary>
public class ColorSerializationSurrogate : ISerializationSurrogate
{
    public ColorSerializationSurrogate()
    { }

    public void GetObjectData(System.Object obj, SerializationInfo info, StreamingContext context)
    {
        Color col = (Color)obj;
        info.AddValue("r", col.r);
        info.AddValue("g", col.g);
        info.AddValue("b", col.b);
        info.AddValue("a", col.a);
    }

    public System.Object SetObjectData(System.Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        // The fields are set on an unboxed copy of the Color struct, which is then reboxed and
        // returned, reading the keys GetObjectData wrote.
        Color col = (Color)obj;
        col.r = (float)info.GetValue("r", typeof(float));
        col.g = (float)info.GetValue("g", typeof(float));
        col.b = (float)info.GetValue("b", typeof(float));
        col.a = (float)info.GetValue("a", typeof(float));
        obj = col;
        return obj;
    }
}
