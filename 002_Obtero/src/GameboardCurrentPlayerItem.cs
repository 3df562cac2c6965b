/*
 * Shows one player slot that switches to a new player with a two-step HOTween squash. The nested
 * _gameboardPlayer wraps a panel root with its name label, stamina slider and optional order icon.
 * SetPlayer flattens the visible panel vertically to zero height; that panel is the blank one or
 * the before panel. It then stretches the after panel from zero to full height. When the stretch
 * ends, CoSwitchAfterToBefore copies the after player into the before panel and hides the after
 * panel one frame later. Format and Reset kill any running tweens and restore a resting layout;
 * Reset shows the blank panel.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;
using Obtero.Models.Data;
using Beltelio.Scene;

public class GameboardCurrentPlayerItem : BaseScript
{
	[Serializable]
	public class _gameboardPlayer
	{
		#region variables

		[SerializeField]
		Transform _root;
		[SerializeField]
		ShirinkWidthLabel _name;
		[SerializeField]
		StaminaSlider _stamina;
		[SerializeField]
		UISprite _order;

		/// <summary>
		/// Keeps the last data passed to SetPlayer, even when it is null. The outer SetPlayer
		/// compares its playerId to detect a switch to the same person.
		/// </summary>
		GamePlayerData _player = null;

		#endregion

		public Transform root => _root;
        public GamePlayerData player => _player;

		#region public function

		public void Reset ()
		{
			_name.text = string.Empty;
		}

		public void SetPlayer (GamePlayerData data)
		{

			_player = data;
			if (null != data) {
				_name.text = data.name;

				_stamina.SetStamina (data.stamina, data.maxStamina, 0);
				_stamina.UpdateView ();
				if (null != _order) {
					_order.spriteName = SpriteNameUtil.GetOrderIconSpriteName (25, data.orderNumber);
					_order.MakePixelPerfect ();
				}
			}
		}
		#endregion
	}

    #region constants

    public static readonly float defaultUpdateDuration = 0.04f;

	#endregion

	#region variables

	[SerializeField]
	Transform _blank;
	[SerializeField]
	_gameboardPlayer _beforePlayer;
	[SerializeField]
	_gameboardPlayer _afterPlayer;

	static float _updateDuration = defaultUpdateDuration;

	/// <summary>
	/// These fields are non-null only while a tween is running. They are nulled when the tween
	/// finishes or is killed, and that is how SetPlayer, Format and Reset detect a half-finished
	/// switch.
	/// </summary>
	Tweener _shrinkTweener = null;
	Tweener _stretchTweener = null;

	#endregion variables

	#region properties

	public static float updateDuration {
		get { return _updateDuration; }
		set { _updateDuration = value; }
	}

	#endregion

	#region unity functions

    public override void Format()
    {
        base.Format();
        // Killing a tween midway leaves a panel partly flattened. Each branch therefore restores
        // full scale and the resting layout: before panel shown, blank and after panels hidden.
        if(_shrinkTweener != null)
        {
            _shrinkTweener.Kill();
            _shrinkTweener = null;
            _blank.transform.localScale = Vector3.one;
            _beforePlayer.root.localScale = Vector3.one;
            _blank.gameObject.SetActive(false);
            _afterPlayer.root.gameObject.SetActive(false);
            _beforePlayer.root.gameObject.SetActive(true);
        }
        if(_stretchTweener != null) {
            _stretchTweener.Kill();
            _stretchTweener = null;
            _beforePlayer.root.localScale = Vector3.one;
            _afterPlayer.root.localScale = Vector3.one;
            _blank.gameObject.SetActive(false);
            _afterPlayer.root.gameObject.SetActive(false);
            _beforePlayer.root.gameObject.SetActive(true);
        }
    }

	#endregion

	#region public functions

	public void SetPlayer (GamePlayerData after, float duration = 0.1f)
	{
        // Reset makes the blank panel active, so an active blank means no player is showing yet.
        // In that case the blank is flattened away instead of the before panel.
        var isEmpty = _blank.gameObject.activeSelf;
        var shrink = isEmpty ? _blank : _beforePlayer.root;
        var stretch = _afterPlayer.root;
        if(_shrinkTweener!=null)
        {
            _shrinkTweener.Kill();
            _shrinkTweener = null;
            _blank.transform.localScale = Vector3.one;
            _beforePlayer.root.localScale = Vector3.one;
            _blank.gameObject.SetActive(false);
        }
        if(_stretchTweener!=null) {
            _stretchTweener.Kill();
            _stretchTweener = null;
            _beforePlayer.root.localScale = Vector3.one;
            _afterPlayer.root.localScale = Vector3.one;
            // After an interrupted stretch, both panels jump straight to the new player, so the
            // before panel does not keep stale data.
            _beforePlayer.SetPlayer(after);
            _afterPlayer.SetPlayer(after);
        }

        // A null on either side counts as a different person, so switching to or from no player
        // still animates.
        var isSamePerson = _beforePlayer.player != null && after != null && _beforePlayer.player.playerId == after.playerId;
		// Animates only when the duration is positive, the object is active in the hierarchy and
		// the person is new; otherwise the panels switch at once. With duration 0.1, the shrink
		// and the stretch take 0.1 s each, 0.2 s in all.
		if (duration > 0 && this.gameObject.activeInHierarchy && !isSamePerson) {
			shrink.transform.localScale = Vector3.one;
			stretch.transform.localScale = new Vector3 (1, 0, 1);
			_afterPlayer.SetPlayer (after);
			_shrinkTweener = HOTween.To (shrink, duration, new TweenParms ().Prop ("localScale", new Vector3 (1, 0f, 1)).Ease(EaseType.EaseInOutSine).OnComplete (delegate() {
                _shrinkTweener = null;
                shrink.gameObject.SetActive(false);
                stretch.gameObject.SetActive(true);
				_stretchTweener = HOTween.To (stretch, duration, new TweenParms ().Prop ("localScale", Vector3.one).Ease(EaseType.EaseInOutSine).OnComplete (delegate() {

                    // beforeとafterをひっくり返すとき。。。
                    StartCoroutine(CoSwitchAfterToBefore());

				}));
			}));
		} else {
			_blank.gameObject.SetActive(false);
			_afterPlayer.root.gameObject.SetActive(false);
			_beforePlayer.root.gameObject.SetActive(true);
			_beforePlayer.SetPlayer (after);
			_afterPlayer.SetPlayer(after);
		}
	}

    /// <summary>
    /// Shows the before panel with the after panel's player first, and hides the after panel only
    /// after one frame. This order means there is no frame in which neither panel is active.
    /// </summary>
    public IEnumerator CoSwitchAfterToBefore()
    {
        _beforePlayer.root.localScale = Vector3.one;
        _beforePlayer.root.gameObject.SetActive(true);
        _beforePlayer.SetPlayer(_afterPlayer.player);
        _stretchTweener = null;
        yield return 0;
        _afterPlayer.root.gameObject.SetActive(false);
    }

    public void Reset()
    {
        if(_shrinkTweener!=null) {
            _shrinkTweener.Kill();
            _shrinkTweener = null;
        }
        if(_stretchTweener != null) {
            _stretchTweener.Kill();
            _stretchTweener = null;
        }

        // With the blank shown and the before player cleared, the next SetPlayer shrinks the blank
        // and never matches as the same person.
        _blank.gameObject.SetActive(true);
        _beforePlayer.root.gameObject.SetActive(false);
        _afterPlayer.root.gameObject.SetActive(false);
        _beforePlayer.SetPlayer(null);
    }

    #endregion
}
