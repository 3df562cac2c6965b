/*
 * Holds a combined name and an array of bone animation data.
 */
using UnityEngine;
using SmoothMoves;

public class SmoothMovesBoneAnimationCombiner : MonoBehaviour
{
	public string combinedName;
	
	public BoneAnimationData[] animations;
}
