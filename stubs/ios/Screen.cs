// Stands in for UIApplication and the iOS main loop: UIApplication.Main starts the app delegate registered as
// "AppDelegate" and then is the phone's screen and touch in text: it prints the top screen and reads one command a line
// from Console.In (see Screen.Run) until "quit" or the end of input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation;

namespace UIKit
{
	public class UIApplication : UIResponder
	{
		public static UIApplication SharedApplication { get; private set; } = new UIApplication ();
		public UIApplicationDelegate Delegate { get; set; }
		public UIWindow KeyWindow { get; internal set; }

		public bool OpenUrl (NSUrl url)
		{
			// Only prints the URL and always reports true; iOS hands the URL to an app that can
			// open it and can report false.
			Console.WriteLine ("open " + url.AbsoluteString);
			return true;
		}

		public static void Main (string [] args)
		{
			Directory.SetCurrentDirectory (AppContext.BaseDirectory);
			// The app's sandbox has its Documents folder (what SpecialFolder.Personal gives once it exists).
			Directory.CreateDirectory (Path.Combine (Environment.GetEnvironmentVariable ("HOME") ?? ".", "Documents"));
			// Each call makes a new SharedApplication and clears alerts, queued main-thread work
			// and notification observers, so a second run in the same process starts clean; on iOS
			// there is one application per process.
			SharedApplication = new UIApplication ();
			Screen.Alerts.Clear ();
			MainThread.Clear ();
			NSNotificationCenter.DefaultCenter.Reset ();
			var type = Screen.Types ().FirstOrDefault (t => typeof (UIApplicationDelegate).IsAssignableFrom (t) && t.GetCustomAttribute<RegisterAttribute> ()?.Name == "AppDelegate")
				?? throw new Exception ("No class registered as AppDelegate");
			var app = SharedApplication;
			app.Delegate = (UIApplicationDelegate) Activator.CreateInstance (type, true);
			var context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext (new Screen.LoopContext ());
			MainThread.LoopThread = Environment.CurrentManagedThreadId;
			try {
				Screen.Try (() => {
					app.Delegate.FinishedLaunching (app, null);
					var root = (app.Delegate.Window ?? app.KeyWindow)?.RootViewController;
					app.KeyWindow ??= app.Delegate.Window;
					if (root != null) Screen.Appear (root);
					// OnActivated follows FinishedLaunching at once here; on iOS activation comes
					// later, through the run loop.
					app.Delegate.OnActivated (app);
				});
				Screen.Run ();
			} finally {
				MainThread.LoopThread = 0;
				SynchronizationContext.SetSynchronizationContext (context);
			}
		}
	}

	internal static class Screen
	{
		internal static readonly List<UIAlertView> Alerts = new List<UIAlertView> ();
		// The stand-in's own types (its namespaces are those Namespaces.cs marks); the app's types may share its assembly in a test build.
		static readonly HashSet<string> platform = new HashSet<string> (typeof (Screen).Assembly.GetTypes ().Where (t => t.Name == "NamespaceMarker").Select (t => t.Namespace));
		internal static bool Platform (Type t) => t.Assembly == typeof (Screen).Assembly && platform.Contains (t.Namespace);
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Continuations of awaits on the loop's thread come back to the loop, as on iOS's main thread.
		internal class LoopContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => MainThread.Enqueue (() => d (state));
			/// <summary>
			/// Unlike Xamarin.iOS's main-thread context, whose Send waits until the callback has
			/// run, this one queues the callback from other threads without waiting, and runs it at
			/// once only on the loop's thread or when no loop runs.
			/// </summary>
			public override void Send (SendOrPostCallback d, object state) => MainThread.Post (() => d (state));
			public override SynchronizationContext CreateCopy () => this;
		}

