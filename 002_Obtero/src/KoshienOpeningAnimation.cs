/*
 * Prepares and plays the koshien opening. LoadLogo shows the season logo and then loads a
 * background chosen by today's weather, reporting back only after both. Play resets every effect
 * to its start state and runs a coroutine that slides the background in, plays the flare, pops in
 * the logo and the remaining effects, then waits for a tap. OnClickScreen ends that wait, after
 * which the callback stored by Play runs.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;

public class KoshienOpeningAnimation : BaseGameAnimation
{
    [SerializeField] GameObject _onomatope;
    [SerializeField] GameObject _mobAvatars;
    [SerializeField] GameObject _lineEffect;
    [SerializeField] Animation _flare;
    [SerializeField] MotionObject _bg;
    [SerializeField] MotionObject _logo;
    [SerializeField] UISprite _logoSprite;
    [SerializeField] ParticleSystem _kamifubuki;
    [SerializeField] Collider _tapScreenCollider;
    [SerializeField] Transform _bgRoot;
    [SerializeField] GameObject _defaultBg;
    private GameObject _weatherBg = null;

    /// <summary>
    /// Stored by Play and called by the coroutine after the tap; when null, nothing is notified.
    /// </summary>
    BaseGameAnimation.OnBaseGameAnimationComplete _callback = null;

    /// <summary>
    /// True while the coroutine waits for a tap; OnClickScreen clears it.
    /// </summary>
    bool _isTapped = false;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its tap screen to OnClickScreen and gave the mob avatars their animation.
        UIButtonMessage m = _tapScreenCollider.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickScreen";
        _mobAvatars.AddComponent<Animation>();
    }

    public delegate void OnCompleteLoadLogo();
    /// <summary>
    /// The sprite name is built from the design number, e.g. 3 gives season_design_koshien_3; the
    /// background load starts only after the logo has shown.
    /// </summary>
    public void LoadLogo(int koshienDesignNumber, OnCompleteLoadLogo onComplete){
        _logoSprite.Show("season_design_koshien_" + koshienDesignNumber, "KoshienAtlas", "Koshien_logo").ContinueWith(delegate {
            _logoSprite.MakePixelPerfect();
            LoadAssetBundleView(onComplete);
        }); 
    }

    private void LoadAssetBundleView(OnCompleteLoadLogo onComplete){
        WeatherAttribute mineWeather = MyUserData.Instance.todayWeather;
        AssetInfo bgPrefab = AssetInfo.GetKoshienOpeningBg(mineWeather);

        // On a loaded prefab the default background is hidden and a clone is placed under _bgRoot
        // at zero position and unit scale; on a null result the default background is shown
        // instead. onComplete runs in both cases.
        this.GetContext().BeginLoad<GameObject>(bgPrefab.AssetBundleName, bgPrefab.AssetName).ContinueWith( delegate (Operation<GameObject> op) {
            GameObject newBgPrefab = op.Result;
            if (newBgPrefab != null) {
                this._defaultBg.SetActive(false);
                this._weatherBg = ObjectUtil.CloneGameObject(newBgPrefab, _bgRoot);
                this._weatherBg.transform.localPosition = Vector3.zero;
                this._weatherBg.transform.localScale = Vector3.one;

                // Any particle material whose shader is missing, unnamed or
                // Hidden/InternalErrorShader gets Mobile/Particles/Additive; this walks the loaded
                // prefab's renderers and edits their shared materials in place.
                ParticleSystemRenderer[] particleRenderers = newBgPrefab.GetComponentsInChildren<ParticleSystemRenderer>();
                foreach(ParticleSystemRenderer particleRenderer in particleRenderers) {
                    Material[] materials = particleRenderer.sharedMaterials;
                    if (materials != null) {
                        if (materials.Length > 0) {
                            foreach(Material material in materials) { 
                                if (material != null) { 
                                    Shader shader = material.shader;
                                    if (shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader"))
                                    {
                                        Debug.Log("Reassign Particle Renderer's Shader: " + particleRenderer.name);
                                        material.shader = Shader.Find("Mobile/Particles/Additive");
                                    }
                                }
                            }
                        }
                    }
                }

                UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(this._weatherBg.gameObject);
                ComponentSetupper.FindAndAddComponentInChildren(this._weatherBg.gameObject);
                ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(this._weatherBg.gameObject);

            } else {
                this._defaultBg.SetActive(true);
            }
            onComplete();
        });
    }

    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);
        // Resets the start pose so every Play begins alike: background 1200 above, logo hidden at
        // scale 6, effects off and particles cleared.
        this._bg.gameObject.transform.localPosition = new Vector3(0.0f, 1200.0f, 0.0f);
        this._flare.gameObject.SetActive(false);
        this._kamifubuki.gameObject.SetActive(false);
        this._kamifubuki.Clear();
        this._lineEffect.gameObject.SetActive(false);
        this._logo.gameObject.transform.localScale = new Vector3(6.0f, 6.0f, 1.0f);
        this._logo.gameObject.SetActive(false);
        this._onomatope.SetActive(false);
        this._mobAvatars.SetActive(false);
        this._callback = callback;
        base.StartCoroutine(this.CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        // Waits one frame before music and tweens start.
        yield return null;
        SoundManager.instance.PlayBGM(BgmId.GameCommon);
        Holoville.HOTween.HOTween.To(this._bg.gameObject.transform,
            1f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(Holoville.HOTween.EaseType.EaseInOutCubic)
        );
        // The background slide takes 1 s, so the flare starts 0.8 s in, before the slide ends.
        yield return new WaitForSeconds(0.8f);

        this._flare.gameObject.SetActive(true);
        this._flare.Play();

        // Polls each frame until the flare animation ends, then waits 0.35 s more before the logo.
        while(this._flare.isPlaying) {
            yield return null;
        }

        yield return new WaitForSeconds(0.35f);

        this._logo.gameObject.SetActive(true);
        // The logo shrinks from scale 6 to 1 over 0.1 s, and the shake starts once that 0.1 s has
        // passed.
        Holoville.HOTween.HOTween.To(this._logo.gameObject.transform,
            0.1f,
            new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack)
        );
        yield return new WaitForSeconds(0.1f);
        this._logo.Shake(20f, null, 0.1f);

        yield return new WaitForSeconds(0.2f);

        SoundManager.instance.PlayVoice(VoiceId.GameCheerGreat, 1f);

        this._kamifubuki.gameObject.SetActive(true);
        this._kamifubuki.Play();

        this._lineEffect.SetActive(true);
        this._mobAvatars.SetActive(true);
        this._mobAvatars.GetComponent<Animation>().Play("YellMobIn");
        this._onomatope.gameObject.SetActive(true);

        // Wait tapped
        this._tapScreenCollider.enabled = true;
        // Setting the flag right before the loop means a tap that came earlier cannot end this
        // wait; the loop then checks once per frame until OnClickScreen clears it.
        this._isTapped = true;
        while(this._isTapped) {
            yield return 0;
        }

        if (this._callback != null) {
            this._callback();
        }
    }

    public void OnClickScreen()
    {
        // Disabling the collider stops further taps until the next wait enables it again.
        this._tapScreenCollider.enabled = false;
        this._isTapped = false;
    }
}
