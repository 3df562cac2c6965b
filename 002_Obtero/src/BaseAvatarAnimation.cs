/*
 * Drives an avatar whose skeletal animation instance is fetched from AvatarManager per clip, and
 * layers its own state on top: facing direction, facial expression, body figure, blinking, pause
 * and resume, manual looping, per-bone position offsets, attached objects and replacement
 * materials. Play appends a Front or Back suffix to the animation name; when the manager hands
 * back a different instance, direction, figure and face are reapplied at once, and attachments and
 * materials one frame later, before the old instance is returned. Original wrap modes and speeds
 * are snapshotted on first change and written back whenever the instance is replaced or released.
 * Each LateUpdate first runs the loop check and then adds bone offsets. Init registers Release
 * with the scene manager so the avatar is torn down on scene change, and UpdateAtlas builds a
 * fresh material from a rendered or loaded texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Assets;
using Beltelio;
using Beltelio.Scene;

public class BaseAvatarAnimation : BaseScript
{
    public const string textureRootPath = "Textures/AvatarAnimation/";

    public enum Direction {
        FrontLeft,
        FrontRight,
        BackLeft,
        BackRight
    }

    /// <summary>
    /// OnUserTriggerEvent matches trigger tags against Face and strips the first four characters,
    /// the length of "Face", to get an expression name.
    /// </summary>
    public enum EventTag {
        Face,
        Complete
    }

    /// <summary>
    /// Numbering starts at 1 so a value formats straight into a sprite name: Angry (5) gives
    /// "front_face_05", and ClosedEye (2) gives "front_face_02", the sprite the blink uses.
    /// </summary>
    public enum Face {
        Normal = 1,
        ClosedEye,
        Smiley,
        Sad,
        Angry
    }

    /// <summary>
    /// Fat hides the Crotch bone and applies fatFigureBoneOffsets; Normal shows the bone and clears
    /// the offsets.
    /// </summary>
    public enum Figure {
        Normal = 1,
        Fat
    }

    /// <summary>
    /// Inspector-editable pairing of a bone animation prefab with a required instance count.
    /// </summary>
    [System.Serializable]
    public class BoneAnimationSetting
    {
        public SmoothMoves.BoneAnimation boneAnimationPrefab;
        public int requiredCount = 1;
    }

    public delegate void OnUpdateAtlasDelegate();
    public delegate void OnUserTriggerDelegate(BaseAvatarAnimation sender, SmoothMoves.UserTriggerEvent ev);
    public delegate void OnPlayDelegate();
    public delegate void OnCompleteLoadAtlasTexture(Texture texture);
    
    /// <summary>
    /// Holds the adjuster's ignoreFormat value captured on the first read of renderQueueAdjuster,
    /// so Release can write it back; null means nothing has been captured yet or it was already
    /// restored.
    /// </summary>
    private System.Nullable<bool> _renderQueueAdjusterIgnoreFormat;

    private const string frontAnimationNameSuffix = "Front";
    private const string backAnimationNameSuffix = "Back";

    /// <summary>
    /// Blink timing in seconds: the closed-eye sprite shows for 0.2, the gap is random between 3
    /// and 7, and with a 15 percent chance the next blink follows after only 0.5.
    /// </summary>
    protected const float winkDuration = 0.2f;
    protected const float minWinkInterval = 3f;
    protected const float maxWinkInterval = 7f;
    protected const float doubleWinkPercentage = 15f;
    protected const float doubleWinkInterval = 0.5f;

    /// <summary>
    /// Set by Stop and cleared by Play, so CheckLoop does not restart a looping animation that the
    /// caller stopped on purpose.
    /// </summary>
    private bool _isForceStop = false;
    
    private SmoothMoves.BoneAnimation _boneAnimation;
    protected SmoothMoves.BoneAnimation boneAnimation
    {
        get
        {
            return _boneAnimation;
        }
        set
        {
            // The speed and wrap-mode snapshots are keyed by the state names of the outgoing
            // instance, so they are written back to it before the field points at the new one; the
            // restore calls also clear the snapshots.
            RestoreSpeed();
            RestoreWrapModes();
            _boneAnimation = value;
        }
    }

    /// <summary>
    /// Snapshots keyed by animation state name. An empty dictionary means nothing is saved yet,
    /// which is how Play and ChangeSpeed decide whether to take a new snapshot.
    /// </summary>
    private Dictionary<string, WrapMode> _originWrapModes = new Dictionary<string , WrapMode>();
    private Dictionary<string, float> _originSpeed = new Dictionary<string , float>();

    /// <summary>
    /// Local position, scale and rotation (Euler) per attached object's instance ID, reapplied
    /// whenever the object is re-parented onto a newly swapped-in bone animation.
    /// </summary>
    private Dictionary<int, Vector3> _attachObjectResetPosition = new Dictionary<int, Vector3>();
    private Dictionary<int, Vector3> _attachObjectResetScale = new Dictionary<int, Vector3>();
    private Dictionary<int, Vector3> _attachObjectResetRotation = new Dictionary<int, Vector3>();
    /// <summary>
    /// Maps original material to replacement; the pairs are applied again after every bone
    /// animation swap.
    /// </summary>
    private Dictionary<Material, Material> _replaceMaterial = new Dictionary<Material, Material>();
    public BoneAnimationSetting[] boneAnimationSettings;

    [SerializeField]
    protected SmoothMoves.TextureAtlas textureAtlas;
    public AvatarAnimationBoneOffsets fatFigureBoneOffsets;
    public WrapMode currentWrapMode;

    private RenderQueueAdjuster _renderQueueAdjuster;
    public RenderQueueAdjuster renderQueueAdjuster
    {
        // Lazily finds or adds the adjuster; a newly added one covers all children to depth 1. The
        // first access also records ignoreFormat for Release.
        get
        {
            if(_renderQueueAdjuster == null) {
                _renderQueueAdjuster = GetComponent<RenderQueueAdjuster>();
            }
            if(_renderQueueAdjuster == null) {
                _renderQueueAdjuster = gameObject.AddComponent<RenderQueueAdjuster>();
                _renderQueueAdjuster.applyAllChildren = true;
                _renderQueueAdjuster.searchChildrenDepth = 1;
            }
            if (!_renderQueueAdjusterIgnoreFormat.HasValue)
            {
                _renderQueueAdjusterIgnoreFormat = _renderQueueAdjuster.ignoreFormat;
            }
            return _renderQueueAdjuster;
        }
    }

    public bool isPlaying
    {
        get
        {
            if (boneAnimation == null)
            {
                return false;
            }
            return boneAnimation.isPlaying;
        }
    }

    protected Direction _direction = Direction.FrontLeft;
    public virtual bool hasBack
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Left and right only mirror the scale, but front and back are separate clips, so the current
    /// animation is replayed only when the front/back side changes. For example, FrontLeft to
    /// FrontRight just flips, while FrontLeft to BackLeft replays lastAnimationName under its Back
    /// clip.
    /// </summary>
    public virtual Direction direction {
        get {
            return _direction;
        }
        set
        {
            var oldDirection = _direction;
            _direction = value;

            if(boneAnimation == null) {
                return;
            }

            ChangeBoneDirection();

            if (isPlaying && _direction.IsFront() != oldDirection.IsFront())
            {
                Play(lastAnimationName);
            }
        }
    }

    /// <summary>
    /// When true, the chosen face sprite replaces every face sprite, Play no longer resets the face
    /// to Normal, and Face trigger events are ignored.
    /// </summary>
    [System.NonSerialized]
    public bool isStaticFace;
    /// <summary>
    /// Offsets are added to localPosition each frame, which only stays stable while the animation
    /// keeps rewriting the pose. Once playback stops, this flag allows one final pass and then
    /// blocks further ones, so the offsets do not pile up.
    /// </summary>
    private bool _stopAdjustingBoneOffsets;
    private Face _face = Face.Normal;
    protected bool _autoWinking = false;
    /// <summary>
    /// Material instance made by ChangeTexture and owned here; DestroyCreatedMaterial frees it
    /// along with its render texture.
    /// </summary>
    protected Material _createdMaterial;
    public bool hasErrorRenderTexture { get; private set; }

    private bool _needRelease;

    /// <summary>
    /// Left is kept as positive x scale and right as negative. For example, with FrontRight and
    /// scale.x = 1, the test is false == false, so x becomes -1. Sprites listed in
    /// nonreversibleBoneNames get the same sign on their own scale, which cancels the parent's
    /// mirror so they keep their drawn orientation.
    /// </summary>
    private void ChangeBoneDirection()
    {
        if(boneAnimation == null) {
            return;
        }

        bool left = _direction.IsLeft();
        
        if(left == boneAnimation.transform.localScale.x < 0) {
            var scale = boneAnimation.transform.localScale;
            scale.x = -1 * scale.x;
            boneAnimation.transform.localScale = scale;
        }

        foreach (var boneName in nonreversibleBoneNames)
        {
            var transform = boneAnimation.GetSpriteTransform(boneName);
            if(transform != null)
            {
                if(left == transform.localScale.x < 0)
                {
                    transform.localScale = new Vector3(-1 * transform.localScale.x , transform.localScale.y , transform.localScale.z);
                }
            }
        }
    }

    public virtual Face face {
        get {
            return _face;
        }
        set {
            _face = value;
            
            if(boneAnimation == null) {
                return;
            }
            
            // Every possible face sprite is swapped to the chosen one, so the chosen face stays
            // whatever face sprite the animation keys to.
            if(isStaticFace) {
                string spriteName = string.Format("front_face_{0:00}", (int)_face);
                foreach(Face f in System.Enum.GetValues(typeof(Face))) {
                    boneAnimation.SwapBoneTexture("Face", textureAtlas.name, string.Format("front_face_{0:00}", (int)f), textureAtlas.name, spriteName);
                }
            } else {
                // Outside static mode only the neutral sprite front_face_01 is swapped: for
                // example, Sad (4) maps "front_face_01" to "front_face_04", and Normal undoes the
                // swap.
                if(_face == Face.Normal) {
                    boneAnimation.RestoreBoneTexture("Face");
                } else {
                    boneAnimation.SwapBoneTexture("Face", textureAtlas.name, "front_face_01", textureAtlas.name, string.Format("front_face_{0:00}", (int)_face));
                }
            }
        }
    }

    private Figure _figure = Figure.Normal;
    public virtual Figure figure
    {
        get
        {
            return _figure;
        }
        set
        {
            _figure = value;
            
            if(boneAnimation == null) {
                return;
            }

            if(_figure == Figure.Fat)
            {
                boneAnimation.HideBone("Crotch", true);
                SetBoneOffsets(fatFigureBoneOffsets);
            }
            else
            {
                boneAnimation.HideBone("Crotch", false);
                ClearBoneOffsets();
            }
        }
    }

    private List<string> _ignoringBoneOffsetAnimations = new List<string>();
    /// <summary>
    /// Names here are unsuffixed animation names; for them LateUpdate skips bone offsets, but
    /// CheckLoop still runs.
    /// </summary>
    protected virtual List<string> ignoringBoneOffsetAnimations
    {
        get
        {
            return _ignoringBoneOffsetAnimations;
        }
    }

    /// <summary>
    /// Builds a new list on every call, so changes by callers do not persist.
    /// </summary>
    public virtual List<string> textureSwappableBoneNames
    {
        get
        {
            return new List<string> { "Face" };
        }
    }

    private List<string> _nonreversibleBoneNames = new List<string>();
    /// <summary>
    /// Sprite names whose transforms ChangeBoneDirection counter-flips so they are not mirrored
    /// when the avatar faces right.
    /// </summary>
    protected virtual List<string> nonreversibleBoneNames
    {
        get
        {
            return _nonreversibleBoneNames;
        }
    }

    /// <summary>
    /// Chooses the UpdateAtlas path: render the avatar textures through RenderManager, or call
    /// LoadAtlasTexture.
    /// </summary>
    protected virtual bool useRenderTexture
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// An empty default makes the render path of UpdateAtlas log an error and go straight to its
    /// callback.
    /// </summary>
    protected virtual Dictionary<string, CommonLoadingItem<Texture2D>> GetAssetsLoadingItems()
    {
        return new Dictionary<string, CommonLoadingItem<Texture2D>>();
    }

    /// <summary>
    /// The default passes null, so ChangeTexture builds a material copy with no main texture.
    /// </summary>
    protected virtual void LoadAtlasTexture(OnCompleteLoadAtlasTexture callback) {
        callback(null);
    }

    private string _lastAnimationName = string.Empty;
    public string lastAnimationName
    {
        get
        {
            return _lastAnimationName;
        }
        protected set
        {
            _lastAnimationName = value;
        }
    }

    /// <summary>
    /// The clip name is rebuilt from the current direction, so after a front/back change that has
    /// not been replayed the lookup can miss and return null.
    /// </summary>
    private AnimationState GetLastAnimationState()
    {
        if(!string.IsNullOrEmpty(lastAnimationName) && boneAnimation != null)
        {
            var clipName = GetAnimationClipName(lastAnimationName);
            if (boneAnimation.AnimationClipExists(clipName))
            {
                return boneAnimation.mAnimation[clipName];
            }
        }
        return null;
    }

    /// <summary>
    /// Both lastAnimationLength and lastAnimationTime fall back to 0 when no state can be resolved.
    /// </summary>
    public float lastAnimationLength
    {
        get
        {
            var lastAnimationState = GetLastAnimationState();
            if(lastAnimationState != null)
            {
                return lastAnimationState.length;
            }
            return 0;
        }
    }

    public float lastAnimationTime
    {
        get
        {
            var lastAnimationState = GetLastAnimationState();
            if (lastAnimationState != null)
            {
                return lastAnimationState.time;
            }
            return 0;
        }
    }

    private Dictionary<Transform, AvatarAnimationBoneOffset> _offsetDic
        = new Dictionary<Transform, AvatarAnimationBoneOffset>();

    /// <summary>
    /// Non-empty means paused; it holds the suffixed clip name from the moment of pausing, so
    /// Resume plays the same clip even if the direction has changed since.
    /// </summary>
    private string _pausedAnimationClipName = string.Empty;

    public bool isPaused
    {
        get
        {
            return !string.IsNullOrEmpty(_pausedAnimationClipName);
        }
    }

    private Dictionary<int, GameObject> _attachedObjects = new Dictionary<int, GameObject>();
    private Dictionary<int, string> _attachedBoneNames = new Dictionary<int, string>();

    protected bool _isAutoWink = true;

    public bool needRelease
    {
        get
        {
            return _needRelease;
        }
    }

    /// <summary>
    /// Token for the latest UpdateAtlas render request; results that arrive for an older token are
    /// thrown away.
    /// </summary>
    private System.Guid _renderingId = System.Guid.Empty;
    
    private float _pausedAnimationTime = 0;

    /// <summary>
    /// Compared with AnimationState.time, so it is in the same seconds. For a 3 s clip, isLastFrame
    /// becomes true once time reaches 2, and CheckLoop then sets time back to 1.
    /// </summary>
    private float loopAnimationFrameOffset = 1f;

    private OnPlayDelegate _onPlay;
    public OnPlayDelegate onPlay
    {
        get
        {
            return _onPlay;
        }
        set
        {
            _onPlay = value;
        }
    }

    private OnUserTriggerDelegate onUserTrigger;

    /// <summary>
    /// For example, "Walk" while facing a back direction gives "WalkBack".
    /// </summary>
    private string GetAnimationClipName(string animationName)
    {
        var suffix = direction.IsFront() ? frontAnimationNameSuffix : backAnimationNameSuffix;
        return animationName + suffix;
    }

    /// <summary>
    /// Returns true only when a new instance was swapped in; it returns false when the manager has
    /// no animation name for the clip, or when the current instance already has that name and its
    /// first clip is this one.
    /// </summary>
    protected virtual bool ChangeBoneAnimation(string animationClipName)
    {
        var animationName = Singleton<AvatarManager>.Instance.GetBoneAnimationName(this, animationClipName);
        if(string.IsNullOrEmpty(animationName))
        {
            Debug.LogWarning(animationClipName + " does not exist");
            return false;
        }

        if (boneAnimation != null && boneAnimation.name == animationName && boneAnimation.mAnimationClips != null && boneAnimation.mAnimationClips[0].animationName == animationClipName)
        {
            return false;
        }

        // Get New
        var newBoneAnimation = Singleton<AvatarManager>.Instance.GetBoneAnimation(this, animationClipName);
        if(newBoneAnimation == null) {
            Debug.LogWarning(animationClipName + " does not exist");
            return false;
        }

        // Replace new and old
        var oldBoneAnimation = boneAnimation;
        boneAnimation = newBoneAnimation;
        boneAnimation.transform.parent = transform;
        boneAnimation.transform.localScale = Vector3.one;
        boneAnimation.transform.localPosition = Vector3.zero;
        boneAnimation.transform.localRotation = Quaternion.Euler(Vector3.zero);

        boneAnimation.RegisterUserTriggerDelegate(OnUserTriggerEvent);
        
        if(_createdMaterial != null) {
            boneAnimation.SwapMaterial(textureAtlas.material, _createdMaterial);
        }

        // Assigning the current direction runs the setter so the new instance gets the mirror
        // scale; old and new values are equal, so it never triggers a replay.
        this.direction = _direction;
        figure = _figure;
        if (isStaticFace) {
            face = _face;
        }
        
        NGUITools.SetLayer(boneAnimation.gameObject, gameObject.layer);
        if(oldBoneAnimation != null) {
            oldBoneAnimation.Stop();  
        }

        // Started on the manager rather than on this component, so the follow-up still runs when
        // this GameObject is inactive and the old instance still gets released.
        Singleton<AvatarManager>.Instance.StartCoroutine(CoChangeBoneAnimation(newBoneAnimation, oldBoneAnimation));
        return true;
    }

    /// <summary>
    /// When active, the new instance's renderer stays off until the end of the frame. Attached
    /// objects are then moved onto the new bones and replacement materials reapplied before the old
    /// instance goes back to the manager, so nothing is left parented to the released one.
    /// </summary>
    private IEnumerator CoChangeBoneAnimation(SmoothMoves.BoneAnimation newBoneAnimation ,SmoothMoves.BoneAnimation oldBoneAnimation)
    {
        if(gameObject.activeInHierarchy) {
            newBoneAnimation.GetComponent<Renderer>().enabled = false;
            yield return new WaitForEndOfFrame();
            newBoneAnimation.GetComponent<Renderer>().enabled = true;
        }

        foreach (var item in _attachedObjects)
        {
            AttachObjectToBoneInternal(_attachedBoneNames[item.Key], item.Value);
        }

        ApplyReplaceMateial();

        if(oldBoneAnimation != null) {
            ReleaseBoneAnimationInternal(oldBoneAnimation);
        }
    }

    public void Play(string animationName, Direction direction)
    {
        // Writes the field instead of using the setter, so the previous animation is not replayed
        // just before the new one starts.
        _direction = direction;
        ChangeBoneDirection();
        Play(animationName);
    }

    /// <summary>
    /// Order matters: the swap happens first and clears the old snapshots through the boneAnimation
    /// setter, then new wrap modes are saved from the current instance. lastAnimationName is stored
    /// even when the clip turns out to be missing.
    /// </summary>
    public virtual void Play(string animationName)
    {
        var clipName = GetAnimationClipName(animationName);
        ChangeBoneAnimation(clipName);

        if (isStaticFace == false)
        {
            face = Face.Normal;
        }

        lastAnimationName = animationName;

        _pausedAnimationClipName = string.Empty;
        _isForceStop = false;

        if(_originWrapModes.Count == 0)
        {
            SaveWrapModes();
        }

        if (boneAnimation != null && boneAnimation.AnimationClipExists(clipName))
        {
            boneAnimation.Play(clipName);
            // The clip's own wrap mode goes into currentWrapMode and the instance is set to Once,
            // so looping is done by CheckLoop, which also fires onPlay on each loop.
            currentWrapMode = originWrapMode;
            boneAnimation.wrapMode = WrapMode.Once;

            if(_onPlay != null) {
                _onPlay();
            }
        }
        else {           
            Debug.LogWarning(clipName + " does not exist");
        }
    }

    /// <summary>
    /// Expects a current bone animation that holds the clip; the time is read before Stop so Resume
    /// can continue from the same point.
    /// </summary>
    public void Pause()
    {
        if (isPaused)
        {
            Debug.LogWarning("animation is already paused");
            return;
        }

        _pausedAnimationClipName = GetAnimationClipName(lastAnimationName);
        _pausedAnimationTime = boneAnimation.mAnimation[_pausedAnimationClipName].time;
        boneAnimation.Stop();
    }

    public void Stop()
    {
        if(boneAnimation != null)
        {
            _isForceStop = true;
            boneAnimation.Stop();
        }
    }

    /// <summary>
    /// Falls back to WrapMode.Default when no snapshot exists for the current suffixed clip.
    /// </summary>
    public WrapMode originWrapMode
    {
        get
        {
            var clipName = GetAnimationClipName(lastAnimationName);

            if (_originWrapModes.ContainsKey(clipName))
            {
                    return _originWrapModes[clipName];
            }

            return WrapMode.Default;
        }
    }

    public void RestoreWrapModes()
    {
        // Clearing after the write-back lets the next Play take a fresh snapshot.
        if (_originWrapModes.Count > 0 && boneAnimation != null)
        {
            foreach (var item in _originWrapModes)
            {
                boneAnimation[item.Key].wrapMode = item.Value;
            }

            _originWrapModes.Clear();
        }
    }

    private void SaveWrapModes()
    {
        if(boneAnimation == null)
        {
            return;
        }

        _originWrapModes.Clear();

        foreach (var item in boneAnimation.mAnimationStates) {
            if(item != null)
            {
                // Records the wrap mode set on the clip asset, not the state's current value.
                _originWrapModes.Add(item.name, item.clip.wrapMode);
            }
        }
    }

    public void Resume()
    {
        if (!isPaused || boneAnimation == null)
        {
            Debug.Log("animation is not paused");
            return;
        }

        // Play starts from the beginning, so the saved time is written back right after it.
        boneAnimation.Play(_pausedAnimationClipName);
        boneAnimation.mAnimation[_pausedAnimationClipName].time = _pausedAnimationTime;
        _pausedAnimationClipName = string.Empty;
    }

    public void GotoEndFrame()
    {
        // Passes a fraction, so 1 moves to the full clip length.
        GotoTime(1);
    }

    public void GotoTime(float time)
    {
        if (boneAnimation == null)
        {
            return;
        }

        // Runs on this component, so it needs this GameObject to be active.
        StartCoroutine(CoGotoTime(time));
    }

    /// <summary>
    /// Waits for two frame ends so that an instance swapped in this frame, whose own follow-up
    /// waits one frame end, is in place first. The argument is a fraction: 0.5 on a 2 s clip sets
    /// time to 1 s.
    /// </summary>
    private IEnumerator CoGotoTime(float time)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        var animationState = GetLastAnimationState();
        if (animationState != null)
        {
            animationState.time = animationState.length * time;
        }
        else
        {
            Debug.LogError("BaseAvatarAnimation::CoGotoTime");
        }
    }

    /// <summary>
    /// On the first call all state speeds are snapshotted; only the current clip's state then gets
    /// the new speed.
    /// </summary>
    public void ChangeSpeed(float speed)
    {
        if (boneAnimation == null)
        {
            return;
        }

        if(_originSpeed.Count == 0)
        {
            SaveSpeed();
        }

        var animationState = GetLastAnimationState();
        if (animationState != null)
        {
            animationState.speed = speed;
        }

    }

    public void RestoreSpeed()
    {
        if (_originSpeed.Count > 0 && boneAnimation != null)
        {
            foreach (var item in _originSpeed)
            {
                boneAnimation.mAnimation[item.Key].speed = item.Value;
            }

            _originSpeed.Clear();
        }
    }

    private void SaveSpeed()
    {
        if (boneAnimation == null)
        {
            return;
        }

        _originSpeed.Clear();

        foreach (var item in boneAnimation.mAnimationStates)
        {
            if (item != null)
            {
                // The snapshot is read from each state's _realAnimationState.speed.
                _originSpeed.Add(item.name, item._realAnimationState.speed);
            }
        }
    }

    public void RegisterUserTriggerDelegate(OnUserTriggerDelegate triggerDelegate)
    {
        this.onUserTrigger += triggerDelegate;
    }

    public void UnregisterUserTriggerDelegate(OnUserTriggerDelegate triggerDelegate)
    {
        this.onUserTrigger -= triggerDelegate;
    }

    /// <summary>
    /// The _needRelease guard keeps Release from being added to the scene-change list twice when
    /// Init runs again.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (!_needRelease)
        {
            Singleton<SceneManager>.Instance.AddOnStartChangeScene(Release);
            _needRelease = true;
        }

        if(_isAutoWink) {
            StartAutoWink();
        }
    }
    
    public override void Format()
    {
        // Cleared so that a later StartAutoWink is not blocked by a coroutine that no longer runs.
        _autoWinking = false;
        base.Format();
    }

    /// <summary>
    /// Does nothing unless Init registered it. The bone animation is released before the properties
    /// are reset, so the direction, face and figure setters only store default values here.
    /// </summary>
    public virtual void Release()
    {
        if(!_needRelease)
        {
            return;
        }

        _onPlay = null;

        if(_renderQueueAdjuster != null) {
            _renderQueueAdjuster.targetWidget = null;
            _renderQueueAdjuster.targetRenderer = null;
            if (_renderQueueAdjusterIgnoreFormat.HasValue)
            {
                _renderQueueAdjuster.ignoreFormat = _renderQueueAdjusterIgnoreFormat.Value;
                _renderQueueAdjusterIgnoreFormat = null;
            }
        }

        if(boneAnimation != null) {
            ReleaseBoneAnimationInternal(boneAnimation);
            boneAnimation = null;
        }

        DestroyCreatedMaterial();

        isStaticFace = false;
        direction = Direction.FrontLeft;
        face = Face.Normal;
        figure = Figure.Normal;
        _renderingId = System.Guid.Empty;

        Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(Release);
        _needRelease = false;

        _replaceMaterial.Clear();
    }

    /// <summary>
    /// Releases only the instance; direction, face, figure, attachments and material replacements
    /// remain, and the next Play fetches a new instance.
    /// </summary>
    public void ReleaseBoneAnimation()
    {
        if (boneAnimation != null)
        {
            ReleaseBoneAnimationInternal(boneAnimation);
            boneAnimation = null;
        }
    }

    protected virtual void OnUserTriggerEvent(SmoothMoves.UserTriggerEvent ev)
    {
        // For example, the tag "FaceSmiley" becomes "Smiley" and sets Face.Smiley; Enum.Parse
        // throws if the rest of the tag is not a Face name. Every event, Face or not, is then
        // forwarded to subscribers.
        if(isStaticFace == false && ev.IsStartsWith(EventTag.Face))
        {
            var tag = ev.tag.Substring(4);
            face = (Face)System.Enum.Parse(typeof(Face), tag);
        }

        if (onUserTrigger != null)
        {
            onUserTrigger(this , ev);
        }
    }

    /// <summary>
    /// The coroutine is started by its name so StopCoroutine("AutoWink") can stop it. On an
    /// inactive object only the flag is set, and Init starts the blinking later.
    /// </summary>
    public void StartAutoWink()
    {
        if(_autoWinking == true) {
            return;
        }

        if(gameObject.activeInHierarchy) {
            _isAutoWink = true;
            StartCoroutine("AutoWink");
        }
        else {
            _isAutoWink = true;
        }
    }

    public void StopAutoWink()
    {      
        StopCoroutine("AutoWink");
        _autoWinking = false;
        _isAutoWink = false;

        // A blink may have been cut off mid-way, so the neutral sprite is put back when the face
        // is Normal.
        if(face == Face.Normal && boneAnimation != null) {
            boneAnimation.RestoreBoneTexture("Face");
        }
    }

    /// <summary>
    /// The face is checked again after the closed-eye wait because it may have changed during it.
    /// The _isAutoWink test runs only after each gap, so StopAutoWink's StopCoroutine is what ends
    /// it at once.
    /// </summary>
    protected virtual IEnumerator AutoWink()
    {
        _autoWinking = true;

        yield return new WaitForSeconds(Random.Range(minWinkInterval, maxWinkInterval));
        while (true)
        {
            if (face == Face.Normal && boneAnimation != null)
            {
                boneAnimation.SwapBoneTexture("Face", textureAtlas.name, "front_face_01", textureAtlas.name, "front_face_02");
                yield return new WaitForSeconds(winkDuration);

                if (face == Face.Normal && boneAnimation != null)
                {
                    boneAnimation.RestoreBoneTexture("Face");
                }
            }

            if (Random.Range(0f, 100f) < doubleWinkPercentage)
            {
                yield return new WaitForSeconds(doubleWinkInterval);
            }
            else
            {
                yield return new WaitForSeconds(Random.Range(minWinkInterval, maxWinkInterval));
            }

            if (_isAutoWink == false)
            {
                if (face == Face.Normal && boneAnimation != null)
                {
                    boneAnimation.RestoreBoneTexture("Face");
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// True once time reaches length minus loopAnimationFrameOffset; false when no state can be
    /// found.
    /// </summary>
    private bool isLastFrame()
    {
        var state = GetLastAnimationState();
        if (state != null)
        {

            if (state.length - loopAnimationFrameOffset > state.time)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    private void SetTime(float time)
    {
        var state = GetLastAnimationState();
        if (state != null)
        {
            state.time = time;
        }
    }

    /// <summary>
    /// Acts only in Loop mode. Inside the end window it jumps back and fires onPlay; otherwise, if
    /// the Once playback has stopped, it replays the whole animation.
    /// </summary>
    protected virtual void CheckLoop()
    {
        if (boneAnimation == null || isPaused || _isForceStop)
        {
            return;
        }

        if (currentWrapMode == WrapMode.Loop)
        {
            if (isLastFrame())
            {
                SetTime(loopAnimationFrameOffset);

                if (_onPlay != null)
                {
                    _onPlay();
                }
            }
            else
            {
                if (isPlaying == false)
                {
                    Play(lastAnimationName);
                }
            }
        }
    }

    /// <summary>
    /// Runs after the animation has written the pose for this frame, so the offsets are added on
    /// top of it. Front directions add an offset and back ones subtract it: (0.1, 0, 0) becomes
    /// (-0.1, 0, 0).
    /// </summary>
    protected virtual void LateUpdate()
    {
        CheckLoop();

        if (ignoringBoneOffsetAnimations.Contains(lastAnimationName))
        {
            return;
        }
        
        if (isPaused)
        {
            return;
        }

        // Returns when playback has stopped and the one final pass has already been made.
        if (isPaused || !isPlaying && _stopAdjustingBoneOffsets)
        {
            return;
        }

        _stopAdjustingBoneOffsets = false;

        foreach (var pair in _offsetDic)
        {
            var offset = pair.Value.offset;
            pair.Key.localPosition += direction.IsFront() ? offset : -offset;
        }

        if (!isPlaying)
        {
            _stopAdjustingBoneOffsets = true;
        }
    }

    /// <summary>
    /// Keys are bone transforms of the current instance, so the figure setter rebuilds them after
    /// each swap; missing bones are skipped, and a bone named twice would make Add throw.
    /// </summary>
    protected void SetBoneOffsets(AvatarAnimationBoneOffsets boneOffsets)
    {
        ClearBoneOffsets();
        
        if(boneAnimation == null)
        {
            return;
        }

        foreach (var boneOffset in boneOffsets.offsets)
        {
            var boneTransform = boneAnimation.GetBoneTransform(boneOffset.boneName);
            if (boneTransform == null)
            {
                continue;
            }
            _offsetDic.Add(boneTransform, boneOffset);
        }
    }

    protected void ClearBoneOffsets()
    {
        _offsetDic.Clear();
    }

    /// <summary>
    /// The render path uses a new rendering ID for each call. In the non-render path the callback
    /// runs as soon as LoadAtlasTexture returns, not when the texture is delivered.
    /// </summary>
    public virtual void UpdateAtlas(OnUpdateAtlasDelegate callback = null)
    {
        hasErrorRenderTexture = false;

        if (useRenderTexture)
        {
            var items = GetAssetsLoadingItems();
            if (items == null || items.Count == 0)
            {
                Debug.LogError("no textures for new atlas");
                if (callback != null) {
                    callback();
                }
                return;
            }

            var renderingId = _renderingId = System.Guid.NewGuid();
            
            Singleton<RenderManager>.Instance.RenderAvatars(delegate(RenderTexture texture, bool hasTextureError) {
                // Skips the result if this component has been destroyed or a newer request has
                // replaced this one, and frees the texture instead; the callback runs in both
                // cases.
                if(this != null && renderingId == _renderingId) {
                    hasErrorRenderTexture = hasTextureError;
                    ChangeTexture(texture);
                } else {
                    Singleton<RenderManager>.Instance.DestroyRenderTexture(texture);
                }

                if (callback != null) {
                    callback();
                }
            }, items, textureAtlas);
        }
        else
        {
            LoadAtlasTexture(ChangeTexture);
            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// Copies the atlas material, swaps the copy in, and only then frees the previously created
    /// material and its render texture.
    /// </summary>
    private void ChangeTexture(Texture texture)
    {
        var oldMaterial = textureAtlas.material;
        var newMaterial = new Material(oldMaterial);
        newMaterial.mainTexture = texture;

        if(boneAnimation != null) {
            boneAnimation.SwapMaterial(oldMaterial, newMaterial);
        }
        
        DestroyCreatedMaterial();
        _createdMaterial = newMaterial;
    }

    protected virtual void ReleaseBoneAnimationInternal(SmoothMoves.BoneAnimation ba)
    {
        ba.Stop();
        ba.RestoreOriginalMaterials();
        ba.UnregisterUserTriggerDelegate(OnUserTriggerEvent);

        // The snapshots describe only the current instance, so other instances are not given its
        // speeds or wrap modes.
        if (ba == boneAnimation)
        {
            RestoreSpeed();
            RestoreWrapModes();
        }

        Singleton<AvatarManager>.Instance.ReleaseBoneAnimation(ba);
    }

    /// <summary>
    /// Only a RenderTexture main texture is passed to RenderManager to be freed; the material is
    /// destroyed either way and the render-error flag is reset.
    /// </summary>
    protected virtual void DestroyCreatedMaterial()
    {
        if(_createdMaterial == null) {
            return;
        }

        if(_createdMaterial.mainTexture != null) {
            var renderTexture =  _createdMaterial.mainTexture as RenderTexture;
            _createdMaterial.mainTexture = null;
            if(renderTexture != null) {
                Singleton<RenderManager>.Instance.DestroyRenderTexture(renderTexture);
            }
        }
        Destroy(_createdMaterial);
        _createdMaterial = null;
        hasErrorRenderTexture = false;
    }

    /// <summary>
    /// Stored reset values start as identity, position and rotation zero and scale one; reset
    /// applies only to this call, while reattachment after a swap always uses the stored values.
    /// </summary>
    public void AttachObjectToBone(string boneName, GameObject attachObject, bool reset = true)
    {
        var instanceId = attachObject.GetInstanceID();
        _attachedBoneNames[instanceId] = boneName;
        _attachedObjects[instanceId] = attachObject;

        _attachObjectResetPosition[attachObject.GetInstanceID()] = Vector3.zero;
        _attachObjectResetScale[attachObject.GetInstanceID()] = Vector3.one;
        _attachObjectResetRotation[attachObject.GetInstanceID()] = Vector3.zero;

        AttachObjectToBoneInternal(boneName, attachObject, reset);
    }

    private void AttachObjectToBoneInternal(string boneName, GameObject attachObject , bool reset = true)
    {
        if (boneAnimation != null)
        {
            // If the bone is missing, the object is parented to null, which places it at the scene
            // root.
            var bone = boneAnimation.GetBoneTransform(boneName);
            attachObject.transform.parent = bone;

            if(reset) {
                attachObject.transform.localPosition = _attachObjectResetPosition[attachObject.GetInstanceID()];
                attachObject.transform.localScale = _attachObjectResetScale[attachObject.GetInstanceID()];
                attachObject.transform.localRotation = Quaternion.Euler(_attachObjectResetRotation[attachObject.GetInstanceID()]);
            }
        }
    }

    /// <summary>
    /// The stored value is reapplied after later swaps; the local value is relative to the object's
    /// current parent.
    /// </summary>
    public void AttachObjectToBonePosition(Vector3 position , GameObject attachObject)
    {
        _attachObjectResetPosition[attachObject.GetInstanceID()] = position;
        attachObject.transform.localPosition = position;
    }

    public void AttachObjectToBoneScale(Vector3 scale , GameObject attachObject)
    {
        _attachObjectResetScale[attachObject.GetInstanceID()] = scale;
        attachObject.transform.localScale = scale;
    }

    public void AttachObjectToBoneRotation(Vector3 rotation , GameObject attachObject)
    {
        _attachObjectResetRotation[attachObject.GetInstanceID()] = rotation;
        attachObject.transform.localRotation = Quaternion.Euler(rotation);
    }

    /// <summary>
    /// Removes every record for the object and unparents it to the scene root.
    /// </summary>
    public void DetachObjectToBone(GameObject detachObject)
    {
        var instanceId = detachObject.GetInstanceID();
        _attachedObjects.Remove(instanceId);
        _attachedBoneNames.Remove(instanceId);

        _attachObjectResetPosition.Remove(detachObject.GetInstanceID());
        _attachObjectResetScale.Remove(detachObject.GetInstanceID());
        _attachObjectResetRotation.Remove(detachObject.GetInstanceID());
        detachObject.transform.parent = null;
    }

    /// <summary>
    /// A second call with the same original overwrites the earlier replacement.
    /// </summary>
    public void AddReplaceMateial(Material originalMaterial , Material newMaterial)
    {
        _replaceMaterial[originalMaterial] = newMaterial;
        if(boneAnimation != null)
        {
            boneAnimation.SwapMaterial(originalMaterial , newMaterial);
        }
    }

    private void ApplyReplaceMateial()
    {
        if(boneAnimation != null)
        {
            foreach(var pair in _replaceMaterial)
            {
                boneAnimation.SwapMaterial(pair.Key , pair.Value);
            }
        }
    }

    /// <summary>
    /// Only forgets the pairs; materials already swapped on the current instance stay as they are.
    /// </summary>
    public void ClearReplaceMateial()
    {
        _replaceMaterial.Clear();
    }
}
