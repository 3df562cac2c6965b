/*
 * Binds three volume sliders (BGM, sound effects, character voice) to the matching SoundManager
 * volumes. Init copies the current volumes into the sliders before adding the change handlers, so
 * those first assignments never reach the handlers. After that, each handler writes its slider's
 * value straight back to SoundManager. Format removes the same handlers before the base teardown.
 */
using UnityEngine;

using Beltelio;

public class MenuSubSound : Beltelio.Scene.BaseScript {
	[SerializeField] private UISlider _bgmSlider;
	[SerializeField] private UISlider _seSlider;
	[SerializeField] private UISlider _voiceSlider;

	public MenuSubSound() { }

	public override void Init() {
		base.Init();
		_bgmSlider.value = SoundManager.Instance.volumeBGM;
		_seSlider.value = SoundManager.Instance.volumeSE;
		_voiceSlider.value = SoundManager.Instance.volumeCharacterVoice;

		EventDelegate.Add( _bgmSlider.onChange, OnChangeBGMSlider );
		EventDelegate.Add( _seSlider.onChange, OnChangeSESlider );
		EventDelegate.Add( _voiceSlider.onChange, OnChangeVoiceSlider );
	}

	public override void Format() {
		EventDelegate.Remove( _bgmSlider.onChange, OnChangeBGMSlider );
		EventDelegate.Remove( _seSlider.onChange, OnChangeSESlider );
		EventDelegate.Remove( _voiceSlider.onChange, OnChangeVoiceSlider );
		base.Format();
	}

	void OnChangeBGMSlider() {
		var val = _bgmSlider.value;
		SoundManager.Instance.volumeBGM = val;
	}

	void OnChangeSESlider() {
		var val = _seSlider.value;
		SoundManager.Instance.volumeSE = val;
	}

	void OnChangeVoiceSlider() {
		var val = _voiceSlider.value;
		SoundManager.Instance.volumeCharacterVoice = val;
	}
}
