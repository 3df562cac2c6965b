/*
 * Narration that shows story lines one at a time in a `Fukidashi`. `TalkPlay` marks talking and
 * shows the first line. Each `TalkNext`, called on a tap, first finishes a bubble that is still
 * animating and otherwise moves to the next line. When no lines remain, `TalkComplete` hides the
 * bubble according to the complete type and runs the callback.
 */
using UnityEngine;

using Obtero.Models.Data;

/// <summary>
/// Monologueは語りの意味、Taskの方にフキダシ機構を押し込めようと思ったのが失敗だった模様ので別口
/// </summary>
[RequireComponent( typeof( BoxCollider ) )]
public class Monologue : TalkBase
{
	[SerializeField]
	Fukidashi _fukidashi;

	#region Overrides

	public override void TalkPlay( StoryData story, TalkBase.TalkCompleteDelegate callback = null, TalkBase.CompleteType completeType = CompleteType.None, Obtero.Models.Data.PlayerMinimumData companionPlayer = null )
	{
		base.TalkPlay( story, callback, completeType, companionPlayer );
		
		isTalking = true;
		TalkNext();
	}

	/// <summary>
	/// タップされた時に送る
	/// </summary>
	public override void TalkNext()
	{
		if( !isTalking )
		{
			return;
		}
		if( _fukidashi.isPlaying )
		{
			_fukidashi.Complete();
			return;
		}
		
		StorySerifLargeData serifData = GetNextSerif();
		
		if( serifData == null )
		{
			TalkComplete();
			return;
		}
		
		// The next mark shows on every line except the last one when nothing follows it
		// (`CompleteType.None`).
		bool showNextMark = !isLast || _completeType != CompleteType.None;
		_fukidashi.Play( serifData.serif, serifData.characterName, 0.02f, showNextMark );
		if( string.IsNullOrEmpty( serifData.serif ) )
		{
			// An empty line is not waited on: this call either finishes the bubble's show
			// animation or moves to the next line.
			TalkNext();
		}
	}
	
	protected override void TalkComplete()
	{
		isTalking = false;
		switch( _completeType )
		{
			case CompleteType.Hide:
			case CompleteType.HideFukidashi:
				Hide();
				break;
			default:
				break;
		}
		// Task_ReqFukidashi内で処理が走る
		if( _callback != null )
		{
			// Cleared before the call, so a second completion does not call it again and a
			// TalkPlay inside it keeps its new callback.
			var callback = _callback;
			_callback = null;
			callback();
		}
	}
	
	/// <summary>
	/// CompleteTypeに従って終了処理を行うメソッド
	/// </summary>
	public override void Hide( TalkCompleteDelegate callback = null )
	{
		_fukidashi.Hide();
		if( callback != null )
		{
			callback();
		}
	}
	#endregion
}
