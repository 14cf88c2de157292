// Stand-in for Unity's engine (UnityEngine): audio, particles, the social API hook and the
// Android Java bridge. Nothing plays or calls Java here: what a device would do is printed.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A sound asset; only its name is kept.
	/// </summary>
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public void Play()
		{
			Console.WriteLine("AudioSource: Play " + ClipName + " volume " + volume);
		}

		public void Stop()
		{
			Console.WriteLine("AudioSource: Stop " + ClipName);
		}

		private string ClipName
		{
			get { return clip != null ? clip.name : "none"; }
		}
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>
	/// No particles are drawn; with autodestruct its object is destroyed once the particles'
	/// lifetime (seconds of game time) has passed since it started.
	/// </summary>
	public class ParticleAnimator : MonoBehaviour
	{
		public bool autodestruct;
		public float lifetime;
		private float _age;

		void Update()
		{
			_age += Time.deltaTime;
			if (autodestruct && _age >= lifetime)
				Destroy(gameObject);
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
	}

	public class AndroidJavaObject
	{
		protected readonly string path;

		public AndroidJavaObject(string path)
		{
			this.path = path;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine("Android: " + path + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString().ToLowerInvariant())) + ")");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject(path + "." + fieldName);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// The active social platform; the game only stores and casts it.
	/// </summary>
	public interface ISocialPlatform
	{
	}
}
