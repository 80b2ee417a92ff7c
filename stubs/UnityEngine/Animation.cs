// Stand-in for Unity's legacy Animation component: named clips with layers, play, stop, cross-fade, queue and blend; time advances while a clip plays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;

		public AnimationClip(string name, float length, bool loop)
		{
			this.name = name;
			this.length = length;
			wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float speed = 1;
		public float time;
		public float weight = 1;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public bool enabled;
		internal bool queued;

		public float length { get { return clip.length; } }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip Play() without a name plays.</summary>
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		internal override Component CloneComponent()
		{
			Animation copy = (Animation)base.CloneComponent();
			copy.states = states.Select(s => s.Copy()).ToList();
			return copy;
		}

		public void AddClip(AnimationClip clip, string name)
		{
			states.Add(new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null) this.clip = clip;
		}

		/// <summary>Null for an unknown name, as in Unity.</summary>
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		void Begin(AnimationState s, bool rewind)
		{
			if (s.enabled && !rewind) return;
			s.enabled = true;
			s.queued = false;
			s.time = 0;
			Engine.Print("anim " + name + ": " + s.name);
		}

		void StopLayer(AnimationState keep)
		{
			foreach (AnimationState s in states)
				if (s != keep && s.layer == keep.layer) { s.enabled = false; s.queued = false; s.time = 0; }
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>Stops the other clips of its layer; a clip already playing goes on without rewinding.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			StopLayer(s);
			Begin(s, false);
			return true;
		}

		/// <summary>
		/// The fade is ignored and the clip starts at once, where Unity fades it in over the fade
		/// length.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void CrossFade(string name, float fade_length) { Play(name); }

		/// <summary>
		/// The weight jumps to target_weight at once, where Unity moves it there over fade_length.
		/// </summary>
		public void Blend(string name, float target_weight, float fade_length)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.weight = target_weight;
			Begin(s, false);
		}

		/// <summary>PlayNow restarts the clip at once over its layer; CompleteOthers waits until its layer is free.</summary>
		public AnimationState CrossFadeQueued(string name, float fade_length, QueueMode queue)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !states.Any(o => o.enabled && o.layer == s.layer))
			{
				StopLayer(s);
				Begin(s, true);
			}
			else s.queued = true;
			return s;
		}

		public AnimationState CrossFadeQueued(string name, float fade_length) { return CrossFadeQueued(name, fade_length, QueueMode.CompleteOthers); }

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.queued = false; s.time = 0; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.queued = false; s.time = 0; }
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Where(s => s.enabled).ToList())
			{
				s.time += dt * s.speed;
				if (s.time < s.length || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever) continue;
				s.enabled = false;
				s.time = 0;
				AnimationState next = states.FirstOrDefault(q => q.queued && q.layer == s.layer);
				if (next != null && !states.Any(o => o.enabled && o.layer == s.layer)) Begin(next, true);
			}
		}
	}
}
