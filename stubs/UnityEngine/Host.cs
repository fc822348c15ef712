// A stand-in for the Unity engine (not Unity's code): the frame loop, messages, coroutines, scenes, time, input,
// saved ints and the GUI as text. Host is what the program that plays Unity's part drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		// what the host sets: the scenes by name, the keys pressed this frame, the axes held, the button clicked
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static HashSet<string> keys = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string click;
		// what it reads: the boxes and buttons drawn this frame, and whether the game quit
		public static List<string> gui = new List<string>();
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static string level;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float at;
			public int frame;
		}

		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			Physics.contacts.Clear();
			level = null;
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
		}

		// the live components of a type, in the order their objects were made
		public static T[] Live<T>() {
			return objects.Where(g => g.Live).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		// one frame of 1/60 s: Start, FixedUpdate, physics, Update, coroutines, OnGUI, then destroys and level loads
		public static void Frame() {
			Time.deltaTime = Time.timeScale / 60;
			Time.time += Time.deltaTime;
			frame++;
			for (MonoBehaviour[] theNew; (theNew = Live<MonoBehaviour>().Where(b => !b.started).ToArray()).Length > 0; )
				foreach (MonoBehaviour theBehaviour in theNew) {
					theBehaviour.started = true;
					Call(theBehaviour, "Start");
				}
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (Routine theRoutine in routines.ToArray())
				if (!theRoutine.owner)
					routines.Remove(theRoutine);
				else if (frame > theRoutine.frame && Time.time >= theRoutine.at) {
					routines.Remove(theRoutine);
					Resume(theRoutine);
				}
			gui.Clear();
			Each("OnGUI");
			Sweep();
			if (level != null) {
				string theLevel = level;
				level = null;
				foreach (GameObject theObject in objects.ToArray())
					if (theObject.transform.parent == null && !theObject.keep)
						Kill(theObject);
				Sweep();
				scenes[theLevel]();
			}
			keys.Clear();
			click = null;
		}

		static void Each(string aMessage) {
			foreach (MonoBehaviour theBehaviour in Live<MonoBehaviour>())
				if (theBehaviour.started && theBehaviour.enabled)
					Call(theBehaviour, aMessage);
		}

		static void Sweep() {
			for (int n = 0; n < doomed.Count; n++)
				Kill(doomed[n] as GameObject);
			doomed.Clear();
		}

		static void Kill(GameObject aObject) {
			if (!aObject)
				return;
			foreach (Transform theChild in aObject.transform.children.ToArray())
				Kill(theChild.gameObject);
			if (aObject.Live)
				foreach (MonoBehaviour theBehaviour in aObject.components.OfType<MonoBehaviour>().ToArray())
					Call(theBehaviour, "OnDestroy");
			aObject.transform.parent = null;
			aObject.components.ForEach(c => c.destroyed = true);
			aObject.destroyed = true;
			objects.Remove(aObject);
		}

		// calls the method of that name, whatever its access, with the argument if it takes one
		internal static void Call(MonoBehaviour aTarget, string aMessage, object aArgument = null) {
			var theKey = (aTarget.GetType(), aMessage);
			if (!methods.TryGetValue(theKey, out MethodInfo theMethod))
				methods[theKey] = theMethod = theKey.Item1.GetMethod(aMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			theMethod?.Invoke(aTarget, BindingFlags.DoNotWrapExceptions, null, theMethod.GetParameters().Length == 0 ? null : new[] { aArgument }, null);
		}

		internal static void Send(GameObject aTarget, string aMessage, object aArgument) {
			foreach (MonoBehaviour theBehaviour in aTarget.components.OfType<MonoBehaviour>().ToArray())
				Call(theBehaviour, aMessage, aArgument);
		}

		// runs to the first yield at once; then WaitForSeconds resumes after that much scaled time, null next frame
		internal static void Run(MonoBehaviour aOwner, IEnumerator aSteps) {
			Resume(new Routine { owner = aOwner, steps = aSteps });
		}

		static void Resume(Routine aRoutine) {
			if (!aRoutine.steps.MoveNext())
				return;
			aRoutine.at = Time.time + ((aRoutine.steps.Current as WaitForSeconds)?.seconds ?? 0);
			aRoutine.frame = frame;
			routines.Add(aRoutine);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float aSeconds) {
			seconds = aSeconds;
		}
	}

	public static class Time {
		public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
	}

	public static class Input {
		public static bool GetKeyDown(string aName) => Host.keys.Contains(aName);

		public static bool GetButtonDown(string aName) => Host.keys.Contains(aName);

		public static float GetAxisRaw(string aName) => Host.axes.GetValueOrDefault(aName);
	}

	public static class Application {
		public static void LoadLevel(string aName) {
			Host.level = aName;
		}

		public static void Quit() {
			Host.quit = true;
		}
	}

	// ints by key, in a small file in the working directory, so that they last from one run to the next
	public static class PlayerPrefs {
		const string thePath = "playerprefs.txt";

		static Dictionary<string, int> Read() {
			return File.Exists(thePath) ? File.ReadLines(thePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string aKey) {
			return Read().GetValueOrDefault(aKey);
		}

		public static void SetInt(string aKey, int aValue) {
			Dictionary<string, int> theInts = Read();
			theInts[aKey] = aValue;
			File.WriteAllLines(thePath, theInts.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Screen {
		public static int width => 640;
		public static int height => 480;
	}

	public static class Debug {
		public static void Log(object aMessage) {
			Console.Error.WriteLine(aMessage);
		}
	}

	public class GUISkin : Object {
	}

	// boxes and buttons are recorded by their text; skins and layout change nothing
	public static class GUI {
		public static GUISkin skin;

		public static void Box(Rect aRect, string aText) {
			Host.gui.Add(aText);
		}
	}

	public static class GUILayout {
		public static void BeginArea(Rect aRect) {
		}

		public static void EndArea() {
		}

		public static void BeginHorizontal() {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical() {
		}

		public static void EndVertical() {
		}

		public static void FlexibleSpace() {
		}

		public static void Box(string aText) {
			Host.gui.Add(aText);
		}

		public static bool Button(string aText) {
			Host.gui.Add("[" + aText + "]");
			return Host.click == aText;
		}
	}
}
