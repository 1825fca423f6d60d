// Stand-in for the Unity engine: the members that the scripts call, and the frame loop that a host drives.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Only objects and components that are active in the hierarchy, as in Unity.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			SceneManager.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		// Calls the method of that name, private ones too, on each script of this object.
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				script.Send(methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			return SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		readonly List<(IEnumerator routine, double end)> routines = new List<(IEnumerator, double)>();

		// Runs the routine to its first yield at once; it goes on after the frames' scripts.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		internal void RunCoroutines()
		{
			var due = routines.Where(r => r.end <= Time.now).ToList();
			routines.RemoveAll(due.Contains);
			due.ForEach(r => StartCoroutine(r.routine));
		}

		internal void Send(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Transform parent;

		public void Rotate(float x, float y, float z)
		{
			localEulerAngles = new Vector3(localEulerAngles.x + x, localEulerAngles.y + y, localEulerAngles.z + z);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Collider : Component
	{
	}

	public class Canvas : Behaviour
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		// Play starts the clip from its beginning, also while it is already playing.
		public void Play()
		{
			Console.WriteLine(gameObject.name + ": sound plays");
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
		// Scaled time since the start, kept in double so that waits end on the frame they should.
		internal static double now;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	// Kept in a key=value file in the working directory, so progress outlives a run.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> values = File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return values.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Environment.Exit(0);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}
	}

	// The host's part of the player loop: one call runs one frame of the given real time.
	public static class Engine
	{
		public static void Frame(float seconds)
		{
			SceneManager.LoadPending();
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			var scripts = Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.awake))
			{
				script.awake = true;
				script.Send("Awake");
			}
			foreach (MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				script.Send("Start");
			}
			scripts.ForEach(s => s.Send("Update"));
			scripts.ForEach(s => s.RunCoroutines());
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public Action onClick;

		public void Click()
		{
			if (enabled && gameObject.activeInHierarchy)
			{
				onClick?.Invoke();
			}
		}
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	// The build list is registered by the host; a load takes effect at the start of the next frame.
	public static class SceneManager
	{
		static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
		static int active = -1, pending = -1;
		internal static List<GameObject> objects = new List<GameObject>();

		public static void AddToBuild(string name, Action build)
		{
			buildList.Add((name, build));
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			pending = buildList.FindIndex(scene => scene.name == sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = active, name = buildList[active].name };
		}

		internal static void LoadPending()
		{
			if (pending < 0)
			{
				return;
			}
			active = pending;
			pending = -1;
			objects = new List<GameObject>();
			buildList[active].build();
		}
	}
}
