// Stands in for Xamarin.iOS Foundation: NSObject (with main-thread dispatch to the stand-in's loop), NSUrl, NSError,
// NSString, NSData, NSDictionary, NSIndexPath, NSBundle (the bundle is AppContext.BaseDirectory), notifications,
// NSUserDefaults, NSFileManager and the binding attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		public NSObject () { }
		public NSObject (IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; protected set; }
		public virtual string Description => GetType ().Name;
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		protected virtual void Dispose (bool disposing) { }
		/// <summary>
		/// Unlike Xamarin.iOS, which blocks the caller until the action has run on the main thread,
		/// this one only posts it: off the loop's thread it is queued and the call returns at once.
		/// </summary>
		public void InvokeOnMainThread (Action action) => MainThread.Post (action);
		public void BeginInvokeOnMainThread (Action action) => MainThread.Post (action);
		public override string ToString () => Description;
	}

	// The stand-in's main thread: work posted from other threads waits for the UIApplication loop; on the loop's
	// thread (or when no loop runs) it runs at once.
	internal static class MainThread
	{
		static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action> ();
		static readonly AutoResetEvent posted = new AutoResetEvent (false);
		internal static int LoopThread;

		internal static void Post (Action action)
		{
			if (LoopThread == 0 || LoopThread == Environment.CurrentManagedThreadId)
				action ();
			else { queue.Enqueue (action); posted.Set (); }
		}

		// Runs queued work; when untilTicks lies ahead, keeps running what arrives until then.
		internal static void Run (long untilTicks = 0)
		{
			while (true) {
				while (queue.TryDequeue (out var a))
					UIKit.Screen.Try (a);
				var left = untilTicks - DateTime.UtcNow.Ticks;
				if (left <= 0) return;
				posted.WaitOne (TimeSpan.FromTicks (Math.Min (left, TimeSpan.TicksPerMillisecond * 50)));
			}
		}

		// Always queued, also on the loop's thread (await continuations).
		internal static void Enqueue (Action action)
		{
			if (LoopThread == 0) action ();
			else { queue.Enqueue (action); posted.Set (); }
		}

		internal static void Clear () { while (queue.TryDequeue (out _)) { } }
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString (string str) { value = str; }
		public override string ToString () => value;
		public static implicit operator string (NSString s) => s?.value;
	}

	public class NSUrl : NSObject
	{
		/// <summary>
		/// A URL made from a string keeps only AbsoluteString here; Path and RelativePath stay
		/// null. Foundation parses them out of any URL.
		/// </summary>
		public NSUrl (string url) { AbsoluteString = url; }
		public static NSUrl FromFilename (string path) => new NSUrl ("file://" + System.IO.Path.GetFullPath (path)) { Path = System.IO.Path.GetFullPath (path), RelativePath = path };
		public static NSUrl FromString (string url) => new NSUrl (url);
		public string AbsoluteString { get; }
		public string Path { get; private set; }
		public string RelativePath { get; private set; }
		public override string Description => AbsoluteString;
	}

	public class NSError : NSObject
	{
		/// <summary>
		/// The domain is dropped here, while Foundation's NSError keeps it as Domain.
		/// </summary>
		public NSError (string domain, nint code, string description) { Code = code; LocalizedDescription = description; }
		public nint Code { get; }
		public string LocalizedDescription { get; }
		public override string Description => LocalizedDescription;
	}

	public class NSNumber : NSObject
	{
		double value;
		public static NSNumber FromDouble (double value) => new NSNumber { value = value };
		public override string Description => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
	}

	public class NSData : NSObject
	{
		public byte [] Bytes { get; private set; }
		public static NSData FromArray (byte [] bytes) => new NSData { Bytes = bytes };
	}

	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();
		public NSDictionary () { }
		public virtual NSObject this [string key] => Values.TryGetValue (key, out var v) ? v as NSObject ?? new NSString ("" + v) : null;
		public static NSDictionary FromObjectAndKey (NSObject obj, NSObject key) => FromObjectsAndKeys (new [] { obj }, new [] { key });
		public static NSDictionary FromObjectsAndKeys (NSObject [] objects, NSObject [] keys)
		{
			var d = new NSDictionary ();
			for (int i = 0; i < keys.Length; i++) d.Values [keys [i].ToString ()] = objects [i];
			return d;
		}
	}

	public class NSSet : NSObject, System.Collections.IEnumerable
	{
		readonly object [] items;
		public NSSet (params string [] items) { this.items = items; }
		public System.Collections.IEnumerator GetEnumerator () => items.GetEnumerator ();
	}

	public class NSIndexPath : NSObject
	{
		public int Row { get; private set; }
		public int Section { get; private set; }
		public static NSIndexPath FromRowSection (nint row, nint section) => new NSIndexPath { Row = (int) row, Section = (int) section };
		public override string Description => Section + "-" + Row;
	}

	public struct NSRange
	{
		public nint Location, Length;
		public NSRange (nint location, nint length) { Location = location; Length = length; }
	}

	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle ();
		public string BundlePath => AppContext.BaseDirectory.TrimEnd ('/');
		NSDictionary info;
		public NSDictionary InfoDictionary => info ??= ReadInfo ();
		public string BundleShortVersionString => "" + InfoDictionary ["CFBundleShortVersionString"];

		public string PathForResource (string name, string ofType)
		{
			var p = System.IO.Path.Combine (BundlePath, string.IsNullOrEmpty (ofType) ? name : name + "." + ofType);
			return File.Exists (p) ? p : null;
		}

		// Info.plist: <key>K</key><string>V</string> pairs of its top dict.
		NSDictionary ReadInfo ()
		{
			var d = new NSDictionary ();
			var p = System.IO.Path.Combine (BundlePath, "Info.plist");
			if (!File.Exists (p)) return d;
			var doc = System.Xml.Linq.XDocument.Load (p);
			string key = null;
			foreach (var e in doc.Root.Element ("dict").Elements ()) {
				if (e.Name == "key") key = e.Value;
				else if (key != null) { d.Values [key] = e.Value; key = null; }
			}
			return d;
		}
	}

	public class NSNotification : NSObject
	{
		public NSNotification (string name) { Name = name; }
		public string Name { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter ();
		readonly List<(string name, Action<NSNotification> handler, NSObject token)> observers = new List<(string, Action<NSNotification>, NSObject)> ();

		/// <summary>
		/// fromObject is ignored here, so the handler hears every post of the name from any sender,
		/// unlike Foundation, which filters by sender.
		/// </summary>
		public NSObject AddObserver (NSString name, Action<NSNotification> handler, NSObject fromObject = null)
		{
			var token = new NSObject ();
			lock (observers) observers.Add (((string) name, handler, token));
			return token;
		}

		public void RemoveObserver (NSObject observer) { lock (observers) observers.RemoveAll (o => o.token == observer); }

		/// <summary>
		/// obj and userInfo are dropped: the notification handed to the observers carries only its
		/// name. Foundation passes both on.
		/// </summary>
		public void PostNotificationName (string name, NSObject obj, NSDictionary userInfo = null)
		{
			var n = new NSNotification (name);
			List<Action<NSNotification>> hs;
			lock (observers) hs = observers.FindAll (o => o.name == name).ConvertAll (o => o.handler);
			foreach (var h in hs) h (n);
		}

		internal void Reset () { lock (observers) observers.Clear (); }
	}

	// Kept in $HOME/Library/Preferences/standin-defaults.json, as iOS keeps them across starts.
	public class NSUserDefaults : NSObject
	{
		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults ();
		static string File_ => System.IO.Path.Combine (Environment.GetEnvironmentVariable ("HOME") ?? ".", "Library", "Preferences", "standin-defaults.json");
		static Dictionary<string, string> Load () => File.Exists (File_) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (File_)) : new Dictionary<string, string> ();
		static readonly object gate = new object ();
		static string Get (string key) { lock (gate) return Load ().TryGetValue (key, out var v) ? v : null; }
		static void Set (string key, string value)
		{
			lock (gate) {
				var d = Load ();
				d [key] = value;
				Directory.CreateDirectory (System.IO.Path.GetDirectoryName (File_));
				File.WriteAllText (File_, System.Text.Json.JsonSerializer.Serialize (d));
			}
		}
		public nint IntForKey (string key) => long.TryParse (Get (key), out var v) ? (nint) v : 0;
		public void SetInt (nint value, string key) => Set (key, value.ToString ());
	}

	public class NSFileManager : NSObject
	{
		public bool Exists (string path) => File.Exists (path) || Directory.Exists (path);
		/// <summary>
		/// Any failure gives an NSError with code 4 and the exception's message, where Foundation
		/// picks a code from the cause of the failure.
		/// </summary>
		public bool Remove (string path, out NSError error)
		{
			error = null;
			try {
				if (Directory.Exists (path)) Directory.Delete (path, true); else File.Delete (path);
				return true;
			} catch (Exception e) { error = new NSError ("NSCocoaErrorDomain", 4, e.Message); return false; }
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public sealed class OutletAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ActionAttribute : Attribute
	{
		public ActionAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}
}