		// ---- the loop ----
		internal static void Run ()
		{
			MainThread.Run ();
			Try (Print);
			string line;
			while ((line = Console.In.ReadLine ()) != null) {
				line = line.Trim ();
				if (line == "" || line.StartsWith ("#")) continue;
				Console.WriteLine ("> " + line);
				if (line == "quit") break;
				Try (() => Do (line));
				MainThread.Run ();
				Try (Print);
			}
		}

		internal static void Try (Action a)
		{
			try { a (); } catch (Exception e) {
				if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
				if (e.GetType () == typeof (Exception) && (e.TargetSite?.DeclaringType?.FullName ?? "").StartsWith ("UIKit.Screen")) Console.WriteLine ("! " + e.Message);
				else Console.WriteLine ("! " + e.GetType ().Name + ": " + e.Message + " " + e.StackTrace?.Split ('\n').FirstOrDefault ()?.Trim ());
			}
		}

		static void Do (string line)
		{
			var w = line.Split (' ', 2);
			var verb = w [0];
			var arg = w.Length > 1 ? w [1].Trim () : "";
			var content = Content ();
			var a = arg.Split (' ');
			if ((Top () is UIAlertController || Alerts.Count > 0) && verb != "alert" && verb != "wait" && verb != "show")
				throw new Exception ("an alert is open: answer it with alert <n>");
			switch (verb) {
			case "show": return;
			case "wait":
				MainThread.Run (DateTime.UtcNow.Ticks + (long) (double.Parse (arg, System.Globalization.CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond));
				return;
			case "tap":
				if (a.Length > 1 && int.TryParse (a [1], out var row)) TapInRow (content, a [0], row);
				else Tap (content, a [0]);
				return;
			case "segue":
				foreach (var t in Targets (content))
					if (t.Storyboard != null && t.Storyboard.HasSegue (t, arg)) {
						var sender = Views (t).FirstOrDefault (v => v.name != null && (string) UIStoryboard.OutletSpec (t, v.name)?.Attribute ("segue") == arg).view ?? (NSObject) t;
						if (t.ShouldPerformSegue (arg, sender)) t.PerformSegue (arg, sender);
						return;
					}
				throw new Exception ("no segue " + arg + " here");
			case "type": {
				var v = Visible (View (content, a [0]), a [0]);
				var text = arg.Length > a [0].Length ? arg.Substring (a [0].Length + 1) : "";
				if (v is UITextField f) f.Type (text);
				else if (v is UITextView tv) tv.Type (text);
				else throw new Exception (a [0] + " is no text field");
				return;
			}
			case "row":
			case "delete": {
				var table = Visible (View (content, a [0]), a [0]) as UITableView ?? throw new Exception (a [0] + " is no table");
				table.LoadIfNeeded ();
				var ip = NSIndexPath.FromRowSection (int.Parse (a [1]), 0);
				if (verb == "row") table.Select (ip); else table.Delete (ip);
				return;
			}
			case "pick":
				(Views (content).Select (v => v.view).OfType<UIPickerView> ().FirstOrDefault (p => !p.Hidden) ?? throw new Exception ("no picker here")).Pick (int.Parse (arg));
				return;
			case "alert": {
				var n = int.Parse (arg);
				if (Top () is UIAlertController ac) {
					var action = ac.Actions [n];
					ac.DismissViewController (true, null);
					action.Handler?.Invoke (action);
				} else (Alerts.LastOrDefault () ?? throw new Exception ("no alert open")).Click (n);
				return;
			}
			case "swipe": {
				var left = arg == "left";
				var dir = left ? UISwipeGestureRecognizerDirection.Left : UISwipeGestureRecognizerDirection.Right;
				var swipes = Targets (content).SelectMany (t => All_ (t.View)).SelectMany (v => v.GestureRecognizers).OfType<UISwipeGestureRecognizer> ().Where (g => (g.Direction & dir) != 0).ToList ();
				foreach (var g in swipes) g.Fire ();
				if (swipes.Count == 0 && !Targets (content).OfType<UIPageViewController> ().Any (p => p.Turn (left)))
					Console.WriteLine ("(nothing swipes " + arg + ")");
				return;
			}
			case "pin":
			case "callout":
				if (!Views (content).Any (v => v.view != null && !v.view.Hidden && v.view.Command (verb, arg)))
					throw new Exception ("no map here");
				return;
			case "back":
				Back ();
				return;
			default:
				throw new Exception ("unknown command " + verb);
			}
		}

		static void Back ()
		{
			var layer = SharedRoot ();
			while (layer?.Presented != null) layer = layer.Presented;
			if (layer is UINavigationController n && n.ViewControllers.Length > 1) n.PopViewController (true);
			else if (layer?.Presenting != null) layer.DismissViewController (true, null);
			else Console.WriteLine ("(nothing to go back to)");
		}

		// ---- taps ----
		static void Tap (UIViewController content, string name)
		{
			foreach (var t in Targets (content)) {
				var m = ActionMethod (t, name);
				if (m != null) {
					var sender = Sender (t, name);
					if (sender is UIControl c && (!c.Enabled || c.Hidden)) throw new Exception ("the button of " + name + " is " + (c.Hidden ? "hidden" : "disabled"));
					Invoke (t, m, sender);
					(sender as UIControl)?.Tapped ();
					return;
				}
			}
			foreach (var t in Targets (content)) {
				var v = Views (t).FirstOrDefault (x => x.name == name).view;
				if (v == null) continue;
				if (v is UIControl c && (!c.Enabled || c.Hidden)) throw new Exception (name + " is " + (c.Hidden ? "hidden" : "disabled"));
				var spec = UIStoryboard.OutletSpec (t, name);
				if (spec?.Attribute ("action") != null) { Tap (content, (string) spec.Attribute ("action")); return; }
				if (spec?.Attribute ("segue") != null) { Do ("segue " + (string) spec.Attribute ("segue")); return; }
				(v as UIControl)?.Tapped ();
				foreach (var g in v.GestureRecognizers.OfType<UITapGestureRecognizer> ()) g.Fire ();
				return;
			}
			throw new Exception ("no action or outlet " + name + " here");
		}

		static void TapInRow (UIViewController content, string name, int row)
		{
			var cell = Views (content).Select (v => v.view).OfType<UITableView> ().Where (t => !t.Hidden)
				.Select (t => t.CellAt (NSIndexPath.FromRowSection (row, 0))).FirstOrDefault (c => c != null) ?? throw new Exception ("no row " + row + " here");
			var sender = Sender (cell, name);
			if (sender is UIControl c && (!c.Enabled || c.Hidden)) throw new Exception ("the button of " + name + " in row " + row + " is " + (c.Hidden ? "hidden" : "disabled"));
			foreach (var t in new NSObject [] { cell }.Concat (Targets (content))) {
				var m = ActionMethod (t, name);
				if (m != null) { Invoke (t, m, sender); (sender as UIControl)?.Tapped (); return; }
			}
			throw new Exception ("no action " + name + " in row " + row);
		}

		static MethodInfo ActionMethod (object target, string selector)
		{
			for (var t = target.GetType (); t != null && !Platform (t); t = t.BaseType)
				foreach (var m in t.GetMethods (All))
					if (m.GetCustomAttribute<ActionAttribute> ()?.Selector == selector || m.GetCustomAttribute<ExportAttribute> ()?.Selector == selector
						|| (m.Name == selector.TrimEnd (':') && m.GetParameters ().Length == 1 && m.GetParameters () [0].ParameterType == typeof (NSObject)))
						return m;
			return null;
		}

		static void Invoke (object target, MethodInfo m, NSObject sender)
			=> m.Invoke (target, m.GetParameters ().Length == 0 ? null : new object [] { sender });

		internal static void Export (NSObject target, string selector, NSObject arg)
		{
			var m = target == null ? null : ActionMethod (target, selector);
			if (m != null) Invoke (target, m, arg);
		}

		// The button that sends an action: the outlet the storyboard wires to it, else the outlet named like it
		// ("okButtonAction:" -> okButton), else a cell's (first) button, else a plain button.
		static NSObject Sender (object owner, string selector)
		{
			var outlets = Outlets (owner);
			var wired = outlets.FirstOrDefault (o => (string) UIStoryboard.OutletSpec (owner, o.name)?.Attribute ("action") == selector).view;
			var stem = selector.TrimEnd (':');
			if (stem.EndsWith ("Action")) stem = stem.Substring (0, stem.Length - 6);
			return wired ?? outlets.FirstOrDefault (o => o.name == stem).view ?? (owner is UITableViewCell ? outlets.Select (o => o.view).OfType<UIButton> ().FirstOrDefault () : null) ?? new UIButton ();
		}

		// ---- what is on screen ----
		static UIViewController SharedRoot () => UIApplication.SharedApplication.KeyWindow?.RootViewController ?? UIApplication.SharedApplication.Delegate?.Window?.RootViewController;

		static UIViewController Top ()
		{
			var vc = SharedRoot ();
			while (vc != null) {
				if (vc.Presented != null) vc = vc.Presented;
				else if (vc is UINavigationController n && n.TopViewController != null) vc = n.TopViewController;
				else break;
			}
			return vc;
		}

		// The top controller under any open alert controller.
		static UIViewController Content ()
		{
			var vc = Top ();
			return vc is UIAlertController ? Leaf (vc.Presenting) : vc;
		}

		static UIViewController Leaf (UIViewController vc)
		{
			while (vc is UINavigationController n && n.TopViewController != null) vc = n.TopViewController;
			return vc;
		}

		// Where a command looks: the shown pages and embedded children first, then the controller itself.
		static List<UIViewController> Targets (UIViewController content)
		{
			var list = new List<UIViewController> ();
			void Add (UIViewController vc)
			{
				if (vc == null) return;
				foreach (var c in vc.Children) Add (c);
				list.Add (vc);
			}
			Add (content);
			return list;
		}

		internal static UIViewController Find (Func<UIViewController, bool> match)
		{
			for (var h = SharedRoot (); h != null; h = h.Presented)
				foreach (var vc in Targets (h))
					if (match (vc)) return vc;
			return null;
		}

		internal static void UnwindTo (UIViewController dest)
		{
			if (dest.Host.Presented != null) dest.Host.DismissViewController (true, null);
			dest.NavigationController?.PopToViewController (dest, true);
		}

		// ---- showing and leaving ----
		static IEnumerable<UIViewController> Shown (UIViewController vc)
			=> vc is UINavigationController n ? (n.TopViewController == null ? new UIViewController [0] : new [] { n.TopViewController }) : vc.Children.ToArray ();

		static void Will (UIViewController vc, bool appear)
		{
			Try (() => { if (appear) { _ = vc.View; vc.ViewWillAppear (true); } else vc.ViewWillDisappear (true); });
			foreach (var c in Shown (vc)) Will (c, appear);
		}

		static void Did (UIViewController vc, bool appear)
		{
			vc.Appeared = appear;
			Try (() => { if (appear) vc.ViewDidAppear (true); else vc.ViewDidDisappear (true); });
			foreach (var c in Shown (vc)) Did (c, appear);
		}

		internal static void Appear (UIViewController vc) { Will (vc, true); Did (vc, true); }
		static void Disappear (UIViewController vc) { Will (vc, false); Did (vc, false); }

		// A container changes what it shows (push, pop, page turn): the old child leaves, the new one appears.
		internal static void Replace (UIViewController container, Action change)
		{
			var before = Shown (container).ToList ();
			if (container.Appeared) foreach (var c in before) Will (c, false);
			change ();
			var after = Shown (container).ToList ();
			if (!container.Appeared) return;
			foreach (var c in before) if (after.Contains (c)) Will (c, true); else Did (c, false);
			foreach (var c in after) if (!before.Contains (c)) Will (c, true);
			foreach (var c in after) Did (c, true);
		}

		internal static void Present (UIViewController from, UIViewController vc)
		{
			var host = from.Host;
			if (host.Presented != null || !host.Appeared) {
				Console.WriteLine ("! Attempt to present " + vc.GetType ().Name + " on " + host.GetType ().Name
					+ (host.Presented != null ? " which is already presenting " + host.Presented.GetType ().Name : " whose view is not in the window hierarchy"));
				return;
			}
			if (!(vc is UIAlertController) && vc.ModalPresentationStyle != UIModalPresentationStyle.OverCurrentContext) Disappear (host);
			host.Presented = vc;
			vc.Presenting = host;
			Appear (vc);
		}

		internal static void Dismiss (UIViewController vc)
		{
			var h = vc.Host;
			var target = h.Presented ?? (h.Presenting != null ? h : null);
			if (target == null) return;
			var under = target.Presenting;
			var chain = new List<UIViewController> ();
			for (var p = target; p != null; p = p.Presented) chain.Add (p);
			chain.Reverse ();
			foreach (var p in chain) {
				if (p.Appeared) Disappear (p);
				p.Presenting.Presented = null;
				p.Presenting = null;
			}
			var visible = false;
			for (var r = SharedRoot (); r != null; r = r.Presented) visible |= r == under;
			if (visible && !under.Appeared) Appear (under);
		}

		// ---- outlets ----
		internal static IEnumerable<Type> Types ()
		{
			var seen = new HashSet<string> ();
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies ().ToList ()) {
				seen.Add (a.GetName ().Name);
				foreach (var t in SafeTypes (a)) yield return t;
			}
			foreach (var f in Directory.GetFiles (AppContext.BaseDirectory, "*.dll")) {
				var n = Path.GetFileNameWithoutExtension (f);
				if (seen.Contains (n) || n.StartsWith ("System.") || n.StartsWith ("Microsoft.") || n.StartsWith ("xunit") || n.StartsWith ("SQLite")) continue;
				Assembly a = null;
				try { a = Assembly.Load (AssemblyName.GetAssemblyName (f)); } catch { }
				if (a != null) foreach (var t in SafeTypes (a)) yield return t;
			}
		}

