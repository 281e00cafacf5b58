// Stand-in for the Unity 4.x engine (UnityEngine): audio sources and particle systems as clocks, and the animation types.
// Nothing is heard or drawn: each clock keeps its time, loops or stops at its end. Written from the calls in src/; not Unity's own code.
using System.Collections;

namespace UnityEngine
{
	/// <summary>A blank clip of a length.</summary>
	public class AudioClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
	}

	public class AudioSource : Behaviour, ITicking
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake;
		public float time;
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = clip != null; }
		public void Pause() { m_playing = false; }
		public void Stop() { m_playing = false; time = 0; }

		void ITicking.Tick(float dt)
		{
			if(!m_playing) return;
			time += dt;
			if(time < clip.length) return;
			if(loop && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}

	public class ParticleSystem : Component, ITicking
	{
		internal float duration;
		public bool loop;
		float m_time;
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Pause() { m_playing = false; }
		public void Stop() { m_playing = false; m_time = 0; }

		void ITicking.Tick(float dt)
		{
			if(!m_playing) return;
			m_time += dt;
			if(m_time >= duration && !loop) Stop();
		}
	}

	/// <summary>No prefab here can hold an animation: only the members that SFXCtrl and LevelUpUI compile against.</summary>
	public class AnimationClip : Object
	{
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;

		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
	}
}
