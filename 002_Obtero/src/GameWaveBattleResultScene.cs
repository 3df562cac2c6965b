/*
 * Shows how many waves each team had, and how many of them were invoked, in an interleague wave
 * battle next to the game's scoreboard. The game detail comes from the scene parameter or, failing
 * that, from the game state's selected game. When neither exists, an error dialog sends the player
 * to My Page and the rest of setup is skipped. InitAsync fills the scoreboard, while StartScene
 * sets the counts, team names and weather background and starts a short delay before revealing the
 * invoked counts. Init shortens the shared scoreboard update duration and Format puts the default
 * back.
 */
using System;
using System.Collections;
using Beltelio;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Beltelio.Util;

/// <summary>
/// ウェーブ勝負の結果表示
/// </summary>
public class GameWaveBattleResultScene : SceneRoot
{
	[SerializeField] private Scoreboard _scoreboard;
	[SerializeField] private NumberImage _myTeamWave;
	[SerializeField] private NumberImage _enemyTeamWave;
	[SerializeField] private GameObject _myTeamWaveInvokedRoot;
	[SerializeField] private GameObject _enemyTeamWaveInvokedRoot;
	[SerializeField] private NumberImage _myTeamWaveInvoked; // 自チームメンバー/発動したウェーブの数
	[SerializeField] private NumberImage _enemyTeamWaveInvoked; // 相手チーム発動したウェーブの数
	[SerializeField] private UILabel _playerTeamName;
	[SerializeField] private UILabel _enemyTeamName;
	[SerializeField] private Transform _skyRoot;
	[SerializeField] private GameObject _defaultSky;

	private GameObject _sky;

