// Stand-in for Unity's objects and components: GameObject, Transform (with parenting), Rigidbody (no
// physics engine: it moves by its velocity; the host reports contacts), Collider, Camera, AudioSource
// (logs instead of playing) and the assets that src names. Only what src calls and what the host needs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// Clones a GameObject with copies of all its components into the running scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only the components are copied, not child objects, and an original that is not a
			// GameObject throws InvalidCastException. Unity clones the whole hierarchy and accepts
			// any Object.
			GameObject source = (GameObject)original, go = Engine.Add(source.name + "(Clone)");
			foreach (Component c in source.components)
				if (!(c is Transform)) go.components.Add(c.CloneInto(go));
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public static void Destroy(Object o) {
			// Destruction takes effect at once and leaves child objects in Engine.objects, unlike
			// Unity, which destroys at the end of the frame and takes the children with it.
			o.destroyed = true;
			GameObject go = o as GameObject;
			if (go == null) return;
			foreach (Component c in go.components) c.destroyed = true;
			Engine.objects.Remove(go);
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() { T c = new T(); c.gameObject = this; components.Add(c); return c; }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }
		public void SetActive(bool value) { active = value; }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		internal virtual Component CloneInto(GameObject go) { Component c = (Component)MemberwiseClone(); c.gameObject = go; return c; }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { StartCoroutine(Later(methodName, time)); }
		IEnumerator Later(string methodName, float time) {
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}
		internal override Component CloneInto(GameObject go) { MonoBehaviour c = (MonoBehaviour)base.CloneInto(go); c.started = false; return c; }
	}

	public class Transform : Component {
		/// <summary>
		/// Assigning this field keeps localPosition and localRotation, so the world pose shifts
		/// with the new parent. Unity's parent setter keeps the world pose instead.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag;
		public bool freezeRotation;
		Vector3 force;
		public void AddForce(Vector3 f) { force = force + f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		internal void Step(float dt) {
			// No gravity is applied, unlike Unity, where a rigidbody falls by default.
			velocity = (velocity + force * (dt / mass)) * Mathf.Max(0, 1 - drag * dt);
			force = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public Collider collider;
		public Collision(Collider collider) { this.collider = collider; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Camera : Component {
		public static Camera main { get { return Engine.objects.FindAll(o => o.activeInHierarchy).ConvertAll(o => o.GetComponent<Camera>()).Find(c => c); } }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
		public void Stop() { Debug.Log("sound stopped"); }
	}

	public class AudioClip : Object { }

	public class Texture : Object {
		public int width, height;
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
