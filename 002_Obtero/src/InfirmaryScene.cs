using System;
using System.Collections;
using UnityEngine;
using Beltelio;
using Obtero.Service;
using Obtero.Models.Data;

/// <summary>
/// インフィールシーン
/// </summary>
[RequireComponent(typeof(MotionObject))]
public class InfirmaryScene : SceneRoot
{
		/// <summary>
		/// 選手名
		/// </summary>
		[SerializeField]
		private UILabel _playerName;

		/// <summary>
		/// 現在スタミナ/最大スタミナ
		/// </summary>
		[SerializeField]
		private StaminaSlider _stamina;
				
		/// <summary>
		/// 選手アバター
		/// </summary>
		[SerializeField]
		private AvatarDisplay _avatarDisplay;
		/// <summary>
		/// 叫び
		/// </summary>
		[SerializeField]
		private YellAnimation _yellAnimation;
		/// <summary>
		/// キャラセリフにパラメータ
		/// </summary>
		[SerializeField]
		private CharacterSerifScene.Param _characterSerifParam;
		/// <summary>
		/// キャラセリフシーン
		/// </summary>
		private CharacterSerifScene _characterSerif;
		/// <summary>
		/// バー表示パラメータ
		/// </summary>
		[SerializeField]
		private BarWithTitle.Param _barWithTitleParam;
		/// <summary>
		/// 説明
		/// </summary>
		[SerializeField]
		private UILabel _notice;
		/// <summary>
		/// 残り回数ラベル
		/// </summary>
		[SerializeField]
		private UILabel _remainCount;
		/// <summary>
		/// 回復ボタン
		/// </summary>
		[SerializeField]
		private Button _recoverButton;
		/// <summary>
		/// 演出
		/// </summary>
		[SerializeField]
		private InfirmaryAnimation _animation;
		/// <summary>
		/// 星のエフェクト
		/// </summary>
		[SerializeField]
		private GameObject _starEffect;
		/// <summary>
		/// ポジション
		/// </summary>
		[SerializeField]
		private UISprite _positionType;
		/// <summary>
		/// 選手背景
		/// </summary>
		[SerializeField]
		private UISprite _playerBackground;
		/// <summary>
		/// 天気アイコン
		/// </summary>
		[SerializeField]
		private UISprite _weatherIcon;
		/// <summary>
		/// モーション
		/// </summary>
		private MotionObject _motion;
		/// <summary>
		/// パラメータ
		/// </summary>
		private Param _param;

		public class Param
		{
				public Param (GameData gameData)
				{
						this.gameData = gameData;
				}

				public GameData gameData { get; set;}
		}

		public override BgmId bgmId
		{
				get { return BgmId.Common; }
		}

		public override void Awake()
		{
				// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
				relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
				base.Awake();
				_motion = gameObject.GetComponent<MotionObject>();
		}

		public override void InitAsync(Action onComplete)
		{
				LoadAssetBundleAtlas(
						success => {
								if (success) {
										// Everything touching sprites waits for the atlas; on
										// failure the scene still completes its init so loading
										// does not hang.
										InitAfterLoadAtlas(onComplete);
								} else {
										SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
										base.InitAsync(onComplete);
								}
						}
				);
		}

		private void InitAfterLoadAtlas(Action onComplete)
		{
				// ポジション
				_positionType.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, 
				                                                                       MyUserData.Instance.mainPlayer.fieldingPositionType);
				
