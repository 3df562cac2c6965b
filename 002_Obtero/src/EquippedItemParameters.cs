/*
 * Lets the base parameter view take either a master item or an owned item, always passing -1 as
 * the third argument.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class EquippedItemParameters : PersonalEquipedParameters
{
	public void SetParameter(FieldingPositionType position, GameItemData gameItem)
	{
		SetParameter(position, gameItem, -1);
	}

	public void SetParameter(FieldingPositionType position, UserGameItemLargeData userGameItem)
	{
		SetParameter(position, userGameItem, -1);
	}
}
