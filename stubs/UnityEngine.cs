// Unity engine: a plain stand-in, not a rebuild, with only the members that the game's scripts, the
// example and the tests call. PlayerLoop.Frame runs one frame of the scene's objects; velocity moves
// bodies (no gravity, no collisions), sounds and Debug.Log go to the console, PlayerPrefs stay in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Unity delays destruction to the end of the frame; this stub destroys at once, so
		/// OnDestroy runs and Find loses the object before the call returns.
		/// </summary>
		public static void Destroy (Object obj) { obj.Destroyed (); }
		public static void DontDestroyOnLoad (Object obj) { }
		internal virtual void Destroyed () { destroyed = true; }

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
	}
#pragma warning restore 660, 661

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		/// <summary>
		/// Unity's Find returns only active objects; this stub also returns inactive ones, such as
		/// the hidden menus.
		/// </summary>
		public static GameObject Find (string name) { return all.Find (o => o.name == name); }
		public void SetActive (bool value) { activeSelf = value; }
		public bool CompareTag (string value) { return tag == value; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T AddComponent<T> () where T : Component, new ()
		{
			// Unity runs Awake inside AddComponent on an active object; here Awake and Start wait
			// for the next PlayerLoop.Frame.
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		/// <summary>Calls the method of that name, public or private, on each component that has it.</summary>
		public void SendMessage (string method, object value = null)
		{
			// Unity reports an error when no component has the method; this stub then does
			// nothing.
			foreach (Component component in components.ToArray ()) {
				component.Call (method, value);
			}
		}

		internal override void Destroyed ()
		{
			all.Remove (this);
			foreach (Component component in components.ToArray ()) {
				component.Destroyed ();
			}
			base.Destroyed ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, begun;

		public Transform transform { get { return gameObject.transform; } }
		public bool CompareTag (string value) { return gameObject.CompareTag (value); }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		internal void Call (string method, object value = null)
		{
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null && !destroyed) {
				info.Invoke (this, value == null ? null : new [] { value });
			}
		}

		internal override void Destroyed ()
		{
			Call ("OnDestroy");
			gameObject.components.Remove (this);
			base.Destroyed ();
		}
	}

	public class MonoBehaviour : Component
	{
		class Timer { public string method; public IEnumerator routine; public float due, repeat; }
		List<Timer> timers = new List<Timer> ();

		public void Invoke (string method, float delay) { InvokeRepeating (method, delay, -1); }
		public void InvokeRepeating (string method, float delay, float rate) { timers.Add (new Timer { method = method, due = Time.time + delay, repeat = rate }); }
		public void CancelInvoke () { timers.RemoveAll (t => t.method != null); }
		public void StartCoroutine (IEnumerator routine) { Resume (new Timer { routine = routine }); }

		// A coroutine runs to its next yield: WaitForSeconds, or anything else for the next frame.
		void Resume (Timer timer)
		{
			if (timer.routine.MoveNext ()) {
				WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
				timer.due = Time.time + (wait == null ? 0 : wait.seconds);
				timers.Add (timer);
			}
		}

		internal void RunTimers ()
		{
			foreach (Timer timer in timers.ToArray ()) {
				if (timer.due > Time.time || !timers.Remove (timer)) {
					continue;
				}
				if (timer.routine != null) {
					Resume (timer);
				} else {
					if (timer.repeat >= 0) {
						timer.due += timer.repeat;
						timers.Add (timer);
					}
					Call (timer.method);
				}
			}
		}

		internal override void Destroyed ()
		{
			base.Destroyed ();
			timers.Clear ();
		}
	}

	/// <summary>What the Unity host does each frame, for the example and the tests.</summary>
	public static class PlayerLoop
	{
		static List<Action> later = new List<Action> ();

		/// <summary>Runs action at the end of the next frame.</summary>
		internal static void Later (Action action) { later.Add (action); }

		public static void Clear ()
		{
			foreach (GameObject o in GameObject.all.ToArray ()) {
				Object.Destroy (o);
			}
		}

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Component[] components = GameObject.all.Where (o => o.activeSelf).SelectMany (o => o.components).ToArray ();
			foreach (Component c in components.Where (c => !c.awoken)) {
				c.awoken = true;
				c.Call ("Awake");
			}
			foreach (Component c in components.Where (c => !c.begun)) {
				c.begun = true;
				c.Call ("Start");
			}
			// Unity runs FixedUpdate on its own fixed timestep, possibly several times or not at
			// all in a frame; here it runs exactly once per frame, with the frame's deltaTime.
			Each (components, "FixedUpdate");
			foreach (Rigidbody2D body in components.OfType<Rigidbody2D> ()) {
				body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
			}
			Each (components, "Update");
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ()) {
				m.RunTimers ();
			}
			Action[] due = later.ToArray ();
			later.Clear ();
			foreach (Action action in due) {
				action ();
			}
		}

		static void Each (Component[] components, string method)
		{
			foreach (Component c in components.Where (c => c.gameObject.activeSelf)) {
				c.Call (method);
			}
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static float Distance (Vector2 a, Vector2 b) { return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
		/// <summary>
		/// Unity prints z as well; this stub prints only x and y.
		/// </summary>
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 angles;

		/// <summary>Angles are kept between 0 and 360 degrees.</summary>
		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3 (value.x, value.y, (value.z % 360 + 360) % 360); }
		}
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Collider2D : Component { }
	public class RectTransform : Component { }
	public class Rigidbody2D : Component { public Vector2 velocity; }

	/// <summary>The device's speaker: each sound that it starts is a line on the console.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool mute;
		public void Play () { PlayOneShot (clip); }
		public void Stop () { }
		public void PlayOneShot (AudioClip sound)
		{
			if (!mute && sound != null) {
				Console.WriteLine ("sound: " + sound.name);
			}
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public bool flipX;

		/// <summary>Whether the object lies inside Camera.main's view.</summary>
		public bool isVisible {
			get {
				Camera camera = Camera.main;
				Vector3 d = transform.position - camera.transform.position;
				return Math.Abs (d.y) <= camera.orthographicSize && Math.Abs (d.x) <= camera.orthographicSize * camera.aspect;
			}
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5, aspect = 16 / 9f;
		/// <summary>
		/// Unity's main camera is the first enabled camera tagged MainCamera; this stub takes the
		/// first object with any Camera, whatever its tag.
		/// </summary>
		public static Camera main { get { return GameObject.all.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); } }
	}

	public static class RectTransformUtility
	{
		/// <summary>Screen points are taken as local points around the rectangle's position.</summary>
		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera camera, out Vector2 localPoint)
		{
			// Unity maps the point through the camera, pivot and scale, and can return false; this
			// stub only subtracts the position and always returns true.
			localPoint = new Vector2 (screenPoint.x - rect.transform.position.x, screenPoint.y - rect.transform.position.y);
			return true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, time;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
	}

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static int GetInt (string key) { return ints.GetValueOrDefault (key); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Camera pressEventCamera;
	}

	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
}
