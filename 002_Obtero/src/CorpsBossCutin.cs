/*
 * Plays the boss cut-in. Show resets everything through Setup and then restarts the CoShow
 * coroutine. CoShow runs a fixed 3.5 s timeline: frame sweep 0.5, container open 0.2, character
 * slide 0.3, balloon 2, slide out 0.2, close 0.3. It then deactivates the object. IsPlaying is
 * true during that run, and the thunder frame is always the one used.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Util;
using static Obtero.Const;
using UnityEngine;

public class CorpsBossCutin : MonoBehaviour
{
	[SerializeField]
	CharacterPicture _characterPrefab;

	[SerializeField]
	private CorpsBossCutinFrame _thunderFrame;

	[SerializeField]
	private CorpsBossCutinFrame _fireFrame;

	[SerializeField]
	private Transform _container;

	[SerializeField]
	private GameObject _fireEffect;

	[SerializeField]
	private MotionObject _balloon;

	[SerializeField]
	private UILabel _balloonSerif;

	[SerializeField]
	private SlideInOutObject characterContainer;

	private CharacterPicture _character;

	private CorpsBossCutinFrame _currentFrame;

	private bool _isPlaying;

	public bool IsPlaying
	{
		get{ return _isPlaying;}
	}

	private void Setup(int characterId)
	{
		//横から出てくる演出の為先に非表示
		characterContainer.gameObject.SetActive(false);

		// The character picture is cloned once under the slide container and reused by later
		// shows.
		if(_character == null)
		{
			_character = _characterPrefab.CloneGameObject(characterContainer.transform);
			_character.depth = 10;
		}
		
		_character.SetUp(characterId, CharacterPicture.Size.Normal);
		_character.expressionType = CharacterExpression.Anger;

		_container.gameObject.SetActive(false);
		_fireEffect.SetActive(false);
		_balloon.gameObject.SetActive(false);

		_fireFrame.gameObject.SetActive(false);
		_thunderFrame.gameObject.SetActive(false);

		_isPlaying = false;
		// Only the thunder frame is ever selected; the fire frame and fire effect are just kept
		// hidden.
		_currentFrame = _thunderFrame;
		_currentFrame.Setup();
	}

	public void Show(int characterId, string serif)
	{
		Setup(characterId);

		_balloonSerif.text = serif;

		gameObject.SetActive(true);
		// Calling Show mid-play restarts the timeline from the start instead of running two
		// copies.
		StopCoroutine("CoShow");
		StartCoroutine("CoShow");
	}

	private IEnumerator CoShow()
	{
		_isPlaying = true;

		_currentFrame.gameObject.SetActive(true);
		_currentFrame.Show();
		SoundManager.Instance.PlaySE(SeId.BossCutin, 0);
		yield return new WaitForSeconds(0.5f);

		_container.gameObject.SetActive(true);

		// The container grows vertically from a flat 0 height to full scale in step with the frame
		// opening.
		_container.localScale = new Vector3(1f,0f,1f);
		HOTween.To(_container, 0.3f, new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutBack));
		_currentFrame.Open(0.3f, EaseType.EaseOutBack);
		yield return new WaitForSeconds(0.2f);

		characterContainer.gameObject.SetActive(true);
		characterContainer.SlideOut(true);
		characterContainer.SlideIn();
		yield return new WaitForSeconds(0.3f);

		_balloon.gameObject.SetActive(true);
		_balloon.Setup();
		_balloon.Shake(20f, duration: 0.1f);
		yield return new WaitForSeconds(2f);

		_balloon.gameObject.SetActive(false);

		characterContainer.SlideOut(false, ()=>
		{
			characterContainer.gameObject.SetActive(false);
		});

		yield return new WaitForSeconds(0.2f);

		// Mirrors the opening: the container flattens back to 0 height while the frame halves
		// close.
		HOTween.To(_container, 0.3f, new TweenParms().Prop("localScale",new Vector3(1f,0f,1f)).Ease(EaseType.EaseInCubic));
		_currentFrame.Close(0.3f, EaseType.EaseInCubic);
		yield return new WaitForSeconds(0.3f);

		gameObject.SetActive(false);

		_isPlaying = false;
	}
}