	/// <summary>
	/// Game detail shown by this scene; null means no game could be found, and StartScene then does
	/// nothing.
	/// </summary>
	private GameState.GameDetailData _current;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.OnlyBack;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_interleague_wave_battle_result");
	}

	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty);
	}

	public override void Init()
	{
		// updateDuration is static on ScoreboardTextPart, so this shorter value stays in effect
		// for every scoreboard until Format restores the default.
		ScoreboardTextPart.updateDuration = 0.1f;
		base.Init();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A parameter of any other type leaves _current unchanged, so InitAsync falls back to the
		// game state.
		var detail = sceneParam as GameState.GameDetailData;
		if (detail != null)
		{
			_current = detail;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		if ( _current == null )
		{
			var state = GameServiceGenerated.New().GetState();
			_current = state.selectedGame;

			if ( _current == null )
			{
				// GameStateからの起動だが、起動時よりも前にシーンチェンジなどがあり、ゲームの情報が取得できなかった場合
				SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("game_start_error_detail_not_found_title"),
					Localization.instance.Get("game_start_error_detail_not_found_message"),
					SystemMessageManager.DialogButtonType.Ok,
					() =>
					{
						SceneManager.Instance.ChangeScene<MyPageScene>(null, true);
					},
					SeId.Button,
					SystemMessageManager.DialogButtonType.None,
					null,
					SeId.Button,
					null,
					null
				);

				// Initialization still completes so the scene can finish loading behind the
				// dialog; the OK button then leaves for My Page.
				base.InitAsync(onComplete);
				return;
			}
		}

		GameScoreboardSetUp( _current );

		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();

		// Covers the case where InitAsync found no game, so no counts or names are touched.
		if (_current == null)
		{
			return;
		}

		// 自チームの攻撃ウェーブ数
		var current = _current.identityWaveCount;
		var enemy = _current.enemyWaveCount;
		var currentInvoke = _current.identityInvokedWaveCount;
		var enemyInvoke = _current.enemyInvokedWaveCount;

		_myTeamWave.SetNumber(current);
		_enemyTeamWave.SetNumber(enemy);

		// 発動数
		_myTeamWaveInvoked.SetNumber(currentInvoke);
		_enemyTeamWaveInvoked.SetNumber(enemyInvoke);

		_playerTeamName.text = _current.GetTeamShortName(_current.identityGameInningType);
		// The enemy's name uses the reverse of our inning type, so if we bat first it shows the
		// field-first team's name.
		_enemyTeamName.text = _current.GetTeamShortName(_current.identityGameInningType.Reverse());

		// Both invoked roots start hidden, and CoDisplayInvokedCount reveals them together after
		// 0.5 seconds.
		_myTeamWaveInvokedRoot.SetActive(false);
		_enemyTeamWaveInvokedRoot.SetActive(false);

		// 天気の背景設定
		var weatherType = WeatherAttribute.None;
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			weatherType = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
		}
		// The background load is started here after initialization has already completed, and
		// nothing waits for it to finish.
		ShowWeatherBG(weatherType);

		StartCoroutine(CoDisplayInvokedCount());
	}


	/// <summary>
	/// チェーン発動回数のアニメーション
	/// </summary>
	public IEnumerator CoDisplayInvokedCount()
	{
		yield return new WaitForSeconds(0.5f);

		_myTeamWaveInvokedRoot.SetActive(true);
		_enemyTeamWaveInvokedRoot.SetActive(true);
	}

	public override void Format()
	{
		// Restores the shared update duration changed in Init so other scoreboards animate at the
		// default speed.
		ScoreboardTextPart.updateDuration = ScoreboardTextPart.defaultUpdateDuration;
		base.Format();
	}

	public delegate void CallBack();

	/// <summary>
	/// Waits the given number of seconds, then invokes callback only when it is not null.
	/// </summary>
	private IEnumerator CoWaitForSeconds(float seconds, CallBack callback)
	{
		yield return new WaitForSeconds(seconds);

		if (callback != null)
		{
			callback.Invoke();
		}
	}

	/// <summary>
	/// スコアをセットする
	/// </summary>
	private void GameScoreboardSetUp( GameState.GameDetailData detail )
	{
		// スコアの初期化
		_scoreboard.Reset();

		// 球団の設定
		_scoreboard.SetName( GameInningType.BattingFirst, detail.GetTeamShortName(GameInningType.BattingFirst) );
		// After the reset and the batting-first name, the field-first name is set; inning scores
		// and hit/error counts are then filled only up to the game's current inning.
		_scoreboard.SetName( GameInningType.FieldFirst, detail.GetTeamShortName(GameInningType.FieldFirst) );

		// イニングスコアの反映
		_scoreboard.SetupPlayedData( detail, detail.data.currentInning );

		// ヒット/エラースコアの反映
		_scoreboard.SetupPlayedDataHitAndErrorCount( detail, detail.data.currentInning );
	}

	private void ShowWeatherBG(WeatherAttribute weather)
	{
		// 背景設定
		var skyInfo = AssetInfo.GetGameMainBg(weather);
		this.GetContext().BeginLoad<GameObject>(skyInfo.AssetBundleName, skyInfo.AssetName)
			.ContinueWith(op =>
			{
				var assetObj = op.Result;
				if (assetObj != null)
				{
					// Destroys an earlier clone so repeated calls keep a single background under
					// the sky root.
					if (_sky != null)
					{
						Destroy(_sky);
					}
					_defaultSky.SetActive(false);
					_sky = ObjectUtil.CloneGameObject(assetObj, _skyRoot);
					_sky.transform.localPosition = Vector3.zero;
					_sky.transform.localScale = Vector3.one;
					// Patches shaders on the loaded asset's shared materials the same way as the
					// waiting-inning scene does.
					var particles = assetObj.GetComponentsInChildren<ParticleSystemRenderer>();
					foreach (var particleRenderer in particles)
					{
						var materials = particleRenderer.sharedMaterials;

						if (materials != null && materials.Length > 0)
						{
							foreach (var material in materials)
							{
								if (material != null)
								{
									var shader = material.shader;
									if (shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader"))
									{
										Debug.Log("Reassign Particle Renderer's Shader: " + particleRenderer.name);
										material.shader = Shader.Find("Mobile/Particles/Additive");
									}
								}
							}
						}
					}
					UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
					ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);
					ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
				}
				else
				{
					_defaultSky.SetActive(true);
				}
			});
	}
}
