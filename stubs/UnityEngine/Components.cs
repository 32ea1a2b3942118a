// Stand-in for the Unity engine: the built-in components and assets that the scripts use, and the Android
// plugin bridge, which only prints the calls that the native plugin would get.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>Blank placeholder art: white pixels until the scripts write others.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		Color[] Pixels => pixels ??= Enumerable.Repeat(Color.white, width * height).ToArray();
		public Color[] GetPixels() => (Color[])Pixels.Clone();
		public Color GetPixel(int x, int y) => Pixels[y * width + x];
		public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length != blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: block outside the texture or wrong size");
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, Pixels, (y + j) * width + x, blockWidth);
		}

		public void Apply() { }
	}

	public class AudioClip : Object { }
	public class Font : Object { }
	public class GUIStyle { }
	public class GUISkin { }

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { props = new Dictionary<string, object>(source.props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string prop, Color c) => props[prop] = c;
		public Color GetColor(string prop) => props.TryGetValue(prop, out object c) ? (Color)c : Color.white;
		public void SetTexture(string prop, Texture t) => props[prop] = t;
		public Texture GetTexture(string prop) => props.TryGetValue(prop, out object t) ? (Texture)t : null;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;
		public float volume = 1;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}

	/// <summary>Forces and torques change the velocities, which move and turn the object each frame.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;

		internal void Step(float dt)
		{
			transform.position += velocity * dt;
			transform.rotation = Quaternion.Euler(angularVelocity * dt * Mathf.Rad2Deg) * transform.rotation;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string function;
	}

	public class AnimationClip
	{
		public string name;
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	/// <summary>Plays clips in time; each event sends its function to the object when its time passes.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] AnimationClip playing;
		[NonSerialized] float time;

		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing?.name == name;
		public void Play() => Play(clips.FirstOrDefault()?.name);

		public bool Play(string name)
		{
			playing = clips.FirstOrDefault(c => c.name == name);
			time = 0;
			return playing != null;
		}

		internal void Tick(float dt)
		{
			if (playing == null)
				return;
			AnimationClip clip = playing;
			float from = time;
			time += dt;
			bool done = time >= clip.length;
			if (done)
				playing = null;
			foreach (AnimationEvent e in clip.events)
				if (e.time >= from && (e.time < time || done))
					SendMessage(e.function);
		}
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) => enabled && gameObject.active && GetScreenRect().Contains(screenPosition);
		public virtual Rect GetScreenRect() => new Rect();
	}

	/// <summary>Text at a viewport point (transform.position) moved by pixelOffset; each character is 10 px wide,
	/// each line 20 px high, hanging below the point.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Vector2 pixelOffset;

		public override Rect GetScreenRect()
		{
			string[] lines = text.Split('\n');
			float h = lines.Length * 20;
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, lines.Max(l => l.Length) * 10, h);
		}
	}

	/// <summary>A texture centred on a viewport point (transform.position), localScale times the screen in size,
	/// with pixelInset added.</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}

	/// <summary>Stand-in for the native share, rate and ads plugin: a call prints its method and arguments;
	/// nothing is shown, sold or paid.</summary>
	public class AndroidJavaObject
	{
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string method, params object[] args) =>
			Console.WriteLine("[Android plugin] " + method + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");

		public T CallStatic<T>(string method) where T : class => typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className) as T : null;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
