/*
 * Maps each DTFooterPosition state to a fixed Vector3 for six elements: the footer itself, an
 * avatar, a podium, a field, a list and a game field. Each extension method is a switch over the
 * same four states (OverFull, Full, Show, Hide) that returns one of the static readonly vectors
 * below. Any value outside those four falls back to Vector3.zero. The methods share no mutable
 * state, so they can be called in any order.
 */
using UnityEngine;

public static class DTFooterPositionExt
{
	/// <summary>
	/// Footer y values: Hide at -680 rises by 300 to Show at -380, and OverFull at 235 sits 170
	/// above Full at 65.
	/// </summary>
	private static readonly Vector3 footerOverFullPosition	= new Vector3(0f, 235f, 0f);
	private static readonly Vector3 footerFullPosition		= new Vector3(0f, 65f, 0f);
	private static readonly Vector3 footerShowPosition		= new Vector3(0f, -380f, 0f);
	private static readonly Vector3 footerHidePosition		= new Vector3(0f, -680f, 0f);

	/// <summary>
	/// Avatar shares the footer's Full and OverFull y values, but sits 80 above it when shown (-300
	/// vs -380) and 140 below it when hidden (-820 vs -680).
	/// </summary>
	private static readonly Vector3 avatarOverFullPosition	= new Vector3(0f, 235f, 0f);
	private static readonly Vector3 avatarFullPosition		= new Vector3(0f, 65f, 0f);
	private static readonly Vector3 avatarShowPosition		= new Vector3(0f, -300f, 0f);
	private static readonly Vector3 avatarHidePosition		= new Vector3(0f, -820f, 0f);

	/// <summary>
	/// The podium keeps z at -200 in every state, and Full and Hide share y -320, so only Show
	/// lifts it to 0.
	/// </summary>
	private static readonly Vector3 podiumFullPosition		= new Vector3(0f, -320f, -200f);
	private static readonly Vector3 podiumShowPosition		= new Vector3(0f, 0f, -200f);
	private static readonly Vector3 podiumHidePosition		= new Vector3(0f, -320f, -200f);

	/// <summary>
	/// The field stays at the origin for both Show and Hide; OverFull is 170 above Full (300 vs
	/// 130), the same step as footer and avatar.
	/// </summary>
	private static readonly Vector3 fieldOverFullPosition	= new Vector3(0f, 300f, 0f);
	private static readonly Vector3 fieldFullPosition		= new Vector3(0f, 130f, 0f);
	private static readonly Vector3 fieldShowPosition		= new Vector3(0f, 0f, 0f);
	private static readonly Vector3 fieldHidePosition		= new Vector3(0f, 0f, 0f);

	/// <summary>
	/// The list moves opposite to the footer: hiding raises y to 600 instead of lowering it, and
	/// Full and OverFull are identical at 230.
	/// </summary>
	private static readonly Vector3 listOverFullPosition	= new Vector3(0f, 230f, 0f);
	private static readonly Vector3 listFullPosition		= new Vector3(0f, 230f, 0f);
	private static readonly Vector3 listShowPosition		= new Vector3(0f, 180f, 0f);
	private static readonly Vector3 listHidePosition		= new Vector3(0f, 600f, 0f);

	/// <summary>
	/// The game field drops to -115 in both Full states and stays at the origin otherwise.
	/// </summary>
	private static readonly Vector3 gameFieldOverFullPosition = new Vector3(0f, -115f, 0f);
	private static readonly Vector3 gameFieldFullPosition = new Vector3(0f, -115f, 0f);
	private static readonly Vector3 gameFieldShowPosition = new Vector3(0f, 0f, 0f);
	private static readonly Vector3 gameFieldHidePosition = new Vector3(0f, 0f, 0f);

	public static Vector3 Position(this DTFooterPosition self)
	{
		switch (self) {
		case DTFooterPosition.OverFull:	return footerOverFullPosition;
		case DTFooterPosition.Full:		return footerFullPosition;
		case DTFooterPosition.Show:		return footerShowPosition;
		case DTFooterPosition.Hide:		return footerHidePosition;
		// An undefined enum value, such as a cast integer, yields Vector3.zero rather than
		// throwing; every method below does the same.
		default:						return Vector3.zero;
		}
	}

	public static Vector3 AvatarPosition(this DTFooterPosition self)
	{
		switch (self) {
		case DTFooterPosition.OverFull:	return avatarOverFullPosition;
		case DTFooterPosition.Full:		return avatarFullPosition;
		case DTFooterPosition.Show:		return avatarShowPosition;
		case DTFooterPosition.Hide:		return avatarHidePosition;
		default:						return Vector3.zero;
		}
	}

	public static Vector3 PodiumPosition(this DTFooterPosition self)
	{
		switch (self) {
		// Full falls through to OverFull's case, so both states return the same podium vector.
		case DTFooterPosition.Full:
		case DTFooterPosition.OverFull:	return podiumFullPosition;
		case DTFooterPosition.Show:		return podiumShowPosition;
		case DTFooterPosition.Hide:		return podiumHidePosition;
		default:						return Vector3.zero;
		}
	}

	public static Vector3 FieldPosition(this DTFooterPosition self)
	{
		switch (self) {
		case DTFooterPosition.OverFull:	return fieldOverFullPosition;
		case DTFooterPosition.Full:		return fieldFullPosition;
		case DTFooterPosition.Show:		return fieldShowPosition;
		case DTFooterPosition.Hide:		return fieldHidePosition;
		default:						return Vector3.zero;
		}
	}

	public static Vector3 ListPosition(this DTFooterPosition self)
	{
		switch (self) {
		case DTFooterPosition.OverFull:	return listOverFullPosition;
		case DTFooterPosition.Full:		return listFullPosition;
		case DTFooterPosition.Show:		return listShowPosition;
		case DTFooterPosition.Hide:		return listHidePosition;
		default:						return Vector3.zero;
		}
	}

	public static Vector3 GameFieldPosition(this DTFooterPosition self)
	{
		switch (self) {
		case DTFooterPosition.OverFull:	return gameFieldOverFullPosition;
		case DTFooterPosition.Full:		return gameFieldFullPosition;
		case DTFooterPosition.Show:		return gameFieldShowPosition;
		case DTFooterPosition.Hide:		return gameFieldHidePosition;
		default:						return Vector3.zero;
		}
	}
}
