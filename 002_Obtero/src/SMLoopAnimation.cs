/*
 * Swaps textures frame by frame on bones of a SmoothMoves bone animation, cycling each enabled
 * slot through numbered textures at smFps frames per second. Parallel per-slot arrays choose the
 * bone, atlas and texture prefix by index and hold the frame range. motionList keeps, for each
 * atlas, entries with "prefix", "start" and "end" strings, which GetTextureNames and
 * GetTextureSetting read. Play resets the frames and starts the loop, which runs until Stop or
 * until the bone animation stops playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class SMLoopAnimation : MonoBehaviour {

	[HideInInspector] public string clipName;
	private SmoothMoves.BoneAnimation _boneAnimation;

	[SerializeField] int smFps = 30;
	[HideInInspector] public int len = 10;
	[HideInInspector] public bool[] enables = new bool[10];
	[HideInInspector] public string[] boneNames = new string[10];
	[HideInInspector] public int[] boneIndexs = new int[10];
	[HideInInspector] public string[] clips = new string[10];
	[HideInInspector] public string[] atlaseNames = new string[10];
	[HideInInspector] public int[] atlasIndexs = new int[10];
	[HideInInspector] public string[] textureNames = new string[10];
	[HideInInspector] public int[] textureIndexs = new int[10];
	[HideInInspector] public int[] starts = new int[10];
	[HideInInspector] public int[] ends = new int[10];
	[HideInInspector] public int[] initFrames = new int[10];
	[HideInInspector] public int[] currentFrames = new int[10];

	[HideInInspector] 
	public List<List<Dictionary<string, string>>> motionList = new List<List<Dictionary<string, string>>>();

	public SmoothMoves.BoneAnimation boneAnimation{
		get{
			if (_boneAnimation == null) {
				_boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
			}
			return _boneAnimation;
		}
	}
	public void Play(string str){
		StopAllCoroutines();
		clipName = str;
		for (int i = 0; i < initFrames.Length; i++) {
			currentFrames[i] = initFrames[i];
		}
		StartCoroutine (LoopAnimation());
	}
	public void Stop(){
		StopAllCoroutines ();
	}
	public string[] GetTextureNames(string atlasName){
		// The last atlas with a matching name wins, and atlas 0 is the fallback when none matches;
		// the result also replaces textureNames, which the loop reads through textureIndexs.
		int index = 0;
		for (int j = 0; j < atlaseNames.Length; j++) {
			if (atlaseNames[j] == atlasName){
				index = j;
			}
		}
		string[] names = new string[motionList[index].Count];
		for (int i = 0; i < motionList[index].Count; i++) {
			names [i] = motionList [index] [i] ["prefix"];
		}
		textureNames = names;
		return names;
	}
	public int[] GetTextureSetting(string atlasName, string textureName){
		// Returns {start, end} parsed from the last entry with a matching prefix, or {0, 0} when
		// no prefix matches.
		int[] index = new int[2];

		int j = 0;
		for (int k = 0; k < atlaseNames.Length; k++) {
			if (atlaseNames[k] == atlasName){
				j = k;
			}
		}

		for (int i = 0; i < motionList[j].Count; i++) {
			if (textureName == motionList [j] [i] ["prefix"]) {
				index [0] = int.Parse (motionList [j] [i] ["start"]);
				index [1] = int.Parse (motionList [j] [i] ["end"]);
			}
		}
		return index;
	}

	
	private IEnumerator LoopAnimation(){
		while (true) {
			for (int i = 0; i < boneNames.Length; i++) {

				// Slots are read in order and the first disabled one ends the pass, so enabled
				// slots must come first.
				if(enables[i] == false){
					break;
				}

				string boneName = boneNames[boneIndexs[i]];
				string atlaseName = atlaseNames[atlasIndexs[i]];
				string textureName = textureNames[textureIndexs[i]];

				// The frame shown is ((current - start) % end) + start, so end works as the cycle
				// length and must not be zero. With start 1 and end 4, current values 1 to 5 give
				// frames 1, 2, 3, 4, 1.
				boneAnimation.SwapAnimationBoneTexture	(clipName,
					boneName,
					atlaseName,
					textureName + starts[i].ToString(),
					atlaseName,
					textureName + (((currentFrames [i] - starts[i]) % ends[i]) + starts[i]).ToString()
				);
				currentFrames[i]++;
			}
			if (!boneAnimation.isPlaying) {
				Stop ();
			}
			yield return new WaitForSeconds (1f / smFps);
		}
	}
}
