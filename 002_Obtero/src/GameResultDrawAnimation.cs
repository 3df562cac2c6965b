/*
 * Adds nothing to BaseGameAnimation; the draw result uses the base behaviour as it is.
 */
using UnityEngine;
using Obtero.Logic;

public class GameResultDrawAnimation : BaseGameAnimation
{
}
