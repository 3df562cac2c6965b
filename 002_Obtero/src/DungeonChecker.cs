/*
 * Debug viewer that shows one dungeon enemy avatar, chosen by a five-digit id, and plays its
 * animations. StartScene clones every enemy prefab under _avatarRoot, hides each clone, indexes it
 * by name, and then restores the last id from PlayerPrefs. Each id change goes through the id
 * setter, which splits the id into digits, calls UpdateAvatar to show the matching clone with one
 * button per animation, and saves the id. The tap handlers are called by name from UI messages and
 * adjust scale, mirroring, looping, speed, position and extra copies. A background image is read
 * from bg.png under rootPath.
 */
using Beltelio.Util;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DungeonChecker : SceneRoot
{
    /// <summary>
    /// PlayerPrefs key for the last selected id; StartScene falls back to 1001 when it is missing.
    /// </summary>
    private static readonly string _prefKey = "debug_dungeon_last_select_id";

    [SerializeField] private UITable _animationSelectTable;
    [SerializeField] private Transform _avatarRoot;
    [SerializeField] private Button _buttonPrefab;
    [SerializeField] private List<DungeonEnemyAvatar> _enemys;
    [SerializeField] private NumberImage _numberImage10000;
    [SerializeField] private NumberImage _numberImage1000;
    [SerializeField] private NumberImage _numberImage100;
    [SerializeField] private NumberImage _numberImage10;
    [SerializeField] private NumberImage _numberImage1;
    [SerializeField] private UILabel _prefabLabel;
    [SerializeField] private UILabel _scaleLabel;
    [SerializeField] private UISprite _reverseCheck;
    [SerializeField] private UISprite _loopCheck;
    [SerializeField] private UILabel _speedLabel;
    [SerializeField] private GameObject _logRoot;
    [SerializeField] private UILabel _log1;
    [SerializeField] private UILabel _log2;
    [SerializeField] private UITexture _backgroundTexture;
    [SerializeField] private GameObject _movePosition;
    [SerializeField] private GameObject _animeButtonRoot;
    [SerializeField] private UILabel _scaleRatioLabel;

    private DungeonEnemyAvatar _selectAvatar;
    /// <summary>
    /// Maps each clone's name, with "(Clone)" removed, to its clone. UpdateAvatar looks up
    /// id.ToString(), so a prefab is reachable only when its name is the decimal id with no leading
    /// zeros, e.g. "1001".
    /// </summary>
    private Dictionary<string, DungeonEnemyAvatar> _enemyDictionary = new Dictionary<string, DungeonEnemyAvatar>();
    private List<Button> _animationButtons = new List<Button>();
    private int _number10000;
    private int _number1000;
    private int _number100;
    private int _number10;
    private int _number1;
    /// <summary>
    /// Stays 0 until StartScene sets it to 3.5 through the scale property.
    /// </summary>
    private float _scale = 0;
    private bool _isLoop = false;
    private bool _isAnimeButtonActive = true;
    /// <summary>
    /// Step used by the scale buttons, in scale units; it toggles between 0.1 and 0.5.
    /// </summary>
    private float _scaleRatio = 0.1f;
    /// <summary>
    /// Extra copies made by OnTapAvatarClone; they live outside _avatarRoot and are destroyed only
    /// by OnTapAvatarCloneClear.
    /// </summary>
    private List<DungeonEnemyAvatar> _clones = new List<DungeonEnemyAvatar>();
    private float _speed = 1;
    private bool _isReverse = true;

    /// <summary>
    /// Each digit property stores its value and pushes it to its NumberImage, so the display always
    /// follows the stored digit.
    /// </summary>
    private int number10000
    {
        get { return _number10000; }
        set
        {
            _number10000 = value;
            _numberImage10000.SetNumber(value);
        }
    }

    private int number1000
    {
        get { return _number1000; }
        set
        {
            _number1000 = value;
            _numberImage1000.SetNumber(value);
        }
    }

    private int number100
    {
        get { return _number100; }
        set
        {
            _number100 = value;
            _numberImage100.SetNumber(value);
        }
    }

    private int number10
    {
        get { return _number10; }
        set
        {
            _number10 = value;
            _numberImage10.SetNumber(value);
        }
    }

    private int number1
    {
        get { return _number1; }
        set
        {
            _number1 = value;
            _numberImage1.SetNumber(value);
        }
    }

    private int id
    {
        // Rebuilds the id from the digits, e.g. digits 0,1,0,0,1 give 1001.
        get { return number10000 * 10000 + number1000 * 1000 + number100 * 100 + number10 * 10 + number1; }
        set
        {
            // Splits the value by division and remainder; 1001 gives 0,1,0,0,1. All digits must be
            // set before UpdateAvatar, which reads id back through the getter.
            int n = value;
            number10000 = n / 10000;
            n = n % 10000;
            number1000 = n / 1000;
            n = n % 1000;
            number100 = n / 100;
            n = n % 100;
            number10 = n / 10;
            number1 = n % 10;
            UpdateAvatar();
            Debug.Log("SetId:" + id);
            // Saved on every change so the next StartScene reopens the same id.
            PlayerPrefs.SetInt(_prefKey, value);
            PlayerPrefs.Save();
        }
    }

    public string rootPath
    {
        get { return Obtero.StandaloneToolSettings.Instance.appRootPath + "DungeonTexture/"; }
    }

    private float scale
    {
        get { return _scale; }
        set
        {
            _scaleLabel.text = value.ToString();
            _scale = value;
            SetScale();
        }
    }
    private float speed
    {
        get { return _speed; }
        set { _speedLabel.text = value.ToString();
            _speed = value;
        }
    }
    private bool isReverse
    {
        get { return _isReverse; }
        set
        {
            _isReverse = value;
            _reverseCheck.gameObject.SetActive(_isReverse);
            SetScale();
        }
    }
    private bool isLoop
    {
        get { return _isLoop; }
        set
        {
            _isLoop = value;
            _loopCheck.gameObject.SetActive(_isLoop);
        }
    }

    /// <summary>
    /// A negative X scale mirrors the avatar horizontally; both axes use the same magnitude.
    /// </summary>
    private void SetScale()
    {
        _avatarRoot.transform.localScale = new Vector3((isReverse ? -_scale : _scale), _scale, 1f);
    }

    public override void StartScene()
    {
        base.StartScene();

        // Each prefab is cloned once. Dictionary.Add throws if two clones end up with the same
        // name.
        foreach (var enemy in _enemys)
        {
            DungeonEnemyAvatar enemyAvatar = enemy.CloneGameObject(_avatarRoot);
            string key = enemyAvatar.gameObject.name.Replace("(Clone)", string.Empty);
            enemyAvatar.gameObject.name = key;
            _enemyDictionary.Add(key, enemyAvatar);
            enemyAvatar.gameObject.SetActive(false);
        }
        // Setting these through the properties also updates the labels and check marks. The id is
        // set last so that UpdateAvatar runs after the dictionary is filled.
        scale = 3.5f;
        isReverse = true;
        isLoop = false;
        speed = 1;
        id = PlayerPrefs.GetInt(_prefKey, 1001);
        LoadBackground();
        _movePosition.SetActive(false);
    }

    /// <summary>
    /// Hides the previous avatar and destroys its buttons before looking up the new id, so only one
    /// avatar and one button set exist at a time.
    /// </summary>
    private void UpdateAvatar()
    {
        if ( _selectAvatar != null )
        {
            _selectAvatar.gameObject.SetActive(false);
            _selectAvatar = null;
        }

        if (_animationButtons.Count > 0)
        {
            for (int i = 0; i < _animationButtons.Count; ++i)
            {
                GameObject.Destroy(_animationButtons[i].gameObject);
            }
            _animationButtons.Clear();
        }

        // TryGetValue leaves _selectAvatar null when the id has no clone, which selects the else
        // branch.
        _enemyDictionary.TryGetValue(id.ToString(), out _selectAvatar);

        if ( _selectAvatar != null )
        {
            _logRoot.SetActive(false);
            _selectAvatar.gameObject.SetActive(true);
            _prefabLabel.text = _selectAvatar.gameObject.name;
            Animation an = _selectAvatar.GetComponent<Animation>();
            // One button per AnimationState, named after the clip, because OnSelectAnimation uses
            // the button's name as the clip key.
            foreach (AnimationState state in an)
            {
                string key = state.name;
                Button animationButton = _buttonPrefab.CloneGameObject(_animationSelectTable.transform);
                animationButton.gameObject.name = key;
                animationButton.UpdateLabel(key);
                animationButton.gameObject.SetActive(true);
                UIButtonMessage msg = animationButton.gameObject.GetComponent<UIButtonMessage>();
                // UIButtonMessage sends OnSelectAnimation to this object, passing the button's
                // GameObject.
                msg.target = gameObject;
                msg.functionName = "OnSelectAnimation";
                _animationButtons.Add(animationButton);
            }
            _animationSelectTable.repositionNow = true;
        }
        else
        {
            _prefabLabel.text = string.Empty;
            _logRoot.SetActive(true);
            // Shows the resolved absolute rootPath together with a fixed message.
            _log1.text = Path.GetFullPath(rootPath);
            _log2.text = "找不到下列PASS的ID";
        }
    }

    private void OnSelectAnimation(GameObject obj)
    {
        string name = obj.name;
        Animation an = _selectAvatar.GetComponent<Animation>();
        // Wrap mode and speed are applied each time a clip is played, so toggling them affects
        // only the next play.
        an[name].wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
        an[name].speed = speed;
        an.Play(name);
    }

    private void OnTapUp10000()
    {
        // Each up/down guard keeps id within 0..99999; e.g. 89999 + 10000 is allowed, while 90000
        // does not change.
        if (id < 90000)
            id += 10000;
    }

    private void OnTapDown10000()
    {
        if (id >= 10000)
            id -= 10000;
    }

    private void OnTapUp1000()
    {
        if (id < 99000)
            id += 1000;
    }

    private void OnTapDown1000()
    {
        if (id >= 1000)
            id -= 1000;
    }

    private void OnTapUp100()
    {
        if (id < 99900)
            id += 100;
    }

    private void OnTapDown100()
    {
        if (id >= 100)
            id -= 100;
    }

    private void OnTapUp10()
    {
        if (id < 99990)
            id += 10;
    }

    private void OnTapDown10()
    {
        if (id >= 10)
            id -= 10;
    }

    private void OnTapUp1()
    {
        if (id < 99999)
            id++;
    }

    private void OnTapDown1()
    {
        if (id > 0)
            id--;
    }

    private void OnTapScaleRatio()
    {
        // Any value below 0.5 becomes 0.5, and anything else becomes 0.1.
        _scaleRatio = _scaleRatio < 0.5f ? 0.5f : 0.1f;
        _scaleRatioLabel.text = string.Format("{0}刻在", _scaleRatio);
    }

    private void OnTapScaleUp()
    {
        // Works in tenths. With scale 3.5 and step 0.1, value is 35, the step becomes 1, value
        // becomes 36 and floors to 36, scale becomes 3.6, and the step is restored to 0.1.
        float value = _scale * 10;
        _scaleRatio *= 10;
        value += _scaleRatio;
        value = (float)Math.Floor(value);
        scale = value / 10;
        _scaleRatio /= 10;
    }

    private void OnTapScaleDown()
    {
        float value = _scale * 10;
        _scaleRatio *= 10;
        // Same as OnTapScaleUp, but subtracts the step; e.g. 3.5 with step 0.5 gives 35 − 5 = 30,
        // so the scale becomes 3.0.
        value -= _scaleRatio;
        value = (float)Math.Floor(value);
        scale = value / 10;
        _scaleRatio /= 10;
    }

    private void OnTapReverse()
    {
        isReverse = !isReverse;
    }

    private void OnTapLoop()
    {
        isLoop = !isLoop;
    }

    private void OnTapSpeedUp()
    {
        // Changes speed in steps of 0.5; the new speed takes effect on the next OnSelectAnimation.
        speed+=0.5f;
    }
    private void OnTapSpeedDown()
    {
        speed-=0.5f;
    }

    private void OnTapReload()
    {
        // Reapplies the current id and rereads bg.png.
        UpdateAvatar();
        LoadBackground();
    }

    private void OnTapMove()
    {
        // Enables the tap area whose taps call OnTapMovePosition until OnTapMoveComplete hides it
        // again.
        _movePosition.SetActive(true);
        _logRoot.SetActive(true);
        _log1.text = "點擊想移動到的位置";
        _log2.text = string.Empty;
    }

    private void OnTapMovePosition( GameObject obj )
    {
        Camera cam = UICamera.currentTouch.pressedCam;
        Vector2 pos = UICamera.currentTouch.pos;
        // Converts the touch point to world space, offsets it by 4000 on Z, and converts it into
        // obj's local space. The result is assigned as _avatarRoot's local position.
        Vector3 newPos = cam.ScreenToWorldPoint(pos) + new Vector3(0, 0, 4000);
        Vector3 posit = obj.transform.InverseTransformPoint(newPos);
        _avatarRoot.transform.localPosition = posit;
    }

    private void OnTapMoveComplete()
    {
        _movePosition.SetActive(false);
        _logRoot.SetActive(false);
    }

    private void OnTapAvatarClone()
    {
        // Requires a selected avatar. The copy is reparented next to _avatarRoot, so later scale
        // and mirror changes do not affect it.
        DungeonEnemyAvatar clone = _selectAvatar.CloneGameObject( _selectAvatar.transform.parent );
        clone.transform.parent = _avatarRoot.transform.parent;
        _clones.Add(clone);
        // Every clone, old ones included, loses 10 depth on each new clone. After three clones the
        // first has dropped 30 and the newest 10, so older copies draw further back.
        for (int i = 0; i < _clones.Count; i++)
        {
            UITexture[] uiTextures = _clones[i].gameObject.GetComponentsInChildren<UITexture>();
            foreach (var tex in uiTextures)
            {
                tex.depth -= 10;
            }
        }
    }

    private void OnTapAvatarCloneClear()
    {
        for (int i = 0; i < _clones.Count; i++)
        {
            GameObject.Destroy(_clones[i].gameObject);
        }
        _clones.Clear();
    }

    private void OnTapAnimeButtonActiveSwitch()
    {
        _isAnimeButtonActive = !_isAnimeButtonActive;
        // The root is optional; without it only the flag toggles.
        if (_animeButtonRoot != null) 
        {
            _animeButtonRoot.SetActive(_isAnimeButtonActive);
        }
    }

    private void LoadBackground()
    {
        string path = rootPath + "bg.png";
        // When bg.png is missing, the current background is kept.
        if (File.Exists(path))
        {
            if (_backgroundTexture.mainTexture != null)
            {
                _backgroundTexture.mainTexture = null;
            }
            _backgroundTexture.mainTexture = GetTexture(path);
            _backgroundTexture.MakePixelPerfect();
        }
    }

    private Texture2D GetTexture(string inPath)
    {
        var bytes = File.ReadAllBytes(inPath);
        // LoadImage replaces the 1×1 placeholder with the decoded image's size and pixels.
        var texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);
        return texture;
    }
}
