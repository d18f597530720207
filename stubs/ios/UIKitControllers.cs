// Stands in for Xamarin.iOS UIKit's view controllers (plain, navigation, page), alerts and the application delegate.
// Showing a controller runs its ViewDidLoad (once), ViewWillAppear and ViewDidAppear; leaving runs the Disappear pair.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Controllers follow parent links only; the completion handlers of present, dismiss and page
	/// changes run synchronously, while UIKit runs them after the transition.
	/// </summary>
	public enum UIModalPresentationStyle { FullScreen = 0, OverCurrentContext = 6 }

	public class UIViewController : UIResponder
	{
		public UIViewController () { }
		public UIViewController (IntPtr handle) : base (handle) { }

		UIView view;
		public UIView View {
			get {
				// The view starts as a plain UIView with the fixed screen bounds and ViewDidLoad
				// runs on first access; unlike UIKit, no LoadView is called first.
				if (view == null) {
					view = new UIView (UIScreen.MainScreen.Bounds);
					Screen.Connect (this);
					Storyboard?.Embed (this);
					ViewDidLoad ();
				}
				return view;
			}
		}
		public bool IsViewLoaded => view != null;
		public string Title { get; set; }
		public UIStoryboard Storyboard { get; internal set; }
		internal string SceneId;

		internal readonly List<UIViewController> Children = new List<UIViewController> ();
		public UIViewController [] ChildViewControllers => Children.ToArray ();
		public UIViewController ParentViewController { get; internal set; }
		public void AddChildViewController (UIViewController child)
		{
			child.RemoveFromParentViewController ();
			Children.Add (child);
			child.ParentViewController = this;
		}
		public void RemoveFromParentViewController ()
		{
			ParentViewController?.Children.Remove (this);
			ParentViewController = null;
		}

		public UINavigationController NavigationController {
			get {
				for (var p = ParentViewController; p != null; p = p.ParentViewController)
					if (p is UINavigationController n) return n;
				return null;
			}
		}

		// Presentation is kept by the outermost parent, as UIKit's presentation context.
		internal UIViewController Presented, Presenting;
		internal UIViewController Host { get { var h = this; while (h.ParentViewController != null) h = h.ParentViewController; return h; } }
		public UIViewController PresentedViewController => Host.Presented;
		public UIViewController PresentingViewController => Host.Presenting;
		internal bool Appeared;
		// OverCurrentContext leaves the presenter shown: it gets no Disappear/Appear calls, as in UIKit.
		public UIModalPresentationStyle ModalPresentationStyle { get; set; }

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear (bool animated) { }
		public virtual void ViewDidAppear (bool animated) { }
		public virtual void ViewWillDisappear (bool animated) { }
		public virtual void ViewDidDisappear (bool animated) { }

		public virtual void PrepareForSegue (UIStoryboardSegue segue, NSObject sender) { }
		public virtual bool ShouldPerformSegue (string segueIdentifier, NSObject sender) => true;
		public virtual void PerformSegue (string identifier, NSObject sender)
		{
			if (Storyboard == null || !Storyboard.Perform (this, identifier, sender))
				throw new Exception ("Receiver (" + GetType ().Name + ") has no segue with identifier '" + identifier + "'");
		}

		public virtual void PresentViewController (UIViewController viewControllerToPresent, bool animated, Action completionHandler)
		{
			Screen.Present (this, viewControllerToPresent);
			// Runs right after Screen.Present, synchronously, and animated is ignored; UIKit calls
			// the handler once the presentation has finished.
			completionHandler?.Invoke ();
		}
		public virtual void DismissViewController (bool animated, Action completionHandler)
		{
			Screen.Dismiss (this);
			completionHandler?.Invoke ();
		}
	}

	public class UINavigationBar : UIView
	{
		public UIColor BarTintColor { get; set; }
	}

	public class UINavigationController : UIViewController
	{
		public UINavigationController () { }
		public UINavigationController (IntPtr handle) : base (handle) { }
		public UINavigationController (UIViewController rootViewController) { AddChildViewController (rootViewController); }

		public UINavigationBar NavigationBar { get; } = new UINavigationBar ();
		/// <summary>
		/// Does nothing, so the bar stays as it was, unlike UIKit, which hides or shows it.
		/// </summary>
		public void SetNavigationBarHidden (bool hidden, bool animated) { }

		public UIViewController [] ViewControllers {
			get => ChildViewControllers;
			set => Screen.Replace (this, () => {
				foreach (var c in ChildViewControllers) c.RemoveFromParentViewController ();
				foreach (var c in value) AddChildViewController (c);
			});
		}
		public UIViewController TopViewController => Children.LastOrDefault ();

		public virtual void PushViewController (UIViewController viewController, bool animated)
			=> Screen.Replace (this, () => AddChildViewController (viewController));
		public virtual UIViewController PopViewController (bool animated)
		{
			if (Children.Count < 2) return null;
			var top = TopViewController;
			Screen.Replace (this, () => top.RemoveFromParentViewController ());
			return top;
		}
		public virtual UIViewController [] PopToRootViewController (bool animated)
		{
			var popped = Children.Skip (1).ToArray ();
			if (popped.Length > 0)
				Screen.Replace (this, () => { foreach (var c in popped) c.RemoveFromParentViewController (); });
			return popped;
		}
		public virtual UIViewController [] PopToViewController (UIViewController viewController, bool animated)
		{
			var popped = Children.Skip (Children.IndexOf (viewController) + 1).ToArray ();
			if (popped.Length > 0)
				Screen.Replace (this, () => { foreach (var c in popped) c.RemoveFromParentViewController (); });
			return popped;
		}
	}

	public enum UIPageViewControllerNavigationDirection { Forward, Reverse }
	public delegate void UICompletionHandler (bool finished);

	public class UIPageViewControllerDataSource : NSObject
	{
		public virtual UIViewController GetPreviousViewController (UIPageViewController pageViewController, UIViewController referenceViewController) => null;
		public virtual UIViewController GetNextViewController (UIPageViewController pageViewController, UIViewController referenceViewController) => null;
	}

	public class UIPageViewController : UIViewController
	{
		public UIPageViewController () { }
		public UIPageViewController (IntPtr handle) : base (handle) { }
		public UIPageViewControllerDataSource DataSource { get; set; }
		public UIViewController [] ViewControllers => ChildViewControllers;
		public void SetViewControllers (UIViewController [] viewControllers, UIPageViewControllerNavigationDirection direction, bool animated, UICompletionHandler completionHandler)
		{
			Screen.Replace (this, () => {
				foreach (var c in ChildViewControllers) c.RemoveFromParentViewController ();
				foreach (var c in viewControllers) AddChildViewController (c);
			});
			completionHandler?.Invoke (true);
		}

		// A swipe: left turns to the next page, right to the previous one, as the data source gives them.
		internal bool Turn (bool next)
		{
			var current = Children.FirstOrDefault ();
			if (DataSource == null || current == null) return false;
			var page = next ? DataSource.GetNextViewController (this, current) : DataSource.GetPreviousViewController (this, current);
			if (page == null) return false;
			SetViewControllers (new [] { page }, next ? UIPageViewControllerNavigationDirection.Forward : UIPageViewControllerNavigationDirection.Reverse, true, null);
			return true;
		}
	}

	public enum UIAlertControllerStyle { ActionSheet, Alert }
	public enum UIAlertActionStyle { Default, Cancel, Destructive }

	public class UIAlertAction : NSObject
	{
		public string Title { get; private set; }
		internal Action<UIAlertAction> Handler;
		/// <summary>
		/// The style is dropped; UIKit keeps it on the action's Style.
		/// </summary>
		public static UIAlertAction Create (string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
			=> new UIAlertAction { Title = title, Handler = handler };
	}

	public class UIAlertController : UIViewController
	{
		public string Message { get; set; }
		readonly List<UIAlertAction> actions = new List<UIAlertAction> ();
		public UIAlertAction [] Actions => actions.ToArray ();
		/// <summary>
		/// The preferred style is dropped, so alerts and action sheets are alike here, unlike
		/// UIKit's PreferredStyle.
		/// </summary>
		public static UIAlertController Create (string title, string message, UIAlertControllerStyle preferredStyle)
			=> new UIAlertController { Title = title, Message = message };
		public void AddAction (UIAlertAction action) => actions.Add (action);
	}

	public class UIAlertViewDelegate : NSObject { }

	public class UIAlertView : UIView
	{
		readonly List<string> buttons = new List<string> ();
		TaskCompletionSource<nint> shown;
		public UIAlertView () { }
		/// <summary>
		/// The delegate is not stored, so clicks reach no UIAlertViewDelegate as they would in
		/// UIKit.
		/// </summary>
		public UIAlertView (string title, string message, UIAlertViewDelegate del, string cancelButtonTitle, params string [] otherButtons)
		{
			Title = title;
			Message = message;
			if (cancelButtonTitle != null) AddButton (cancelButtonTitle);
			foreach (var b in otherButtons ?? new string [0]) AddButton (b);
		}
		public string Title { get; set; }
		public string Message { get; set; }
		public nint AddButton (string title) { buttons.Add (title); return buttons.Count - 1; }
		public void Show () => Screen.Alerts.Add (this);
		public Task<nint> ShowAsync ()
		{
			shown = new TaskCompletionSource<nint> ();
			Show ();
			return shown.Task;
		}
		internal void Click (nint index)
		{
			Screen.Alerts.Remove (this);
			shown?.TrySetResult (index);
		}
		internal IEnumerable<string> Buttons => buttons;
	}

	public class UIApplicationDelegate : UIResponder
	{
		public virtual UIWindow Window { get; set; }
		public virtual bool FinishedLaunching (UIApplication application, NSDictionary launchOptions) => true;
		public virtual void OnActivated (UIApplication application) { }
		public virtual void OnResignActivation (UIApplication application) { }
		public virtual void DidEnterBackground (UIApplication application) { }
		public virtual void WillEnterForeground (UIApplication application) { }
		public virtual void WillTerminate (UIApplication application) { }
	}
}