		static Type [] SafeTypes (Assembly a)
		{
			try { return a.GetTypes (); } catch (ReflectionTypeLoadException e) { return e.Types.Where (t => t != null).ToArray (); }
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type> ();
		internal static Type FindType (string name)
		{
			if (name == null) return null;
			lock (typeCache)
				if (typeCache.TryGetValue (name, out var c)) return c;
			var t = Types ().Where (x => typeof (NSObject).IsAssignableFrom (x))
				.FirstOrDefault (x => x.GetCustomAttribute<RegisterAttribute> (false)?.Name == name || x.FullName == name || (x.Name == name && x.GetCustomAttribute<RegisterAttribute> (false)?.Name == null));
			lock (typeCache) typeCache [name] = t;
			return t;
		}

		internal static object Create (Type t)
		{
			var ctor = t.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (IntPtr) }, null);
			return ctor != null ? ctor.Invoke (new object [] { IntPtr.Zero }) : Activator.CreateInstance (t, true);
		}

		static IEnumerable<PropertyInfo> OutletProperties (Type type)
		{
			var chain = new List<Type> ();
			for (var t = type; t != null && !Platform (t); t = t.BaseType) chain.Insert (0, t);
			return chain.SelectMany (t => t.GetProperties (All).Where (p => p.GetCustomAttribute<OutletAttribute> () != null).OrderBy (p => p.MetadataToken));
		}

		internal static List<(string name, UIView view)> Outlets (object owner)
			=> OutletProperties (owner.GetType ()).Select (p => (p.Name, p.GetValue (owner) as UIView)).ToList ();

		// Connects every [Outlet] still null to a new view of its type.
		internal static void Connect (object owner)
		{
			foreach (var p in OutletProperties (owner.GetType ()))
				if (p.GetValue (owner) == null && p.CanWrite && !p.PropertyType.IsAbstract) {
					var v = Create (p.PropertyType);
					p.SetValue (owner, v);
					if (v is UIView view) (owner is UIViewController vc ? vc.View : owner as UIView)?.AddSubview (view);
				}
		}

		// The views a controller shows: its outlets by name, then the other views in its view's tree.
		static List<(string name, UIView view)> Views (UIViewController vc)
		{
			var list = Outlets (vc);
			if (vc.IsViewLoaded)
				foreach (var v in All_ (vc.View))
					if (!list.Any (o => o.view == v)) list.Add ((null, v));
			return list;
		}

		static UIView View (UIViewController content, string name)
			=> Targets (content).SelectMany (Views).FirstOrDefault (v => v.name == name).view ?? throw new Exception ("no outlet " + name + " here");

		static UIView Visible (UIView v, string name) => v.Hidden ? throw new Exception (name + " is hidden") : v;

		static IEnumerable<UIView> All_ (UIView v)
		{
			yield return v;
			foreach (var s in v.Subviews)
				foreach (var d in All_ (s)) yield return d;
		}

		// ---- printing ----
		internal static string Describe (UIView v)
			=> (v.Describe () ?? (Platform (v.GetType ()) ? "view" : v.GetType ().Name
					+ string.Concat (Outlets (v).Where (o => o.view != null).Select ((o, i) => (i == 0 ? " { " : "; ") + o.name + ": " + Describe (o.view))) + (Outlets (v).Any (o => o.view != null) ? " }" : "")))
				+ (v.BackgroundColor != null ? " color=" + v.BackgroundColor.Description : "") + (v.Hidden ? " hidden" : "") + (v.Alpha != 1 ? " alpha=" + ((double) v.Alpha).ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture) : "");

		static void Print ()
		{
			var content = Content ();
			var lines = new List<string> ();
			if (content == null) lines.Add ("== (no screen)");
			foreach (var vc in Targets (content).AsEnumerable ().Reverse ()) {
				lines.Add ((vc == content ? "== " : "-- ") + vc.GetType ().Name + (vc.Title != null ? " \"" + vc.Title + "\"" : ""));
				foreach (var (name, view) in Views (vc)) {
					if (view == null) { if (name != null) lines.Add ("  " + name + ": -"); continue; }
					if (name == null && ((view.Describe () == null && Platform (view.GetType ())) || view == vc.View || IsInside (view, vc))) continue;
					try {
						lines.Add ("  " + (name ?? "+") + ": " + Describe (view));
						if (!view.Hidden) view.Lines (lines, "    ");
					} catch (Exception e) { lines.Add ("  " + name + ": ! " + e.GetType ().Name + ": " + e.Message); }
				}
			}
			if (Top () is UIAlertController ac)
				lines.Add ("alert " + UIView.Quote (ac.Title) + " " + UIView.Quote (ac.Message) + ": " + string.Join ("  ", ac.Actions.Select ((x, i) => "[" + i + "] " + x.Title)));
			foreach (var av in Alerts)
				lines.Add ("alert " + UIView.Quote (av.Title) + " " + UIView.Quote (av.Message) + ": " + string.Join ("  ", av.Buttons.Select ((x, i) => "[" + i + "] " + x)));
			Console.WriteLine (string.Join (Environment.NewLine, lines));
		}

		// A view inside an outlet or a view of the app's own class is printed with that one.
		static bool IsInside (UIView v, UIViewController vc)
		{
			for (var p = v.Superview; p != null && p != vc.View; p = p.Superview)
				if (!Platform (p.GetType ()) || Outlets (vc).Any (o => o.view == p)) return true;
			return false;
		}
	}
}
