// Plain stand-in for the Unity engine: assets (Resources, textures, text, sound) and the built-in components.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	// Reads <app folder>/Resources: .txt/.csv/.json a TextAsset, .png a Texture2D, .prefab an empty inactive GameObject, .wav/.ogg an AudioClip.
	public static class Resources {
		static readonly string[] exts = { ".txt", ".csv", ".json", ".png", ".prefab", ".wav", ".ogg" };
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			string full = Path.Combine(Root, path);
			foreach (var ext in exts)
				if (File.Exists(full + ext)) {
					var o = Asset(full + ext);
					if (type.IsInstanceOfType(o)) return o;
				}
			return null;
		}

		public static Object[] LoadAll(string path, Type type) {
			var found = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return found.ToArray();
			var files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (var f in files)
				if (Array.IndexOf(exts, Path.GetExtension(f)) >= 0) {
					var o = Asset(f);
					if (type.IsInstanceOfType(o)) found.Add(o);
				}
			return found.ToArray();
		}

		static Object Asset(string file) {
			Object o;
			if (cache.TryGetValue(file, out o) && o != null) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file)) {
				case ".png": o = new Texture2D(2, 2); break;
				case ".prefab": var go = new GameObject(name); go.SetActive(false); o = go; break;
				case ".wav": case ".ogg": o = new AudioClip(); break;
				default: o = new TextAsset(File.ReadAllText(file)); break;
			}
			o.name = name;
			return cache[file] = o;
		}
	}

	public class TextAsset : Object {
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 = 3 }

	// No pixels: a screenshot reads nothing.
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class RenderTexture : Texture { }

	public class Font : Object {
		public Font(string name) { this.name = name; }
	}

	public class Material : Object {
		internal Renderer owner;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class AudioClip : Object { }

	public class Renderer : Component {
		internal Material mat;
		public bool enabled = true;
		// Like the engine, `material` gives this renderer its own copy (so clones don't share one).
		public Material material {
			get {
				if (mat == null || (object)mat.owner != this) mat = new Material(mat ?? new Material()) { owner = this };
				return mat;
			}
			set { mat = value; if (value != null) value.owner = this; }
		}
	}

	public class TrailRenderer : Renderer {
		public float time = 5f;
	}

	// A trigger of `size`: see Host.Triggers.
	public class Collider : Component {
		public bool enabled = true;
		public float size;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity;
		public void AddForce(Vector3 force) { velocity += force * 0.02f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		internal void Step() {
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * 0.02f;
			transform.localPosition += velocity * 0.02f;
		}
	}

	public class Camera : Behaviour { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// A clip: its length and the animation event sent to its object at its end, if any.
	public class AnimationClip : Object {
		public float length;
		public string endEvent;
	}

	// Plays its clip (if it has one) for the clip's length, in scaled time; at the end the clip's event is sent to the object.
	public class Animation : Behaviour {
		public AnimationClip clip;
		internal float left;
		public bool isPlaying { get { return left > 0; } }
		public bool Play() { left = clip != null ? clip.length : 0; return clip != null; }
		public bool Play(string animation) { return clip != null && clip.name == animation && Play(); }
		internal void Step(float dt) {
			if (left <= 0 || (left -= dt) > 0) return;
			if (clip.endEvent != null) go.SendMessage(clip.endEvent);
		}
	}
}