				// 選手アバター
				_avatarDisplay.LAvatarSetUp(MyUserData.Instance.mainPlayer, PlayerAvatarAnimation.AnimationName.Stand);
				_avatarDisplay.playerLargeAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		
				// スタミナを通信で取る
				PlayerServiceGenerated.New().StaminaInfo(
						delegate() {
								// The avatar scale is reset before the first display update, after
								// the stamina request succeeds.
								_avatarDisplay.playerLargeAvatar.transform.localScale = Vector3.one;
								UpdateDisplay(true);
								base.InitAsync(onComplete);
						},
						
						delegate(Metadata meta) {
								// On failure the scene finishes initialising before the error is
								// shown, so the display keeps whatever state it had.
								base.InitAsync(onComplete);
								SystemMessageManager.Instance.HandleError(meta);		
						}
				);
		}

		/// <summary>
		/// 画面インスタンス化時初期化
		/// </summary>
		/// <param name="sceneParam">シーンパラメータ</param>
		public override void InitWithParam(object sceneParam)
		{
				base.InitWithParam(sceneParam);
				// パラメータ処理
				if (sceneParam != null) {
						_param = sceneParam as Param;
				} else {
						_param = null;
				}
		}

		/// <summary>
		/// シーン開始
		/// </summary>
		public override void StartScene()
		{
				base.StartScene();
				_characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();
				_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
				CharaTalk();
		}

		private void UpdateDisplay(bool updateStamina)
		{

				// 名前
				_playerName.text = MyUserData.Instance.mainPlayer.name;
				// 残り回数
				_remainCount.text = MyUserData.Instance.remainStaminaRecoveryCount.ToString();

				// 天気
				var playerLargeData = MyUserData.Instance.mainPlayer;
				Weather.SetWeatherIcon(_weatherIcon, playerLargeData.playerWeatherAttribute, Weather.IconSize.Normal);


				// Full stamina is checked before the remaining count, so a full player sees the
				// full-stamina notice even with zero recoveries left.
				if (MyUserData.Instance.mainPlayer.stamina >= MyUserData.Instance.mainPlayer.maxStamina) {
						// スタミナマックス
						_recoverButton.IsEnabled = false;
						_notice.text = Localization.instance.Get("infirmary_full_stamina");
				} else if (MyUserData.Instance.remainStaminaRecoveryCount <= 0) {
						// 回数が0
						_recoverButton.IsEnabled = false;
						_notice.text = Localization.instance.Get("infirmary_disabled_recover");
				}  else {
						// マックスでも回数もOK
						_recoverButton.IsEnabled = true;
						_notice.text = Localization.instance.Get("infirmary_enabled_recover");
				}

				// Passing false refreshes labels and the button without moving the slider, so the
				// recovery animation can fill it from the previous value.
				if (updateStamina) {
						_stamina.SetStamina(MyUserData.Instance.mainPlayer.stamina, MyUserData.Instance.mainPlayer.maxStamina);

						int staminaIconNumber = MyUserData.Instance.mainPlayer.GetStaminaIconNumber();

						// 選手アバター アニメーション差し替え
						_avatarDisplay.playerLargeAvatar.PlayStaminaAnimation(staminaIconNumber);

						// 背景のイナズマエフェクト 演出差し替え
						_yellAnimation.SetStaminaEffect(staminaIconNumber);

						// 選手背景 差し替え
						_playerBackground.spriteName = SpriteNameUtil.GetInfirmaryPlayerBackground(staminaIconNumber);
						_playerBackground.MakePixelPerfect();
				}
		}

		/// <summary>
		/// 回復できるかキャラセリフ表示
		/// </summary>
		private void CharaTalk()
		{
				if (MyUserData.Instance.mainPlayer.stamina >= MyUserData.Instance.mainPlayer.maxStamina) {
						// スタミナマックス
						_characterSerif.Appear(Localization.instance.Get("infirmary_chara_message_full"));
				} else if (MyUserData.Instance.remainStaminaRecoveryCount <= 0) {
						// 回数が0
						_characterSerif.Appear(Localization.instance.Get("infirmary_chara_message_nomore"));
				}  else {
						// マックスでも回数もOK
						_characterSerif.Appear(Localization.instance.Get("infirmary_chara_message"));
				}
		}

		/// <summary>
		/// ナビタイプ取得
		/// </summary>
		/// <returns>The navi type.</returns>
		protected override CommonScene.NaviType GetNaviType()
		{
				// A non-null param means the scene was opened from a game, so only the back button
				// is offered.
				if (_param != null) {
						return CommonScene.NaviType.OnlyBack;
				} else {
						return CommonScene.NaviType.NaviWithBack;
				}
		}

		/// <summary>
		/// ナビのタブを取得する
		/// </summary>
		/// <returns>Navi tab.</returns>
		public override CommonScene.NaviTab GetNaviTab()
		{
				return CommonScene.NaviTab.Town;
		}

		/// <summary>
		/// 戻る
		/// </summary>
		public override void OnGlobalNaviBack()
		{
				// Returns to the game only when game data came with the param; otherwise it is a
				// normal scene back.
				if (_param != null && _param.gameData != null) {
						CommonScene.BackToPlayGameScene(_param.gameData);
				} else {
						SceneManager.Instance.BackScene();
				}
		}

		/// <summary>
		/// 回復ボタンを押したとき
		/// </summary>
		private void OnTapRecover()
		{
		  ExecRecover();
		}

		/// <summary>
		/// 回復通信処理
		/// </summary>
		private void ExecRecover()
		{
				// スタミナ回復処理			
				PlayerServiceGenerated.New().RecoverStamina(
						delegate(int prev) {
								ShowRecoverAnimation(prev);
						},

						delegate(Metadata meta) {
								SystemMessageManager.Instance.HandleError(meta);		
						}
				);
		}

		/// <summary>
		/// 回復演出を再生する
		/// </summary>
		/// <param name="prevStamina">Prev stamina.</param>
		private void ShowRecoverAnimation(int prevStamina)
		{
				// The button and remaining count update at once, but the stamina bar keeps its old
				// value until the animation ends.
				UpdateDisplay(false);
				StartCoroutine(AnimateChargeStamina(prevStamina));
		}

		/// <summary>
		/// スタミナチャージアニメーション
		/// </summary>
		private IEnumerator AnimateChargeStamina(int prevStamina)
		{
				// キャラセリフを消す
				_characterSerif.character.HideMessage();
				// A clear shield blocks input while the bar fills and the screen shakes.
				Singleton<ShieldManager>.Instance.DisplayClearShield(null);
				// The bar animates up to the maximum stamina, not to a value returned by the
				// server.
				yield return StartCoroutine(_stamina.CoRecoveryStamina(0.3f, MyUserData.Instance.mainPlayer.maxStamina));
				_starEffect.SetActive(true);
				_motion.Shake(0.025f, null, 0.5f);
				yield return new WaitForSeconds(0.1f);
				Singleton<ShieldManager>.Instance.HideClearShield();
				Singleton<ShieldManager>.Instance.DisplayWindowShield(new Color(0.0f, 0.0f, 0.0f, 0.5f));
	
				// 選手アバター
				_animation.playerAvatar = _avatarDisplay.playerLargeAvatar;
				_animation.gameObject.SetActive(true);
				int cnt = _yellAnimation.effect.Count;
				// Yell effects are hidden during the celebration and switched back by the
				// UpdateDisplay(true) in the callback.
				for (int i = 0; i < cnt; i++) {
						if (_yellAnimation.effect[i] != null) {
								_yellAnimation.effect[i].SetActive(false);	
						}
				}				
				
				_animation.Play(delegate() {
						// The full refresh here brings the bar, avatar animation and background in
						// line with the recovered stamina.
						UpdateDisplay(true);
						_animation.gameObject.SetActive(false);
						Singleton<ShieldManager>.Instance.HideWindowShield();
						CharaTalk();
						_avatarDisplay.playerLargeAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand, BaseAvatarAnimation.Direction.FrontRight);
						_avatarDisplay.playerLargeAvatar.face = BaseAvatarAnimation.Face.Smiley;
				},
				prevStamina,
				MyUserData.Instance.mainPlayer.maxStamina
				);		

		}

		public override CommonScene.HeaderType GetHeaderType()
		{
				return CommonScene.HeaderType.Title;
		}
		
		public override string GetHeader()
		{
				return Localization.instance.Get("header_infirmary");
		}
}
