// Stand-in for the Unity engine: renderers, Animator, ParticleSystem, audio, TextMesh, Camera, assets, Gizmos, WWW.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Sprite sprite;
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<int, string> states = new Dictionary<int, string>();
		public void Play(string state, int layer = -1, float normalizedTime = 0) { states[Math.Max(layer, 0)] = state; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { states.TryGetValue(layer, out var s); return new AnimatorStateInfo { state = s }; }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
		public void SetTrigger(string name) { }
		public void SetLayerWeight(int layer, float weight) { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Play(bool withChildren) { }
		public void Stop(bool withChildren) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, unlike Unity, where it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour { }

	public enum TextureFormat { RGBA32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		/// <summary>
		/// Reads only a PNG's size, no pixels; JPG data, which Unity also loads, gives false here.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object { }

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class WWW
	{
		public string error;
		public byte[] bytes = new byte[0];
		public WWW(string url)
		{
			var path = url.StartsWith("file://") ? url.Substring(7) : url;
			// Every non-file URL fails at once here, while Unity fetches it over the network.
			if (url.Contains("://") && !url.StartsWith("file://")) error = "No network: " + url;
			else if (!File.Exists(path)) error = "File not found: " + path;
			else bytes = File.ReadAllBytes(path);
		}
		public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }
		public void Dispose() { }
	}
}
