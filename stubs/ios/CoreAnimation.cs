// Stands in for CoreAnimation: a view's layer keeps the animations added to it; nothing moves.
using System.Collections.Generic;
using Foundation;

namespace CoreAnimation
{
	public class CAAnimation : NSObject
	{
		public double Duration { get; set; }
		public float RepeatCount { get; set; }
	}

	public class CABasicAnimation : CAAnimation
	{
		public NSObject To { get; set; }
		public static CABasicAnimation FromKeyPath (string path) => new CABasicAnimation ();
	}

	public class CALayer : NSObject
	{
		readonly Dictionary<string, CAAnimation> animations = new Dictionary<string, CAAnimation> ();
		public void AddAnimation (CAAnimation animation, string key) => animations [key ?? ""] = animation;
		public void RemoveAnimation (string key) => animations.Remove (key);
	}
}
