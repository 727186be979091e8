// Stand-in for the Spine runtime (Spine, Spine.Unity): draws nothing; components hold their fields. An animation's
// Duration comes from a table the host fills (else 1 second).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		/// <summary>The tint colour set by SetColor (white by default).</summary>
		public Color color = new Color(1f, 1f, 1f, 1f);

		public void SetColor(Color color) { this.color = color; }
	}

	public class Animation
	{
		public Animation(string name, float duration) { Name = name; Duration = duration; }
		public string Name { get; private set; }
		public float Duration { get; private set; }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public int TrackIndex { get; internal set; }
		public bool Loop { get; set; }
	}

	public class AnimationState
	{
		/// <summary>Stand-in only (host-side hook): animation name to duration in seconds;
		/// an animation not in the table lasts 1 second.</summary>
		public static readonly Dictionary<string, float> durations = new Dictionary<string, float>();

		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			float duration;
			if (animationName == null || !durations.TryGetValue(animationName, out duration)) duration = 1f;
			var entry = new TrackEntry { Animation = new Animation(animationName, duration), TrackIndex = trackIndex, Loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public bool tintBlack;

		Skeleton skel;
		Spine.AnimationState animState;

		public Skeleton skeleton { get { return skel ?? (skel = new Skeleton()); } }
		public Spine.AnimationState state { get { return animState ?? (animState = new Spine.AnimationState()); } }
		public Spine.AnimationState AnimationState { get { return state; } }
	}
}
