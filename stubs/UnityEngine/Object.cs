// A stand-in for the Unity engine (not Unity's code): objects, components and transforms as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object aObject) {
			return !ReferenceEquals(aObject, null) && !aObject.destroyed;
		}

		public static bool operator ==(Object aLeft, Object aRight) {
			bool theLeft = aLeft, theRight = aRight;
			return theLeft || theRight ? ReferenceEquals(aLeft, aRight) : true;
		}

		public static bool operator !=(Object aLeft, Object aRight) {
			return !(aLeft == aRight);
		}

		public override string ToString() {
			return name;
		}

		// copies the object with its children and components; references inside the copied tree point at the copy
		public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation) {
			var theMap = new Dictionary<Object, Object>();
			GameObject theClone = Clone(aOriginal as GameObject ?? ((Component)aOriginal).gameObject, null, theMap);
			foreach (Component theComponent in theMap.Values.OfType<Component>())
				for (Type theType = theComponent.GetType(); theType != typeof(Object); theType = theType.BaseType)
					foreach (FieldInfo theField in theType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						theField.SetValue(theComponent, Remap(theField.GetValue(theComponent), theMap));
			theClone.transform.position = aPosition;
			theClone.transform.rotation = aRotation;
			foreach (MonoBehaviour theBehaviour in theMap.Values.OfType<MonoBehaviour>())
				Host.Call(theBehaviour, "Awake");
			return theMap[aOriginal];
		}

		static GameObject Clone(GameObject aSource, Transform aParent, Dictionary<Object, Object> aMap) {
			var theClone = new GameObject(aSource.name);
			aMap[aSource] = theClone;
			aMap[aSource.transform] = theClone.transform;
			theClone.transform.Copy(aSource.transform, aParent);
			foreach (Component theComponent in aSource.components.Skip(1)) {
				var theCopy = (Component)theComponent.MemberwiseClone();
				if (theCopy is MonoBehaviour theBehaviour)
					theBehaviour.started = false;
				theClone.components.Add(theCopy);
				aMap[theComponent] = theCopy;
			}
			foreach (Transform theChild in aSource.transform.children)
				Clone(theChild.gameObject, theClone.transform, aMap);
			return theClone;
		}

		/// <summary>
		/// Only Object references and arrays of them get new values here; any other array or list
		/// field is shared between copy and original, whereas Unity gives the copy its own
		/// serialized arrays and lists.
		/// </summary>
		static object Remap(object aValue, Dictionary<Object, Object> aMap) {
			if (aValue is Object theObject)
				return aMap.GetValueOrDefault(theObject, theObject);
			if (!(aValue is Object[] theArray))
				return aValue;
			theArray = (Object[])theArray.Clone();
			for (int n = 0; n < theArray.Length; n++)
				theArray[n] = (Object)Remap(theArray[n], aMap);
			return theArray;
		}

		// removes the object and its children at the end of the frame
		public static void Destroy(Object aObject) {
			// A destroyed component is never removed in this stub, as the host's sweep only kills
			// GameObjects; Unity removes that component alone.
			Host.doomed.Add(aObject);
		}

		/// <summary>
		/// A Component passed here throws on the cast in this stub, while Unity keeps that
		/// component's GameObject and its hierarchy.
		/// </summary>
		public static void DontDestroyOnLoad(Object aObject) {
			((GameObject)aObject).keep = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;
		// a template kept out of the scene: never woken, started, updated or touched by physics
		public bool isPrefab;

		public GameObject(string aName) {
			name = aName;
			components.Add(new Transform { go = this });
			Host.objects.Add(this);
		}

		internal bool Live => !destroyed && !transform.Root().gameObject.isPrefab;

		public Transform transform => (Transform)components[0];

		public GameObject gameObject => this;

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public Renderer renderer => GetComponent<Renderer>();

		public Component GetComponent(Type aType) {
			return components.FirstOrDefault(aType.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component AddComponent(string aName) {
			return AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + aName));
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type aType) {
			var theComponent = (Component)Activator.CreateInstance(aType);
			theComponent.go = this;
			components.Add(theComponent);
			if (Live && theComponent is MonoBehaviour theBehaviour)
				Host.Call(theBehaviour, "Awake");
			return theComponent;
		}

		public void SendMessage(string aName) {
			Host.Send(this, aName, null);
		}
	}

	public class Component : Object {
		internal GameObject go;

		public override string name => go.name;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public Collider collider => GetComponent<Collider>();

		public Component GetComponent(Type aType) {
			return go.GetComponent(aType);
		}

		public T GetComponent<T>() where T : Component {
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return transform.Tree().SelectMany(t => t.go.components).OfType<T>().ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator aRoutine) {
			Host.Run(this, aRoutine);
		}

		public void StartCoroutine_Auto(IEnumerator aRoutine) {
			Host.Run(this, aRoutine);
		}
	}

	// position and rotation are world values; a child keeps its local ones under its parent
	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform up;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			// Parent scale is ignored in this stub; in Unity a child's world position is also
			// scaled by its parents' localScale.
			get => up ? up.position + up.rotation * localPosition : localPosition;
			set => localPosition = up ? Quaternion.Inverse(up.rotation) * (value - up.position) : value;
		}

		public Quaternion rotation {
			get => up ? up.rotation * localRotation : localRotation;
			set => localRotation = up ? Quaternion.Inverse(up.rotation) * value : value;
		}

		public Transform parent {
			get => up;
			set {
				Vector3 thePosition = position;
				Quaternion theRotation = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = thePosition;
				rotation = theRotation;
			}
		}

		public void Rotate(Vector3 aEulerAngles) {
			localRotation = localRotation * Quaternion.Euler(aEulerAngles);
		}

		public void LookAt(Vector3 aTarget) {
			Vector3 theWay = aTarget - position;
			float theFlat = (float)Math.Sqrt(theWay.x * theWay.x + theWay.z * theWay.z);
			rotation = Quaternion.Euler(new Vector3(-(float)Math.Atan2(theWay.y, theFlat), (float)Math.Atan2(theWay.x, theWay.z), 0) * (180 / (float)Math.PI));
		}

		public Vector3 TransformDirection(Vector3 aDirection) {
			return rotation * aDirection;
		}

		internal void Copy(Transform aSource, Transform aParent) {
			localPosition = aSource.localPosition;
			localRotation = aSource.localRotation;
			localScale = aSource.localScale;
			up = aParent;
			up?.children.Add(this);
		}

		internal Transform Root() {
			return up ? up.Root() : this;
		}

		internal IEnumerable<Transform> Tree() {
			return children.SelectMany(c => c.Tree()).Prepend(this);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The required type is ignored in this stub, while Unity adds the required component when
		/// the script is added.
		/// </summary>
		public RequireComponent(Type aType) {
		}
	}
}
