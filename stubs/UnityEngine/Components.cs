// Stand-in for the Unity engine (a host program that can't be had here): built-in components (animation, particles, renderers, camera, colliders, physics queries, audio); they keep the values set and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	// A clip with no data: a blank clip lasts BlankLength seconds.
	public sealed class AnimationClip : Object
	{
		internal const float BlankLength = 1f;
		public AnimationClip() { length = BlankLength; }
		public float length { get; internal set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		// A clip given curves or events by code lasts until its last key or event; they play as the engine plays them.
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		internal readonly List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>> m_curves = new List<KeyValuePair<string, KeyValuePair<string, AnimationCurve>>>();
		public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events.Clear(); foreach (AnimationEvent e in value) AddEvent(e); } }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); Extend(evt.time); }
		// Transform curves: localPosition/localScale/localEulerAngles .x/.y/.z of the object at the path below the animation's.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_curves.Add(new KeyValuePair<string, KeyValuePair<string, AnimationCurve>>(relativePath, new KeyValuePair<string, AnimationCurve>(propertyName, curve)));
			foreach (Keyframe k in curve.keys) Extend(k.time);
		}
		void Extend(float time) { length = m_events.Count + m_curves.Count == 1 ? time : Math.Max(length, time); }
	}

	public sealed class AnimationEvent
	{
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; } = "";
		public Object objectReferenceParameter { get; set; }
		public string functionName { get; set; } = "";
		public float time { get; set; }
	}

	public sealed class AnimationState
	{
		readonly Animation m_owner;
		internal bool m_playing;
		internal float m_startTime;
		internal float m_sampledTo = -1f;
		float m_speed = 1f;
		internal AnimationState(Animation owner, string name, AnimationClip clip) { m_owner = owner; this.name = name; this.clip = clip; }
		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return m_playing; } set { if (value && !m_playing) { m_playing = true; m_startTime = Time.time; } else if (!value) m_playing = false; } }
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public float speed
		{
			get { return m_speed; }
			set { float t = time; m_speed = value; time = t; }
		}
		public float time
		{
			get { return (Time.time - m_startTime) * m_speed; }
			set { m_startTime = m_speed != 0f ? Time.time - value / m_speed : Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		internal bool Running
		{
			get
			{
				if (!m_playing) return false;
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				// A negative time is a queued clip waiting for the ones before it.
				if (time > length) { m_playing = false; return false; }
				return true;
			}
		}
	}

	// Legacy animation: a clip played by name runs for its length (blank clips for AnimationClip.BlankLength), then stops.
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }

		/// <summary>
		/// Any name makes a state here, with a blank clip if it does not match the default clip. In
		/// Unity an unknown name gives null from the indexer and from GetClip, and makes Play
		/// return false.
		/// </summary>
		AnimationState State(string name, bool create)
		{
			foreach (AnimationState s in m_states) if (s.name == name) return s;
			if (!create) return null;
			AnimationState n = new AnimationState(this, name, clip != null && clip.m_name == name ? clip : new AnimationClip { m_name = name });
			m_states.Add(n);
			return n;
		}
		public AnimationState this[string name] { get { return State(name, true); } }
		public int GetClipCount() { return m_states.Count; }
		public AnimationClip GetClip(string name) { return State(name, true).clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState(this, newName, clip));
		}
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public bool isPlaying { get { return m_states.Any(s => s.Running); } }
		public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.Running; }
		public bool Play() { return clip != null && Play(clip.m_name); }
		public bool Play(string animation)
		{
			if (!m_gameObject.ActiveInHierarchy) return false;
			foreach (AnimationState s in m_states) s.m_playing = false;
			AnimationState st = State(animation, true);
			st.m_playing = true;
			st.time = 0f;
			st.m_sampledTo = -1f;
			if (st.clip.m_events.Count + st.clip.m_curves.Count > 0) s_sampled.Add(this);
			return true;
		}

		// Each frame after Update, as the engine does: a playing clip's curves move their transforms, and each of its
		// events whose time has come is sent to the animation's object (an Animator's state's clip alike).
		internal static readonly HashSet<Behaviour> s_sampled = new HashSet<Behaviour>();
		internal static void SampleAll()
		{
			foreach (Behaviour a in s_sampled.ToArray())
			{
				AnimationState st = a.m_destroyed ? null : a is Animator ? ((Animator)a).m_state : ((Animation)a).m_states.FirstOrDefault(s => s.m_playing && s.clip.m_events.Count + s.clip.m_curves.Count > 0);
				if (st == null) { s_sampled.Remove(a); continue; }
				float t = Math.Min(st.time, st.length);
				foreach (KeyValuePair<string, KeyValuePair<string, AnimationCurve>> c in st.clip.m_curves)
				{
					Transform target = c.Key == "" ? a.transform : a.transform.Find(c.Key);
					if (target == null) continue;
					string[] property = c.Value.Key.Split('.');
					float v = c.Value.Value.Evaluate(t);
					int axis = property[1] == "x" ? 0 : property[1] == "y" ? 1 : 2;
					if (property[0] == "localPosition") { Vector3 p = target.localPosition; p[axis] = v; target.localPosition = p; }
					else if (property[0] == "localScale") { Vector3 p = target.localScale; p[axis] = v; target.localScale = p; }
					else if (property[0] == "localEulerAngles") { Vector3 p = target.localEulerAngles; p[axis] = v; target.localEulerAngles = p; }
				}
				foreach (AnimationEvent e in st.clip.m_events)
					if (e.time > st.m_sampledTo && e.time <= t) a.gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				st.m_sampledTo = t;
				if (t >= st.length) st.m_sampledTo = float.MaxValue;
			}
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			float wait = 0f;
			if (queue == QueueMode.CompleteOthers)
				foreach (AnimationState s in m_states) if (s.Running && s.name != animation) wait = Math.Max(wait, (s.length - s.time) / (s.speed != 0f ? s.speed : 1f));
			AnimationState st = State(animation, true);
			st.m_playing = true;
			st.time = -wait * st.speed;
			return st;
		}
		/// <summary>
		/// Both overloads start the clip at once and ignore fadeLength. Unity blends from the
		/// current clips over the fade time instead, which is 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_states) s.m_playing = false; }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) s.m_playing = false; }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = State(name, false); if (s != null) s.time = 0f; }
		/// <summary>
		/// This does nothing in this stub. Unity applies the current states' poses to their objects
		/// at once.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }
		internal void OnActivated() { if (playAutomatically && clip != null && m_enabled) Play(clip.m_name); }
	}

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	// The controller an Animator plays: its states' clips, named as the states (what the controller asset held).
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
		public AnimationClip[] animationClips { get; private set; }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public string currentState { get; private set; }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		internal AnimationState m_state;
		// The state's clip from the controller plays as a legacy Animation's clip does: its curves and events reach this object.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentState = stateName;
			AnimationClip clip = runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => c.m_name == stateName);
			if (clip == null) return;
			m_state = new AnimationState(null, stateName, clip) { m_playing = true, normalizedTime = normalizedTime };
			Animation.s_sampled.Add(this);
		}
		/// <summary>
		/// These setters ignore their arguments, so no transition ever follows from them. In Unity,
		/// parameters drive the controller's transitions.
		/// </summary>
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
	}

	// Plays for `duration` seconds (looping systems until stopped), then stops; it comes with its renderer, as in Unity.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		bool m_playing, m_paused;
		float m_start;
		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		/// <summary>
		/// This is always 0 here. Unity gives the number of live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		internal bool m_emission = true;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused) return false;
				if (!loop && Time.time - m_start >= duration) m_playing = false;
				return m_playing;
			}
		}
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing && !m_paused; } }
		public float time { get { return m_playing ? Time.time - m_start : 0f; } set { m_start = Time.time - value; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (m_paused) { m_paused = false; m_start = Time.time - m_pausedAt; }
			else if (!isPlaying) m_start = Time.time;
			m_playing = true;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
		}
		float m_pausedAt;
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; m_paused = false; if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (isPlaying) { m_paused = true; m_pausedAt = Time.time - m_start; } if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false); }
		/// <summary>
		/// Clear, Simulate and Emit do nothing in this stub. Unity removes the live particles,
		/// fast-forwards the system by t seconds, and emits count particles, respectively.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		IEnumerable<ParticleSystem> Children() { return m_gameObject.GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
		internal void OnActivated() { if (playOnAwake && !m_playing) Play(false); }

		public struct EmissionModule
		{
			readonly ParticleSystem m_ps;
			internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
			public bool enabled { get { return m_ps.m_emission; } set { m_ps.m_emission = value; } }
		}
	}

	public class Renderer : Component
	{
		Material[] m_materials;
		bool m_enabled = true;
		public bool enabled { get { Check(); return m_enabled; } set { Check(); m_enabled = value; } }
		/// <summary>
		/// Unity gives true only while some camera renders the object. Here it depends only on the
		/// enabled flag and whether the object is active.
		/// </summary>
		public bool isVisible { get { return m_enabled && m_gameObject.ActiveInHierarchy; } }
		public Material sharedMaterial
		{
			get { if (m_materials == null || m_materials.Length == 0) m_materials = new[] { new Material(Shader.Find("Standard")) }; return m_materials[0]; }
			set { if (m_materials == null || m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		/// <summary>
		/// This gives back the shared material itself. Unity hands each renderer its own copy on
		/// first access, so an edit made through this property here reaches every renderer sharing
		/// the material.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] sharedMaterials
		{
			get { if (m_materials == null) { Material m = sharedMaterial; } return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		/// <summary>
		/// This is a zero-size box at the transform's position. Unity's bounds enclose the rendered
		/// geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		// The art the scene file named: a blank sprite.
		public Sprite sprite { get; set; } = new Sprite();
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		public int positionCount
		{
			get { return m_positions.Length; }
			set { Array.Resize(ref m_positions, Math.Max(0, value)); }
		}
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
		public void SetPositions(Vector3[] positions) { m_positions = (Vector3[])positions.Clone(); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { positionCount = count; }
	}

	public sealed class MeshFilter : Component
	{
		/// <summary>
		/// Reading mesh gives the same object as sharedMesh. Unity makes a copy for this filter on
		/// first read, so edits here reach every filter sharing the mesh.
		/// </summary>
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Projection maths for orthographic and perspective cameras; Render draws nothing.
	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.LiveObjects())
					if (g.ActiveInHierarchy && g.tag == "MainCamera") { Camera c = g.GetComponent<Camera>(); if (c != null && c.m_enabled) return c; }
				return null;
			}
		}
		public static Camera current { get { return null; } }
		public static Camera[] allCameras
		{
			get { return Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.m_enabled).ToArray(); }
		}
		public static int allCamerasCount { get { return allCameras.Length; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / Math.Max(1, pixelHeight); } set { m_aspect = value; } }
		public void ResetAspect() { m_aspect = -1f; }
		int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public int pixelWidth { get { return (int)(TargetWidth * rect.width); } }
		public int pixelHeight { get { return (int)(TargetHeight * rect.height); } }
		public Rect pixelRect { get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, pixelWidth, pixelHeight); } }

		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		Vector3 CameraToWorld(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}
		Vector3 WorldToCamera(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = WorldToCamera(position);
			float hh = HalfHeightAt(l.z), hw = hh * aspect;
			if (hh == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3((l.x / hw + 1f) * 0.5f, (l.y / hh + 1f) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z), hw = hh * aspect;
			return CameraToWorld(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - p.x) / Math.Max(1f, p.width), (position.y - p.y) / Math.Max(1f, p.height), position.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / Math.Max(1f, p.width), (position.y - p.y) / Math.Max(1f, p.height), position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(o, transform.rotation * Vector3.forward);
			}
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
		public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }
		public void Render() { }
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { Check(); return m_enabled; } set { Check(); m_enabled = value; } }
		public bool isTrigger { get; set; }
		/// <summary>
		/// The base class gives a zero-size box at the object's position. Only BoxCollider in this
		/// stub gives a box that covers its shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!m_enabled || !m_gameObject.ActiveInHierarchy) return false;
			if (!Intersect(ray, out float d, out Vector3 point) || d > maxDistance) return false;
			hitInfo._collider = this; hitInfo._distance = d; hitInfo._point = point;
			return true;
		}
		/// <summary>
		/// A collider of any other kind than BoxCollider is never hit by a raycast in this stub.
		/// </summary>
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 point) { distance = 0f; point = Vector3.zero; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;
		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
		// Slab test in the box's own space; the distance is measured in world space.
		internal override bool Intersect(Ray ray, out float distance, out Vector3 point)
		{
			distance = 0f; point = Vector3.zero;
			Matrix4x4 w2l = transform.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] - 1e-5f || o[i] > max[i] + 1e-5f) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			float tl = tmin >= 0f ? tmin : 0f;
			point = transform.localToWorldMatrix.MultiplyPoint3x4(o + d * tl);
			distance = Vector3.Distance(ray.origin, point);
			return true;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		internal virtual Vector2 Size { get { return Vector2.zero; } }

		static readonly HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly List<Collider2D> s_all = new List<Collider2D>();
		public Collider2D() { s_all.Add(this); }

		// The two boxes overlap at their objects' positions and scales (rotation is not taken).
		bool Overlaps(Collider2D other)
		{
			Vector3 p = transform.TransformPoint(offset), q = other.transform.TransformPoint(other.offset), s = transform.lossyScale, t = other.transform.lossyScale;
			return Math.Abs(p.x - q.x) * 2 < Math.Abs(Size.x * s.x) + Math.Abs(other.Size.x * t.x) && Math.Abs(p.y - q.y) * 2 < Math.Abs(Size.y * s.y) + Math.Abs(other.Size.y * t.y);
		}

		// Once a frame: two enabled, active 2D colliders, one a trigger, that begin to overlap each get OnTriggerEnter2D with the other.
		internal static void SendTriggers()
		{
			s_all.RemoveAll(c => c.m_destroyed);
			List<Collider2D> all = s_all.Where(c => c.m_gameObject != null && c.enabled && c.gameObject.activeInHierarchy).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (s_touching.Contains((a, b))) continue;
					a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
				}
			s_touching.Clear();
			s_touching.UnionWith(now);
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Engine.FindObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if ((layerMask & (1 << c.m_gameObject.layer)) == 0) continue;
				if (c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			}
			// The hits are sorted nearest first here. Unity gives RaycastAll results in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
		// Layers the project names get user layers (8 and up) in the order first asked, as its settings would give them.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_names.Count >= 32) return -1;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Count ? s_names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	// Keeps the values set; a clip plays for its length (blank clips have none).
	public sealed class AudioSource : Behaviour
	{
		float m_start = float.NegativeInfinity;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get { return isPlaying ? Time.time - m_start : 0f; } set { m_start = Time.time - value; } }
		public bool isPlaying { get { return clip != null && (loop ? m_start > float.NegativeInfinity : Time.time - m_start < clip.length); } }
		public void Play() { m_start = Time.time; }
		/// <summary>
		/// The delay is ignored and the clip starts at once. Unity waits delay samples, counted at
		/// 44.1 kHz.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_start = float.NegativeInfinity; }
		/// <summary>
		/// Pause and UnPause do nothing here, so the clip keeps running by time. Unity halts
		/// playback, and isPlaying turns false until UnPause.
		/// </summary>
		public void Pause() { }
		public void UnPause() { }
		/// <summary>
		/// These calls play nothing and leave isPlaying and time unchanged. Unity plays the clip
		/// once over whatever the source is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
