/*
 * Plays a scripted lining-up sequence in which eighteen player avatars and one umpire avatar are
 * filmed by three ComaCamera objects. Each camera renders into its own render texture, and each
 * texture is shown on a UITexture. SetUp builds the textures, and SetUpAvatars can hand in the
 * players; without it, Play takes eighteen from the pool. Play parents the players into
 * containers, records their layers and starts CoPlay, which steps through timed stages on cameras
 * 1 and 2, moves everyone under camera 3, and then restores layers and calls the stored callback.
 * Format frees the textures.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiningUpAnimation : SpeedScaleAnimation
{
	[SerializeField]
	private PlayerAvatarAnimation _avatarPrefab;
	[SerializeField]
	private List<GameObject> _avatarContainers;
	[SerializeField]
	private UITexture _coma1Texture;
	[SerializeField]
	private UIWidget _coma1Depth;
	[SerializeField]
	private UITexture _coma2Texture;
	[SerializeField]
	private UIWidget _coma2Depth;
	[SerializeField]
	private UITexture _coma3Texture;
	[SerializeField]
	private UIWidget _coma3Depth;
	[SerializeField]
	private ComaCamera _coma1Camera;
	[SerializeField]
	private ComaCamera _coma2Camera;
	[SerializeField]
	private ComaCamera _coma3Camera;
	[SerializeField]
	private GameObject _balloon_1;
	[SerializeField]
	private GameObject _balloon_2;
	[SerializeField]
	private MotionObject _balloon_3;
	[SerializeField]
	private Animator _balloonAnim1;
	[SerializeField]
	private Animator _balloonAnim2;
	[SerializeField]
	private Animator _balloonAnim3;
	[SerializeField]
	private List<Animator> _avatarAnimation;
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	protected GameObject _umpireContainer;
	[SerializeField]
	protected MobAvatarAnimation _mobAvatarPrefab;
	[SerializeField]
	private GameObject _onomatope;
	[SerializeField]
	private Animator _onomatopeAnim;
	[SerializeField]
	private string _coma1AnimeName;
	[SerializeField]
	private string _coma2AnimeName;
	[SerializeField]
	private string _endAnimeName;

	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	private MobAvatarAnimation _umpireAvatar;

	private List<PlayerAvatarAnimation> _players;

	private List<int> _layers = new List<int>();

	private RenderTexture _coma1RenderTexture;

	private RenderTexture _coma2RenderTexture;

	private RenderTexture _coma3RenderTexture;

	public override void Awake()
	{
		// as the scene file filled: a container with its animator for each of the 18 avatars
		for (int i = _avatarContainers.Count; i < 18; i++)
		{
			GameObject container = new GameObject("_avatarContainer" + i); container.transform.parent = transform;
			_avatarContainers.Add(container); _avatarAnimation.Add(container.AddComponent<Animator>());
		}
		// as the scene file filled: the umpire's mob avatar prefab, which outlives the game (the shared mob pool keeps copying it)
		_mobAvatarPrefab = Resources.Load<MobAvatarAnimation>("MobAvatarAnimation");
		// The base Awake runs after the lists are padded and the prefab is loaded.
		base.Awake();
	}

	public override void SetUp(params object[] args)
	{
		base.SetUp(args);
		// Frees any textures left by an earlier SetUp, so calling SetUp again does not stack new
		// textures on old ones. On the first call every field is null and nothing happens.
		DestroyRenderTexture();
		this._coma1RenderTexture = this.SetupRenderTexture(this._coma1Texture, this._coma1Camera, 512, 512, 2, TextureWrapMode.Clamp, FilterMode.Bilinear);
		this._coma1RenderTexture.name = "PlayballComa1";
		this._coma2RenderTexture = this.SetupRenderTexture(this._coma2Texture, this._coma2Camera, 512, 512, 2, TextureWrapMode.Clamp, FilterMode.Bilinear);
		this._coma2RenderTexture.name = "PlayballComa2";
		// The third texture is 1024 square with no depth buffer, repeat wrap and point filtering.
		// The first two are 512 square with bilinear filtering and clamp wrap.
		this._coma3RenderTexture = this.SetupRenderTexture(this._coma3Texture, this._coma3Camera, 1024, 1024, 0, TextureWrapMode.Repeat, FilterMode.Point);
		this._coma3RenderTexture.name = "PlayballComa3";
	}

	private RenderTexture SetupRenderTexture(UITexture texture, ComaCamera camera, int width, int height, int depth, TextureWrapMode wrapMode, FilterMode filterMode)
	{
		// The format comes from the shared RenderManager. An antiAliasing value of 1 means no
		// multisampling.
		RenderTexture renderTexture = new RenderTexture(width, height, depth, Singleton<RenderManager>.Instance.renderTextureFormat)
		{
			antiAliasing = 1,
			wrapMode = wrapMode,
			filterMode = filterMode
		};
		// Binding the same texture to the widget and to the camera puts whatever the camera draws
		// on screen through that UITexture.
		texture.mainTexture = renderTexture;
		camera.SetRenderTexture(renderTexture);
		return renderTexture;
	}

	/// <summary>
	/// Unbinds each texture from its widget and camera before releasing and destroying it, so
	/// neither keeps a destroyed texture. Each field is then nulled, so a second call does nothing.
	/// </summary>
	private void DestroyRenderTexture()
	{
		if (this._coma1RenderTexture != null)
		{
			this._coma1Texture.mainTexture = null;
			this._coma1Camera.SetRenderTexture(null);
			this._coma1RenderTexture.Release();
			UnityEngine.Object.Destroy(this._coma1RenderTexture);
			this._coma1RenderTexture = null;
		}
		if (this._coma2RenderTexture != null)
		{
			this._coma2Texture.mainTexture = null;
			this._coma2Camera.SetRenderTexture(null);
			this._coma2RenderTexture.Release();
			UnityEngine.Object.Destroy(this._coma2RenderTexture);
			this._coma2RenderTexture = null;
		}
		if (this._coma3RenderTexture != null)
		{
			this._coma3Texture.mainTexture = null;
			this._coma3Camera.SetRenderTexture(null);
			this._coma3RenderTexture.Release();
			UnityEngine.Object.Destroy(this._coma3RenderTexture);
			this._coma3RenderTexture = null;
		}
	}

	/// <summary>
	/// The list must hold at least 18 avatars, because Play and CoPlay index 0 to 17. CoPlay clears
	/// the list at the end, which also empties the caller's list, since the same object is stored
	/// here.
	/// </summary>
	public void SetUpAvatars(List<PlayerAvatarAnimation> players)
	{
		this._players = players;
	}

	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		// Resets the main animator to "Coma_0" from time zero before the base Play runs.
		this._animator.Play("Coma_0", -1, 0f);
		base.Play(callback, args);
		// The umpire is fetched once and kept across plays. Only its layer is changed at the end
		// of CoPlay.
		if (this._umpireAvatar == null)
		{
			this._umpireAvatar = this.IntoContainer<MobAvatarAnimation>(this.GetMobAvatar(this._mobAvatarPrefab), this._umpireContainer, this._coma3Depth);
		}
		if (this._players == null)
		{
			// Registers the player prefab with one initial instance and Add on shortage, so the 18
			// requests below grow the pool as needed.
			Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(this._avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			this._players = new List<PlayerAvatarAnimation>();
			for (int i = 0; i < 18; i++)
			{
				this._players.Add(Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>());
			}
		}
		for (int i = 0; i < 18; i++)
		{
			// Records each player's current layer before overriding it. CoPlay restores layers
			// from this list by index.
			this._layers.Add(this._players[i].gameObject.layer);
			NGUITools.SetLayer(this._players[i].gameObject, base.gameObject.layer);
			this._players[i].transform.parent = this._avatarContainers[i].transform;
			this._players[i].transform.localPosition = new Vector3(0f, 0f, 0f);
			this._players[i].transform.localScale = Vector3.one;
			// Players 0 to 8 sort against _coma1Depth and players 9 to 17 against _coma2Depth.
			// CoPlay keeps this same split for cameras 1 and 2.
			this._players[i].renderQueueAdjuster.targetWidget = ((i >= 9) ? this._coma2Depth : this._coma1Depth);
			this._players[i].Play(PlayerAvatarAnimation.AnimationName.RunnerStay);
			this._players[i].direction = BaseAvatarAnimation.Direction.FrontRight;
		}
		// The callback is stored before the coroutine starts, because CoPlay reads it only at its
		// last step.
		this._callback = callback;
		base.StartCoroutine(this.CoPlay());
	}

	public IEnumerator CoPlay()
	{
		// Camera 3 stays off until every avatar has been moved to it later in this coroutine.
		this._coma3Camera.camera.enabled = false;
		// Waits one frame before registering render queue adjusters and placing the avatars.
		yield return 0;
		for (int i = 0; i < 9; i++)
		{
			this._players[i].direction = BaseAvatarAnimation.Direction.FrontRight;
			// Players 0 to 8 face right and draw through camera 1. Players 9 to 17 face left and
			// draw through camera 2.
			this._coma1Camera.AddRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
		}
		for (int i = 9; i < 18; i++)
		{
			this._players[i].direction = BaseAvatarAnimation.Direction.FrontLeft;
			this._coma2Camera.AddRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
		}
		// Lays out two mirrored diagonal rows at scale 0.35. Each step moves 30 in x, 5 in y and
		// 10 in z. For example, player 4 sits at (-5, -15, -60) and player 13 at (5, -15, -60).
		// These positions are local to each player's container.
		this._players[0].transform.localPosition = new Vector3(-125f, -35f, -100f);
		this._players[0].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[1].transform.localPosition = new Vector3(-95f, -30f, -90f);
		this._players[1].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[2].transform.localPosition = new Vector3(-65f, -25f, -80f);
		this._players[2].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[3].transform.localPosition = new Vector3(-35f, -20f, -70f);
		this._players[3].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[4].transform.localPosition = new Vector3(-5f, -15f, -60f);
		this._players[4].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[5].transform.localPosition = new Vector3(25f, -10f, -50f);
		this._players[5].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[6].transform.localPosition = new Vector3(55f, -5f, -40f);
		this._players[6].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[7].transform.localPosition = new Vector3(85f, 0f, -30f);
		this._players[7].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[8].transform.localPosition = new Vector3(115f, 5f, -20f);
		this._players[8].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[9].transform.localPosition = new Vector3(125f, -35f, -100f);
		this._players[9].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[10].transform.localPosition = new Vector3(95f, -30f, -90f);
		this._players[10].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[11].transform.localPosition = new Vector3(65f, -25f, -80f);
		this._players[11].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[12].transform.localPosition = new Vector3(35f, -20f, -70f);
		this._players[12].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[13].transform.localPosition = new Vector3(5f, -15f, -60f);
		this._players[13].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[14].transform.localPosition = new Vector3(-25f, -10f, -50f);
		this._players[14].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[15].transform.localPosition = new Vector3(-55f, -5f, -40f);
		this._players[15].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[16].transform.localPosition = new Vector3(-85f, 0f, -30f);
		this._players[16].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		this._players[17].transform.localPosition = new Vector3(-115f, 5f, -20f);
		this._players[17].transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		yield return 0;
		// After one more frame, the first stage animation starts. Two balloons then pop up 0.2 s
		// and 0.1 s apart, both using the "Balloon_1" state, and both hide after 0.4 s.
		this._animator.Play(_coma1AnimeName, -1, 0f);
		yield return new WaitForSeconds(0.2f);
		this._balloon_1.SetActive(true);
		this._balloonAnim1.Play("Balloon_1", -1, 0f);
		yield return new WaitForSeconds(0.1f);
		this._balloon_2.SetActive(true);
		this._balloonAnim2.Play("Balloon_1", -1, 0f);
		yield return new WaitForSeconds(0.4f);
		this._balloon_1.SetActive(false);
		this._balloon_2.SetActive(false);
		// Dashes start in three waves, 0.1 s apart, covering all eighteen players once. Wave one
		// is 0, 3, 6, 8, 9, 14 and 17. Wave two is 1, 4, 7, 11, 13 and 15. Wave three is 2, 5, 10,
		// 12 and 16. Each container's Animator is enabled right before its clip plays: BenchDash_1
		// for indices 0 to 8 and BenchDash_2 for indices 9 to 17.
		this._players[0].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[0].enabled = true;
		this._avatarAnimation[0].Play("BenchDash_1", -1, 0f);
		this._players[3].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[3].enabled = true;
		this._avatarAnimation[3].Play("BenchDash_1", -1, 0f);
		this._players[6].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[6].enabled = true;
		this._avatarAnimation[6].Play("BenchDash_1", -1, 0f);
		this._players[8].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[8].enabled = true;
		this._avatarAnimation[8].Play("BenchDash_1", -1, 0f);
		this._players[9].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[9].enabled = true;
		this._avatarAnimation[9].Play("BenchDash_2", -1, 0f);
		this._players[14].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[14].enabled = true;
		this._avatarAnimation[14].Play("BenchDash_2", -1, 0f);
		this._players[17].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[17].enabled = true;
		this._avatarAnimation[17].Play("BenchDash_2", -1, 0f);
		yield return new WaitForSeconds(0.1f);
		this._players[1].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[1].enabled = true;
		this._avatarAnimation[1].Play("BenchDash_1", -1, 0f);
		this._players[4].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[4].enabled = true;
		this._avatarAnimation[4].Play("BenchDash_1", -1, 0f);
		this._players[7].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[7].enabled = true;
		this._avatarAnimation[7].Play("BenchDash_1", -1, 0f);
		this._players[11].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[11].enabled = true;
		this._avatarAnimation[11].Play("BenchDash_2", -1, 0f);
		this._players[13].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[13].enabled = true;
		this._avatarAnimation[13].Play("BenchDash_2", -1, 0f);
		this._players[15].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[15].enabled = true;
		this._avatarAnimation[15].Play("BenchDash_2", -1, 0f);
		yield return new WaitForSeconds(0.1f);
		this._players[2].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[2].enabled = true;
		this._avatarAnimation[2].Play("BenchDash_1", -1, 0f);
		this._players[5].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[5].enabled = true;
		this._avatarAnimation[5].Play("BenchDash_1", -1, 0f);
		this._players[10].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[10].enabled = true;
		this._avatarAnimation[10].Play("BenchDash_2", -1, 0f);
		this._players[12].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[12].enabled = true;
		this._avatarAnimation[12].Play("BenchDash_2", -1, 0f);
		this._players[16].Play(PlayerAvatarAnimation.AnimationName.Run);
		this._avatarAnimation[16].enabled = true;
		this._avatarAnimation[16].Play("BenchDash_2", -1, 0f);
		yield return new WaitForSeconds(0.2f);
		// Moves every container under _coma3Depth and resets its local transform. Disabling its
		// Animator stops the dash clip on that container.
		for (int i = 0; i < 18; i++)
		{
			this._avatarContainers[i].transform.parent = this._coma3Depth.transform;
			this._avatarContainers[i].transform.localPosition = new Vector3(0f, 0f, 0f);
			this._avatarAnimation[i].enabled = false;
			this._avatarContainers[i].transform.localScale = Vector3.one;
			this._players[i].direction = BaseAvatarAnimation.Direction.FrontRight;
		}
		// Rebuilds two lines at scale 0.85. Each step moves 15 in x, 10 in y and 10 in z from
		// (-110, -90, 0). For example, player 8 ends at (-230, -170, -80). Players 9 to 17 mirror
		// these x values and use a negative x scale, so they appear flipped even though every
		// player was just set to FrontRight.
		this._players[0].transform.localPosition = new Vector3(-110f, -90f, 0f);
		this._players[0].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[0].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[1].transform.localPosition = new Vector3(-125f, -100f, -10f);
		this._players[1].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[1].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[2].transform.localPosition = new Vector3(-140f, -110f, -20f);
		this._players[2].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[2].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[3].transform.localPosition = new Vector3(-155f, -120f, -30f);
		this._players[3].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[3].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[4].transform.localPosition = new Vector3(-170f, -130f, -40f);
		this._players[4].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[4].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[5].transform.localPosition = new Vector3(-185f, -140f, -50f);
		this._players[5].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[5].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[6].transform.localPosition = new Vector3(-200f, -150f, -60f);
		this._players[6].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[6].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[7].transform.localPosition = new Vector3(-215f, -160f, -70f);
		this._players[7].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[7].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[8].transform.localPosition = new Vector3(-230f, -170f, -80f);
		this._players[8].transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		this._players[8].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[9].transform.localPosition = new Vector3(110f, -90f, 0f);
		this._players[9].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[9].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[10].transform.localPosition = new Vector3(125f, -100f, -10f);
		this._players[10].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[10].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[11].transform.localPosition = new Vector3(140f, -110f, -20f);
		this._players[11].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[11].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[12].transform.localPosition = new Vector3(155f, -120f, -30f);
		this._players[12].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[12].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[13].transform.localPosition = new Vector3(170f, -130f, -40f);
		this._players[13].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[13].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[14].transform.localPosition = new Vector3(185f, -140f, -50f);
		this._players[14].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[14].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[15].transform.localPosition = new Vector3(200f, -150f, -60f);
		this._players[15].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[15].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[16].transform.localPosition = new Vector3(215f, -160f, -70f);
		this._players[16].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[16].Play(PlayerAvatarAnimation.AnimationName.Stand);
		this._players[17].transform.localPosition = new Vector3(230f, -170f, -80f);
		this._players[17].transform.localScale = new Vector3(-0.85f, 0.85f, 1f);
		this._players[17].Play(PlayerAvatarAnimation.AnimationName.Stand);
		// Centers the umpire with a mirrored scale and puts it on camera 3's layer so that camera
		// draws it.
		this._umpireAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		this._umpireAvatar.Play(MobAvatarAnimation.AnimationName.UmpirePlayballStay);
		this._umpireAvatar.transform.localPosition = new Vector3(0f, -5f, 0f);
		this._umpireAvatar.transform.localScale = new Vector3(-0.8f, 0.8f, 1f);
		NGUITools.SetLayer(this._umpireAvatar.gameObject, this._coma3Camera.gameObject.layer);
		// Camera 3 is turned on only now, once every avatar on it has been placed.
		this._coma3Camera.camera.enabled = true;
		// Each player's adjuster moves from camera 1 or 2 to camera 3. Its target widget becomes
		// _coma3Depth and its layer becomes camera 3's layer, so only camera 3 renders it.
		for (int i = 0; i < 9; i++)
		{
			this._coma1Camera.RemoveRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
			this._coma3Camera.AddRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
			this._players[i].renderQueueAdjuster.targetWidget = this._coma3Depth;
			NGUITools.SetLayer(this._players[i].gameObject, this._coma3Camera.gameObject.layer);
		}
		for (int i = 9; i < 18; i++)
		{
			this._coma2Camera.RemoveRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
			this._coma3Camera.AddRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
			this._players[i].renderQueueAdjuster.targetWidget = this._coma3Depth;
			NGUITools.SetLayer(this._players[i].gameObject, this._coma3Camera.gameObject.layer);
		}
		this._animator.Play(this._coma2AnimeName, -1, 0f);
		yield return new WaitForSeconds(0.4f);
		// After 0.4 s, cameras 1 and 2 have no players left to draw, so they are switched off.
		this._coma1Camera.camera.enabled = false;
		this._coma2Camera.camera.enabled = false;
		for (int i = 0; i < 18; i++)
		{
			this._players[i].Play(PlayerAvatarAnimation.AnimationName.Bow);
		}
		// Waits one frame after the bow starts before showing the third balloon. The balloon stays
		// up for 0.8 s, then BowEnd plays. After another 0.3 s, the main animator goes to
		// "Coma_End".
		yield return 0;
		this._balloon_3.gameObject.SetActive(true);
		this._onomatopeAnim.Play("Onomatope", -1, 0f);
		this._balloon_3.Shake(20f, null, 0.1f);
		yield return new WaitForSeconds(0.8f);
		this._balloon_3.gameObject.SetActive(false);
		for (int i = 0; i < 18; i++)
		{
			this._players[i].Play(PlayerAvatarAnimation.AnimationName.BowEnd);
		}
		yield return new WaitForSeconds(0.3f);
		this._animator.Play("Coma_End", -1, 0f);
		yield return 0;
		for (int i = 0; i < this._players.Count; i++)
		{
			// Skips players that have no recorded layer. Each remaining player leaves camera 3 and
			// gets back the layer stored at the same index in _layers.
			if (i < this._layers.Count)
			{
				this._coma3Camera.RemoveRenderQueueAdjuster(this._players[i].renderQueueAdjuster);
				int layer = this._layers[i];
				NGUITools.SetLayer(this._players[i].gameObject, layer);
			}
		}
		this._players.Clear();
		// Clearing and nulling the list makes the next Play use a fresh SetUpAvatars list or pull
		// eighteen new players from the pool.
		this._players = null;
		// Puts the umpire back on layer 0 while leaving it parented in the umpire container.
		NGUITools.SetLayer(this._umpireAvatar.gameObject, 0);
		if (this._callback != null)
		{
			this._callback();
		}
		yield break;
	}

	/// <summary>
	/// Registers the MobAvatarAnimation pool with two initial instances, and only when no such pool
	/// exists yet. Any later calls just take an instance from the existing pool.
	/// </summary>
	protected MobAvatarAnimation GetMobAvatar(MobAvatarAnimation mobAvatarPrefab)
	{
		if (!Singleton<PoolingManager>.Instance.IsPooling<MobAvatarAnimation>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject<MobAvatarAnimation>(mobAvatarPrefab, 2, PoolingManager.ShortageBehaviour.Add, true);
		}
		MobAvatarAnimation poolingObject = Singleton<PoolingManager>.Instance.GetPoolingObject<MobAvatarAnimation>();
		return poolingObject;
	}

	protected T IntoContainer<T>(object obj, GameObject container, UIWidget targetDepth) where T : BaseAvatarAnimation
	{
		// The cast throws InvalidCastException if the object is not a T. After that, the method
		// resets the local position and scale and points the render queue adjuster at the given
		// widget.
		T result = (T)obj;
		result.transform.parent = container.transform;
		result.transform.localPosition = Vector3.zero;
		result.transform.localScale = Vector3.one;
		result.renderQueueAdjuster.targetWidget = targetDepth;
		return result;
	}

	/// <summary>
	/// Frees the three render textures before the base Format runs. A later SetUp builds them
	/// again.
	/// </summary>
	public override void Format()
	{
		this.DestroyRenderTexture();
		base.Format();
	}
}
