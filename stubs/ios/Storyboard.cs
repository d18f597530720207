// Stands in for UIKit's storyboards: UIStoryboard reads <bundle>/<name>.storyboard in the stand-in's plain form
//   <document initialViewController="sceneId">
//     <viewController id=".." customClass="Class or [Register] name" storyboardIdentifier="..">   (also pageViewController)
//       <outlet property="name" action="sel:" segue="segueId"/>     (the button wired to an action or segue)
//       <segue identifier=".." destination="sceneId" kind="show|push|modal|unwind|embed"/>
//       <tableViewCell reuseIdentifier=".." customClass=".."/>     (a cell prototype for DequeueReusableCell)
//     </viewController>
//     <navigationController id=".." storyboardIdentifier=".." rootViewController="sceneId"/>
//   </document>
// and UIStoryboardSegue. A controller is made by its (IntPtr) constructor (else its () one); its [Outlet]s are
// connected when its view loads (Screen.Connect).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Foundation;

namespace UIKit
{
	public class UIStoryboardSegue : NSObject
	{
		internal UIStoryboardSegue (string identifier, UIViewController destination)
		{
			Identifier = identifier;
			DestinationViewController = destination;
		}
		public string Identifier { get; }
		public UIViewController DestinationViewController { get; }
	}

	public class UIStoryboard : NSObject
	{
		internal static UIStoryboard Current;
		readonly XElement root;
		UIStoryboard (XElement root) { this.root = root; }

		public static UIStoryboard FromName (string name, NSBundle storyboardBundleOrNil)
		{
			var path = Path.Combine ((storyboardBundleOrNil ?? NSBundle.MainBundle).BundlePath, name + ".storyboard");
			if (!File.Exists (path))
				throw new Exception ("Could not find a storyboard named '" + name + "' in bundle " + Path.GetDirectoryName (path));
			return Current = new UIStoryboard (XDocument.Load (path).Root);
		}

		IEnumerable<XElement> Scenes => root.Elements ().Where (e => e.Attribute ("id") != null);
		XElement Scene (string id) => Scenes.FirstOrDefault (s => (string) s.Attribute ("id") == id);
		internal XElement SceneOf (UIViewController vc)
			=> (vc.SceneId != null ? Scene (vc.SceneId) : null) ?? Scenes.FirstOrDefault (s => Screen.FindType ((string) s.Attribute ("customClass")) == vc.GetType ());

		public UIViewController InstantiateInitialViewController () => Create (Scene ((string) root.Attribute ("initialViewController")));
		public UIViewController InstantiateViewController (string identifier)
		{
			var scene = Scenes.FirstOrDefault (s => (string) s.Attribute ("storyboardIdentifier") == identifier)
				?? throw new Exception ("Storyboard doesn't contain a view controller with identifier '" + identifier + "'");
			return Create (scene);
		}

		UIViewController Create (XElement scene)
		{
			UIViewController vc;
			if (scene.Name == "navigationController")
				vc = new UINavigationController (Create (Scene ((string) scene.Attribute ("rootViewController"))));
			else {
				var cls = (string) scene.Attribute ("customClass");
				vc = (UIViewController) Screen.Create (Screen.FindType (cls) ?? throw new Exception ("Unknown class " + cls + " in storyboard"));
			}
			vc.Storyboard = this;
			vc.SceneId = (string) scene.Attribute ("id");
			return vc;
		}

		// The <outlet> element of a controller's outlet.
		internal static XElement OutletSpec (object owner, string property)
			=> (owner as UIViewController)?.Storyboard?.SceneOf ((UIViewController) owner)?.Elements ("outlet").FirstOrDefault (o => (string) o.Attribute ("property") == property);

		internal static Type CellClass (string reuseIdentifier)
		{
			var cell = Current?.root.Descendants ("tableViewCell").FirstOrDefault (c => (string) c.Attribute ("reuseIdentifier") == reuseIdentifier);
			return cell == null ? null : Screen.FindType ((string) cell.Attribute ("customClass"));
		}

		internal void Embed (UIViewController vc)
		{
			foreach (var s in SceneOf (vc)?.Elements ("segue").Where (s => (string) s.Attribute ("kind") == "embed") ?? Enumerable.Empty<XElement> ()) {
				var child = Create (Scene ((string) s.Attribute ("destination")));
				vc.AddChildViewController (child);
				vc.PrepareForSegue (new UIStoryboardSegue ((string) s.Attribute ("identifier"), child), vc);
			}
		}

		internal bool HasSegue (UIViewController source, string identifier) => FindSegue (source, identifier) != null;
		XElement FindSegue (UIViewController source, string identifier)
			=> SceneOf (source)?.Elements ("segue").FirstOrDefault (s => (string) s.Attribute ("identifier") == identifier);

		internal bool Perform (UIViewController source, string identifier, NSObject sender)
		{
			var s = FindSegue (source, identifier);
			if (s == null) return false;
			var kind = (string) s.Attribute ("kind");
			var destId = (string) s.Attribute ("destination");
			var destType = Screen.FindType ((string) Scene (destId)?.Attribute ("customClass"));
			var dest = kind == "unwind" ? Screen.Find (c => c.SceneId == destId || c.GetType () == destType) : Create (Scene (destId));
			if (dest == null) return false;
			source.PrepareForSegue (new UIStoryboardSegue (identifier, dest), sender);
			var nav = source as UINavigationController ?? source.NavigationController;
			if (kind == "unwind")
				Screen.UnwindTo (dest);
			else if ((kind == "show" || kind == "push") && nav != null)
				nav.PushViewController (dest, true);
			else
				source.PresentViewController (dest, true, null);
			return true;
		}
	}
}
