// Stand-in for the game engine's player loop and services: the host that runs frames (Host), Time,
// coroutines, messages, Input, Screen, GUI, GUITexture, textures, sound, lights, renderers,
// cameras, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part, driven by the program that hosts the scripts: it loads the level, runs
	/// frames with the input it is given, and records the screen and what happened.
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, double when)> doomed = new List<(Object, double)>();
		class Routine { public MonoBehaviour owner; public IEnumerator it; public double until; public int frame; }
		static List<Routine> routines = new List<Routine>();
		static Action level;
		static bool loading, reload;

		/// <summary>What OnGUI drew in the last frame, and each GUITexture on the screen.</summary>
		public static List<string> screen = new List<string>();
		/// <summary>Sounds started, objects made and destroyed, and errors, in order.</summary>
		public static List<string> events = new List<string>();
		public static bool quit;

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.live).ToList();
		internal static void Note(string what) => events.Add(what);

		/// <summary>Clears the scene and builds level 0 with the builder given, as loading it does.</summary>
		public static void Load(Action build)
		{
			level = build;
			foreach (var g in objects) g.destroyed = true;
			objects.Clear(); doomed.Clear(); routines.Clear(); screen.Clear();
			Time.t = 0; Time.frameCount = 0; Time.timeScale = 1; quit = false;
			Random.rng = new System.Random(1);
			Physics.Clear();
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (var g in objects.ToList()) Wake(g);
		}

		/// <summary>Marks an object and its children as a prefab: held out of play, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			foreach (var k in g.transform.kids) Prefab(k.gameObject);
			return g;
		}

		/// <summary>Runs one frame with these buttons and keys held, these axes, and a click on the screen.</summary>
		public static void Frame(IEnumerable<string> held, IDictionary<string, float> axes, (float x, float y)? click)
		{
			Input.prev = Input.held;
			Input.held = new HashSet<string>(held);
			Input.axes = new Dictionary<string, float>(axes);
			Input.click = click;
			// Each frame advances time by exactly 0.02 s times timeScale and runs FixedUpdate at
			// most once, whereas Unity takes frame time from the real clock and may run
			// FixedUpdate zero or several times a frame.
			Time.t += 0.02 * Time.timeScale;
			Time.frameCount++;
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			foreach (var r in routines.ToList())
				if (!r.owner.gameObject.live || r.owner.destroyed) routines.Remove(r);
				else if (Time.frameCount > r.frame && Time.t + 1e-4 >= r.until) Step(r);
			Each("LateUpdate");
			ParticleEmitter.StepAll();
			screen.Clear();
			Each("OnGUI");
			foreach (var t in Behaviours<GUITexture>())
				screen.Add($"GUITexture {t.name} {t.color} inset {t.pixelInset}");
			foreach (var d in doomed.ToList())
				if (Time.t + 1e-4 >= d.when)
				{
					doomed.Remove(d);
					Kill(d.obj, true);
				}
			if (reload) { reload = false; Load(level); }
		}

		internal static void LoadLevel() => reload = true;

		static void Kill(Object o, bool log)
		{
			if (!o) return;
			o.destroyed = true;
			if (o is Component c) { c.gameObject.comps.Remove(c); return; }
			var g = (GameObject)o;
			if (log) Note("destroyed " + g.name + " at " + g.transform.position);
			g.transform.parent?.kids.Remove(g.transform);
			objects.Remove(g);
			foreach (var k in g.transform.kids.ToList()) Kill(k.gameObject, false);
		}

		static IEnumerable<T> Behaviours<T>() where T : Behaviour =>
			Live().SelectMany(g => g.comps.OfType<T>()).Where(b => b.enabled).ToList();

		// Calls a frame message on every enabled behaviour of the active objects, after Awake and
		// Start for those that have not had them.
		static void Each(string message)
		{
			foreach (var b in Behaviours<MonoBehaviour>())
				if (!b.started && b.gameObject.live && b.enabled)
				{
					Wake(b.gameObject);
					b.started = true;
					Call(b, "Start", null, false);
				}
			foreach (var b in Behaviours<MonoBehaviour>())
				if (b.started && b.gameObject.live && b.enabled && !b.destroyed)
					Call(b, message, null, false);
		}

		/// <summary>Awake for each behaviour of this object and its children that is in play and has not had it.</summary>
		internal static void Wake(GameObject g)
		{
			if (loading || !g.live) return;
			foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null, false);
				}
			foreach (var k in g.transform.kids.ToList()) Wake(k.gameObject);
		}

		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		static MethodInfo Method(System.Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		// Calls the named method if the behaviour has it; a returned IEnumerator runs as a coroutine.
		static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			var m = Method(b.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0]
				: hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) ? new[] { value }
				: null;
			if (args == null)
				Debug.LogError($"SendMessage {name}: {b.GetType().Name}.{name} takes {ps[0].ParameterType.Name}, not {value?.GetType().Name ?? "nothing"}");
			else
				try
				{
					if (m.Invoke(b, args) is IEnumerator e) Run(b, e);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError($"{e.InnerException.GetType().Name} in {b.GetType().Name}.{name}: {e.InnerException.Message}");
				}
			return true;
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, bool require, bool upwards = false)
		{
			bool found = false;
			for (var t = g.transform; t; t = upwards ? t.parent : null)
				if (t.gameObject.live)
					foreach (var b in t.gameObject.comps.OfType<MonoBehaviour>().ToList())
						found |= Call(b, name, value, hasValue);
			if (!found && require) Debug.LogError($"SendMessage {name} has no receiver!");
		}

		internal static void Run(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more = false;
			try { more = r.it.MoveNext(); }
			catch (Exception e) { Debug.LogError($"{e.GetType().Name} in {r.owner.GetType().Name} coroutine: {e.Message}"); }
			if (!more) { routines.Remove(r); return; }
			r.until = Time.t + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = Time.frameCount;
		}

		internal static void Quit()
		{
			foreach (var b in Live().SelectMany(g => g.comps.OfType<MonoBehaviour>()))
				Call(b, "OnApplicationQuit", null, false);
			quit = true;
		}
	}

	public static class Time
	{
		internal static double t;
		public static float time => (float)t;
		/// <summary>
		/// Fixed at 0.02 s times timeScale, unlike Unity, where deltaTime is the real length of the
		/// last frame.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
		public static int frameCount;
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static (float x, float y)? click;
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !prev.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && prev.Contains(buttonName);
		public static bool GetKey(string name) => GetButton(name);
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		/// <summary>
		/// Unity reads the physical key; this stub matches the KeyCode's enum name against the held
		/// tokens, so the token Alpha1 presses Alpha1.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
		/// <summary>
		/// Unity reads the mouse button itself; this stub treats button 0 as the held name Fire1,
		/// button 1 as Fire2, and so on.
		/// </summary>
		public static bool GetMouseButton(int button) => GetButton("Fire" + (button + 1));
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static void ResetInputAxes()
		{
			held = new HashSet<string>();
			prev = new HashSet<string>();
			axes.Clear();
			click = null;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Always 800 by 600 here, while Unity reports the real screen or window size.
		/// </summary>
		public static int width => 800;
		public static int height => 600;
		public static bool lockCursor;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop }

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		static void Draw(string what, Rect r) => Host.screen.Add($"{what} {r}");
		public static void Box(Rect position, GUIContent content) => Draw($"Box \"{content.text}\"", position);
		public static void Label(Rect position, GUIContent content) => Draw($"Label \"{content.text}\"", position);
		public static void Label(Rect position, Texture image) => Draw("Label " + image.name, position);
		public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => Draw("Texture " + image.name, position);
		public static bool Button(Rect position, GUIContent content)
		{
			Draw($"Button \"{content.text}\"", position);
			return Input.click is var (x, y) && x >= position.x && x < position.x + position.width
				&& y >= position.y && y < position.y + position.height;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUITexture : Behaviour
	{
		public Color color;
		public Rect pixelInset;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		double end = -1;
		public bool isPlaying => loop ? end >= 0 : Time.t < end;
		public void Play()
		{
			end = Time.t + (clip ? clip.length : 0);
			Heard(clip);
		}
		public void Stop() => end = -1;
		public void PlayOneShot(AudioClip clip) => Heard(clip);
		void Heard(AudioClip c) => Host.Note($"sound {(c ? c.name : "none")} ({name})");
	}

	public class AudioListener : Behaviour { }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
	}

	public enum RuntimePlatform { OSXWebPlayer, WindowsWebPlayer, WindowsPlayer }

	public static class Application
	{
		/// <summary>
		/// Always WindowsPlayer here, whatever the program runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		/// <summary>
		/// The index is ignored: the stub rebuilds the one level given to Host.Load once the
		/// current frame ends, while Unity loads the level with that index.
		/// </summary>
		public static void LoadLevel(int index) => Host.LoadLevel();
		public static void Quit() => Host.Quit();
	}

	public static class Debug
	{
		public static void LogError(object message) => Host.Note("error: " + message);
		/// <summary>
		/// Empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
