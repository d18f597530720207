// Stands in for CoreFoundation's run loops, which the stand-in's reachability is scheduled on (its main loop).
using Foundation;

namespace CoreFoundation
{
	public class CFRunLoop
	{
		public static CFRunLoop Current { get; } = new CFRunLoop ();
		public static NSString ModeDefault { get; } = new NSString ("kCFRunLoopDefaultMode");
	}
}
