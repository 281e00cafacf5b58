// Stand-in for the Unity 4.x engine (UnityEngine): audio sources, particle systems and animations as clocks.
// Nothing is heard or drawn: each keeps its time, loops or stops at its end. Written from the calls in src/; not Unity's own code.
using System.Collections;
using System.Collections.Generic;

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

	public class AnimationClip : Object
	{
		internal float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour, IEnumerable, ITicking
	{
		public AnimationClip clip;
		AnimationState m_state = new AnimationState();
		float m_time;
		bool m_playing;

		internal override void OnCloned() { m_state = new AnimationState(); }

		public bool isPlaying { get { return m_playing; } }
		public bool Play() { m_playing = clip != null; m_time = 0; return m_playing; }
		public void Stop() { m_playing = false; }
		public IEnumerator GetEnumerator() { return new List<AnimationState> { m_state }.GetEnumerator(); }

		void ITicking.Tick(float dt)
		{
			if(!m_playing) return;
			m_time += dt * m_state.speed;
			if(m_time >= clip.length && clip.wrapMode == WrapMode.Once) m_playing = false;
		}
	}
}
