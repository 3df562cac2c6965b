/*
 * Shows one summary cell, an icon sprite with a label, and swaps its content either at once or
 * with a short flip. SetData only stages the next sprite name and text. UpdateCellView applies
 * them at once, while StartUpdateCellViewAnimation applies them midway through an animation. Both
 * tweens are kept in fields so KillTweener can stop them and leave the cell in its final state.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio.Scene;

public class OrderWishSummaryCell : BaseScript {

	/// <summary>
	/// Each phase lasts 0.2 s, so a full swap takes the delay plus 0.4 s.
	/// </summary>
	private const float ANIMATION_DURATION = 0.2f;
	private const float ANIMATION_TO_ALPHA = 0.0f;
	private readonly Vector3 ANIMATION_TO_SCALE = new Vector3(0.3f, 1.0f, 1.0f);

	[SerializeField]
	private UISprite _sprite = null;
	[SerializeField]
	private UILabel  _label  = null;
	
	private Tweener  _spriteTweener;
	private Tweener  _labelTweener;
	private string   _nextSpriteName;
	private string   _nextLabelText;

	// ----------------------------------------

	public override void Format()
	{
		this.KillTweener();
        base.Format();
	}

	// ----------------------------------------

	private void KillTweener()
	{
		if (_spriteTweener != null)
		{
			_spriteTweener.Kill();
			_spriteTweener = null;
			// A sprite tween that is cut short still applies the staged content, so an interrupted
			// swap does not leave the old icon.
			this.UpdateCellView();
			_sprite.transform.localScale = Vector3.one;
			_sprite.color = Color.white;
		}
		if (_labelTweener != null)
		{
			_labelTweener.Kill();
			_labelTweener = null;
			_label.alpha = 1.0f;
		}
	}

	// ----------------------------------------

	public void SetData(string spriteName, string labelText)
	{
		_nextSpriteName = spriteName;
		_nextLabelText  = labelText;
	}

	// ----------------------------------------

	public void UpdateCellView()
	{
		_sprite.spriteName = _nextSpriteName;
		_sprite.MakePixelPerfect();
		_label.text        = _nextLabelText;
	}

	// ----------------------------------------

	public void StartUpdateCellViewAnimation(float delay)
	{
		// Running tweens are stopped first, so a new swap starts from a settled cell.
		this.KillTweener();

		// ラベルのフェードアウト・イン.
		_labelTweener = HOTween.To(_label,
			ANIMATION_DURATION,
			new TweenParms()
				.Prop("alpha", ANIMATION_TO_ALPHA)
				.Delay(delay)
				.Ease(EaseType.Linear)
				.OnComplete(delegate()
				{
					// The fade back in has no delay. The text itself changes in the sprite tween,
					// while the label is fully transparent, because both first phases last 0.2 s
					// after the same delay.
					_labelTweener = HOTween.To(_label,
						ANIMATION_DURATION,
						new TweenParms()
							.Prop("alpha", 1.0f)
							.Ease(EaseType.Linear)
							.OnComplete(delegate()
							{
								_labelTweener = null;
							}));
				}));
		
		// 画像アニメーション.
		Transform spriteTransform = _sprite.transform;
		_spriteTweener = HOTween.To(spriteTransform,
			ANIMATION_DURATION,
			new TweenParms()
				.Prop("localScale", ANIMATION_TO_SCALE)
				.Delay(delay)
				.Ease(EaseType.EaseInCubic)
				.OnUpdate(delegate()
				{
					// Tints the sprite by its x scale: white at 1, darkening to 0.3 gray at the
					// narrowest point; for example, 0.65 gives a mid gray.
					float scaleX = spriteTransform.localScale.x;
					_sprite.color = new Color(scaleX, scaleX, scaleX);
				})
				.OnComplete(delegate()
				{
					_sprite.color = Color.white;
					this.UpdateCellView();
					
					// The content swaps at the narrowest point, and then the sprite grows back to
					// full size.
					spriteTransform.localScale = ANIMATION_TO_SCALE;
					_spriteTweener = HOTween.To(spriteTransform,
						ANIMATION_DURATION,
						new TweenParms()
							.Prop("localScale", Vector3.one)
							.Ease(EaseType.EaseOutCubic)
							.OnComplete(delegate()
							{
								_spriteTweener = null;
							}));
				}));
	}
}
