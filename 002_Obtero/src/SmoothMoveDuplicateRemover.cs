/*
 * Holds an inspector-editable array of SmoothMoves bone animations.
 */
using UnityEngine;
using SmoothMoves;

public class SmoothMoveDuplicateRemover : MonoBehaviour
{
	public BoneAnimation[] animations;
}
