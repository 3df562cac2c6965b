/*
 * Edit-mode level editor for one CyclingStageUnitData asset. LoadData rebuilds editor objects
 * under a World child from the asset's platform, heart and thing lists, and SaveData writes the
 * objects back into those lists. CreateHeart, CreatePlatform and CreateThing add new objects at
 * the origin and let Setup snap them. Saving first removes duplicate hearts, repositions every
 * object, and sorts each list by x then y.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CyclingStageEditor : MonoBehaviour
{
	public USpriteAtlas atlas;
	public Transform world;
	public CyclingStageUnitData unitData;

	public Camera mCamera;

	public void Awake()
	{
		Debug.Log("Awake");
		// World is reused if present, otherwise created at the editor's origin, giving LoadData
		// and the Create methods a parent.
		var worldRoot = transform.Find("World");
		if (worldRoot == null) {
			var wordObj = new GameObject("World");
			worldRoot = wordObj.transform;
			worldRoot.parent = transform;
			worldRoot.transform.localPosition = Vector3.zero;
		}
		
		world = worldRoot;
	}

	public void OnDestroy()
	{
		Debug.Log("OnDestory");
	}

	public void Start()
	{
		Debug.Log("Editor Start");
	}

	public string GetUnitName()
	{
		if (unitData == null)
		{
			return "Not Loaded";
		}
		else
		{
			return unitData.name;
		}
	}

	public void LoadData()
	{
		// Children are destroyed from the last index down because DestroyImmediate removes each
		// one at once, which would shift later indices. With no unitData the world is simply left
		// empty.
		var len = world.childCount - 1;
		for (int i = len; i >= 0; --i)
		{
			DestroyImmediate(world.GetChild(i).gameObject);
		}

		if (unitData != null)
		{
			Debug.Log("load data: " + unitData.name);
			foreach (var o in unitData.platformList)
			{
				var oo = new GameObject("Platform");
				oo.transform.parent = world;
				CyclingEditorPlatform cep = oo.AddComponent<CyclingEditorPlatform>();
				cep.Setup(o, atlas);
			}

			foreach (var h in unitData.heartList)
			{
				var oo = new GameObject("Heart");
				oo.transform.parent = world;
				CyclingEditorHeart ceh = oo.AddComponent<CyclingEditorHeart>();
				ceh.Setup(h, atlas);
			}

			foreach (var thing in unitData.thingList)
			{
				var oo = new GameObject("Thing");
				oo.transform.parent = world;
				CyclingEditorThing cet = oo.AddComponent<CyclingEditorThing>();
				cet.Setup(thing, atlas);
			}
		}
	}

	void DoCheckRepeat<T>() where T:CyclingEditorObject
	{
		List<T> objList = new List<T>();
		var objs = GetComponentsInChildren<T>();
		foreach (var o in objs) {
			objList.Add(o);
		}
		objList.Sort(SortByPosition);

		// Walking back over the sorted list and comparing neighbours removes every copy after the
		// first at an identical local position; three hearts at one spot leave one.
		for (int i = objList.Count - 1; i >= 1; --i) {
			T a = objList[i - 1];
			T b = objList[i];
			if (b.transform.localPosition == a.transform.localPosition) {
				Debug.Log("Have Repeat Data.");
				DestroyImmediate(b.gameObject);
			}
		}
	}

	public void CheckRepeat()
	{
		DoCheckRepeat<CyclingEditorHeart>();
	}

	public void SaveData()
	{
		Debug.Log("save data");

		// Duplicates are destroyed before the objects are gathered, and each object is
		// repositioned before GetData so saved positions are grid-snapped. unitData must be
		// assigned.
		CheckRepeat();
		
		unitData.platformList.Clear();
		var platformObjects = GetComponentsInChildren<CyclingEditorPlatform>();
		foreach (var p in platformObjects) {
			p.Reposition();
			var data = p.GetData();
			unitData.platformList.Add(data as CyclingPlatformData);
		}

		unitData.heartList.Clear();
		var heartObjects = GetComponentsInChildren<CyclingEditorHeart>();
		foreach (var p in heartObjects)
		{
			p.Reposition();
			var data = p.GetData();
			unitData.heartList.Add(data as CyclingStageHeartData);
		}

		unitData.thingList.Clear();
		var thingObjects = GetComponentsInChildren<CyclingEditorThing>();
		foreach (var t in thingObjects)
		{
			t.Reposition();
			var data = t.GetData();
			unitData.thingList.Add(data as CyclingThingData);
		}
		
		unitData.platformList.Sort(SortByPosition);
		unitData.heartList.Sort(SortByPosition);
		unitData.thingList.Sort(SortByPosition);

		Debug.Log("Done!!");
	}

	int SortByPosition(CyclingObjectData a, CyclingObjectData b)
	{
		// Differences are cast to int, so a.x 84 against b.x 126 gives -42 and a sorts first. Gaps
		// smaller than one unit on x fall through to the y comparison.
		int c = (int)(a.position.x - b.position.x);
		if (c == 0) {
			c = (int)(a.position.y - b.position.y);
		}

		return c;
	}

	int SortByPosition(CyclingEditorObject a, CyclingEditorObject b)
	{
		int c = (int)(a.transform.localPosition.x - b.transform.localPosition.x);
		if (c == 0) {
			c = (int)(a.transform.localPosition.y - b.transform.localPosition.y);
		}
		
		return c;
	}

	public Camera GetCamera()
	{
		return mCamera;
	}

	public CyclingEditorObject CreateHeart(CyclingStageHeartData.HeartType heartType = CyclingStageHeartData.HeartType.Normal)
	{
		var heartObject = new GameObject("Heart");
		heartObject.transform.parent = world;
		var o = heartObject.AddComponent<CyclingEditorHeart> ();
		var data = new CyclingStageHeartData ();
		data.type = heartType;
		data.position = Vector2.zero;
		o.Setup (data, atlas);
		return o;
	}
	
	public CyclingEditorObject CreatePlatform()
	{
		var platformObject = new GameObject("Platform");
		platformObject.transform.parent = world;
		var o = platformObject.AddComponent<CyclingEditorPlatform> ();
		var data = new CyclingPlatformData ();
		data.position = Vector2.zero;
		data.platformType = CyclingPlatformData.PlatformType.Middle;
		// A new platform is four cells wide and Middle height. From the origin it ends at (0, 21),
		// since its 5-cell height is odd and its 4-cell width is even.
		data.width = 4 * CyclingEditorObject.gridUnit;
		o.Setup (data, atlas);
		return o;
	}

	public CyclingEditorThing CreateThing(CyclingThingData.Type type = CyclingThingData.Type.Obstacle)
	{
		var thingObject = new GameObject("Thing");
		thingObject.transform.parent = world;
		var o = thingObject.AddComponent<CyclingEditorThing> ();
		var data = new CyclingThingData ();
		data.position = Vector2.zero;
		data.type = type;
		o.Setup (data, atlas);
		return o;
	}
}
