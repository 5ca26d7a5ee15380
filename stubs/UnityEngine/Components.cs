// Stand-in for Unity's engine (the host): renderers, materials, particles, colliders, rigidbodies, cameras, audio and lights (state only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Vector2> offsets = new();


		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material shared;
		/// <summary>
		/// The getter returns the assigned material itself, so every renderer given one material
		/// shares it; in Unity this getter gives each renderer its own copy.
		/// </summary>
		public Material material { get => shared ??= new Material(); set => shared = value; }
	}

	public class LineRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f;
		public Vector3[] positions = new Vector3[2];
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	// An axis-aligned box of `size` world units centred on the object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public void Sleep() => velocity = angularVelocity = Vector3.zero;
		/// <summary>
		/// Radius and the upwards modifier are ignored, and the force goes straight into velocity;
		/// Unity scales it by distance within the radius.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f) =>
			velocity += (transform.position - position).normalized * force;
	}

	// A plain orthographic projection through the camera's transform.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main =>
			Engine.cameras.Find(c => !c.destroyed && c.enabled && c.go.tag == "MainCamera" && c.go.activeInHierarchy);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position + transform.rotation *
			new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

	}

	public class AudioClip : Object { }

	public enum FFTWindow { BlackmanHarris }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		public AudioClip lastOneShot;
		bool playing;

		public bool isPlaying => playing;
		public void Play() => playing = clip;
		public void Stop() { playing = false; time = 0f; }
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastOneShot = clip;
		// There is no audio device: the spectrum is silent.
		public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) => new float[numSamples];
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Font : Object { }
}
