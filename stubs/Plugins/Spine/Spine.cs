// Stands in for the Spine C# runtime (namespace Spine): skeleton and animation state without bones, meshes or rendering.
using System.Collections.Generic;

namespace Spine
{
	public class AtlasPage
	{
	}

	public class Event
	{
	}

	public class Skeleton
	{
		public string SkinName { get; private set; }

		public void SetSkin(string skinName)
		{
			SkinName = skinName;
		}

		public void SetToSetupPose()
		{
			// bones and slots are not modelled, so there is no pose to put back
		}
	}

	public class TrackEntry
	{
		internal readonly string animationName;
		internal readonly bool loop;
		internal float delay;
		internal Callback onComplete;
		public float endTime;

		internal TrackEntry(string animationName, bool loop, float endTime)
		{
			this.animationName = animationName;
			this.loop = loop;
			this.endTime = endTime;
		}

		public float Time { get; set; }

		public float EndTime
		{
			get { return endTime; }
		}
	}

	public class AnimationState
	{
		// length of an animation when no skeleton data tells it
		public const float DefaultDuration = 1f;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		readonly string defaultAnimation;

		public float TimeScale = 1f;

		public AnimationState(string defaultAnimation = null)
		{
			this.defaultAnimation = defaultAnimation;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop, Callback onComplete = null, float delay = 0f)
		{
			TrackEntry entry = new TrackEntry(animationName, loop, DefaultDuration);
			entry.onComplete = onComplete;
			entry.delay = delay;
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			tracks[trackIndex] = entry;
			return entry;
		}

		public void SetAnimationRandomTime(string animationName, bool loop, Callback onComplete = null)
		{
			TrackEntry entry = SetAnimation(0, animationName, loop, onComplete);
			entry.Time = UnityEngine.Random.Range(0f, entry.endTime);
		}

		public void SetAnimationDefault(bool loop)
		{
			if (string.IsNullOrEmpty(defaultAnimation))
				tracks.Clear();
			else
				SetAnimation(0, defaultAnimation, loop);
		}

		// Advances every track; a track that reaches its end (each loop, or once when not looping) calls its completion callback.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
					continue;
				float d = delta;
				if (entry.delay > 0f)
				{
					entry.delay -= d;
					if (entry.delay > 0f)
						continue;
					d = -entry.delay;
					entry.delay = 0f;
				}
				float lastTime = entry.Time;
				entry.Time += d;
				bool complete = entry.loop ? lastTime % entry.endTime > entry.Time % entry.endTime : lastTime < entry.endTime && entry.Time >= entry.endTime;
				if (complete && entry.onComplete != null)
					entry.onComplete();
			}
		}
	}
}
