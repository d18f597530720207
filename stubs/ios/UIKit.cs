// Stands in for Xamarin.iOS UIKit's views and controls: they keep their state (text, titles and images per state,
// hidden, alpha, frame, enabled, ...) and draw nothing. The stand-in's screen (Screen.cs) prints them through Describe().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Views here only hold values: nothing is laid out, drawn or animated, and screen, device and
	/// keyboard figures are fixed rather than read from the device.
	/// </summary>
	public enum UIControlState { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4 }
	public enum UIViewContentMode { ScaleToFill, ScaleAspectFit, ScaleAspectFill, Redraw, Center, Top, Bottom, Left, Right }
	public enum UIUserInterfaceIdiom { Unspecified = -1, Phone, Pad }
	public enum UISwipeGestureRecognizerDirection { Right = 1, Left = 2, Up = 4, Down = 8 }

	public class UIResponder : NSObject
	{
		public UIResponder () { }
		public UIResponder (IntPtr handle) : base (handle) { }
		public virtual bool ResignFirstResponder () => true;
	}

	public class UIViewAppearance
	{
		public UIColor TintColor { get; set; }
	}

	public class UIView : UIResponder
	{
		public UIView () { }
		public UIView (IntPtr handle) : base (handle) { }
		public UIView (CGRect frame) { Frame = frame; }

		public static UIViewAppearance Appearance { get; } = new UIViewAppearance ();
		public virtual CGRect Frame { get; set; }
		public CGRect Bounds => new CGRect (0, 0, Frame.Width, Frame.Height);
		public CGPoint Center {
			get => new CGPoint (Frame.X + Frame.Width / 2, Frame.Y + Frame.Height / 2);
			set => Frame = new CGRect (value.X - Frame.Width / 2, value.Y - Frame.Height / 2, Frame.Width, Frame.Height);
		}
		public bool Hidden { get; set; }
		public nfloat Alpha { get; set; } = 1;
		public UIColor BackgroundColor { get; set; }
		public CGAffineTransform Transform { get; set; } = CGAffineTransform.MakeIdentity ();
		public UIViewContentMode ContentMode { get; set; }
		public string AccessibilityLabel { get; set; }
		public string AccessibilityHint { get; set; }
		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
		public CoreAnimation.CALayer Layer { get; } = new CoreAnimation.CALayer ();

		readonly List<UIView> subviews = new List<UIView> ();
		public UIView Superview { get; private set; }
		public UIView [] Subviews => subviews.ToArray ();
		public virtual void AddSubview (UIView view)
		{
			view.RemoveFromSuperview ();
			subviews.Add (view);
			view.Superview = this;
		}
		public virtual void RemoveFromSuperview ()
		{
			Superview?.subviews.Remove (this);
			Superview = null;
		}

		readonly List<UIGestureRecognizer> recognizers = new List<UIGestureRecognizer> ();
		public UIGestureRecognizer [] GestureRecognizers => recognizers.ToArray ();
		public void AddGestureRecognizer (UIGestureRecognizer recognizer) => recognizers.Add (recognizer);
		public void RemoveGestureRecognizer (UIGestureRecognizer recognizer) => recognizers.Remove (recognizer);

		/// <summary>
		/// Both overloads run the animation block at once and ignore the duration; the completion
		/// follows synchronously, while UIKit animates over the duration and calls the completion
		/// when the animation ends.
		/// </summary>
		public static void Animate (double duration, Action animation) => animation ();
		public static void Animate (double duration, Action animation, Action completion) { animation (); completion?.Invoke (); }

		// Hooks for the stand-in's screen: what the view shows (one line, null = nothing to print), and a command
		// of the loop it takes (MapKit's MKMapView takes "pin <n>" and "callout" by overriding Command).
		internal virtual string Describe () => null;
		internal virtual bool Command (string verb, string arg) => false;
		internal virtual void Lines (List<string> lines, string indent) { }
		internal static string Quote (string s) => s == null ? "-" : "\"" + s.Replace ("\n", "\\n") + "\"";
	}

	public class UIWindow : UIView
	{
		public UIWindow () { }
		public UIWindow (CGRect frame) : base (frame) { }
		public virtual UIViewController RootViewController { get; set; }
		public void MakeKeyAndVisible () { UIApplication.SharedApplication.KeyWindow = this; }
	}

	public class UIImage : NSObject
	{
		public UIImage (string filename) : this (filename, true) { }
		UIImage (string filename, bool throwIfMissing)
		{
			if (filename == null || !File.Exists (filename)) {
				if (throwIfMissing)
					throw new Exception ("Could not initialize an instance of the type 'UIKit.UIImage': the native 'initWithContentsOfFile:' method returned nil.");
				return;
			}
			Name = filename.StartsWith (NSBundle.MainBundle.BundlePath + "/") ? filename.Substring (NSBundle.MainBundle.BundlePath.Length + 1) : filename;
		}
		// The file (bundle-relative when in the bundle) the image was loaded from.
		public string Name { get; private set; }
		public override string Description => "<UIImage " + Name + ">";

		public static UIImage FromFile (string filename)
		{
			var img = new UIImage (filename, false);
			return img.Name == null ? null : img;
		}
		public static UIImage FromBundle (string name)
		{
			if (string.IsNullOrEmpty (name)) return null;
			var path = Path.Combine (NSBundle.MainBundle.BundlePath, name);
			return FromFile (path) ?? (Path.HasExtension (name) ? null : FromFile (path + ".png"));
		}
		/// <summary>
		/// Any non-null data gives an image named (data) without decoding it; UIKit returns null
		/// when the data is not a readable image.
		/// </summary>
		public static UIImage LoadFromData (NSData data) => data == null ? null : new UIImage ("", false) { Name = "(data)" };
	}

	public class UIColor : NSObject
	{
		readonly string name;
		UIColor (string name) { this.name = name; }
		public static UIColor Red => new UIColor ("red");
		public static UIColor Green => new UIColor ("green");
		public static UIColor FromRGB (int red, int green, int blue) => new UIColor ($"rgb({red},{green},{blue})");
		public override string Description => name;
	}

	public class UIScreen : NSObject
	{
		public static UIScreen MainScreen { get; } = new UIScreen ();
		/// <summary>
		/// Always a 375 by 667 point rectangle, unlike UIKit, which gives the actual screen's size.
		/// </summary>
		public CGRect Bounds => new CGRect (0, 0, 375, 667);
	}

	public class UIDevice : NSObject
	{
		public static UIDevice CurrentDevice { get; } = new UIDevice ();
		/// <summary>
		/// Always Phone, whatever the device, unlike UIKit.
		/// </summary>
		public UIUserInterfaceIdiom UserInterfaceIdiom => UIUserInterfaceIdiom.Phone;
	}

	public static class UIKeyboard
	{
		public static readonly NSString DidShowNotification = new NSString ("UIKeyboardDidShowNotification");
		/// <summary>
		/// Ignores the notification and gives a fixed frame; UIKit reads the keyboard's end frame
		/// from the notification's user info.
		/// </summary>
		public static CGRect FrameEndFromNotification (NSNotification n) => new CGRect (0, 451, 375, 216);

		// The keyboard comes up when editing begins.
		internal static void Show () => NSNotificationCenter.DefaultCenter.PostNotificationName (DidShowNotification, null);
	}

	public class UILabel : UIView
	{
		public UILabel () { }
		public UILabel (IntPtr handle) : base (handle) { }
		public UILabel (CGRect frame) : base (frame) { }
		public virtual string Text { get; set; }
		internal override string Describe () => "label " + Quote (Text);
	}

	public class UIControl : UIView
	{
		public UIControl () { }
		public UIControl (IntPtr handle) : base (handle) { }
		public UIControl (CGRect frame) : base (frame) { }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Selected { get; set; }
		public virtual bool Highlighted { get; set; }
		/// <summary>
		/// Gives one state, Disabled before Highlighted before Selected; UIKit's state is a bitmask
		/// that can combine them.
		/// </summary>
		public UIControlState State => !Enabled ? UIControlState.Disabled : Highlighted ? UIControlState.Highlighted : Selected ? UIControlState.Selected : UIControlState.Normal;
		public event EventHandler TouchUpInside, EditingChanged;
		internal void Tapped () => TouchUpInside?.Invoke (this, EventArgs.Empty);
		internal void Changed () => EditingChanged?.Invoke (this, EventArgs.Empty);
		internal string State_ () => (Enabled ? "" : " disabled") + (Selected ? " selected" : "") + (Highlighted ? " highlighted" : "");
	}

	public enum UIButtonType { Custom, System, DetailDisclosure, InfoLight, InfoDark, ContactAdd, RoundedRect = System }

	public class UIButton : UIControl
	{
		public UIButton () { }
		public UIButton (IntPtr handle) : base (handle) { }
		public UIButton (CGRect frame) : base (frame) { }
		/// <summary>
		/// The type is ignored and a plain button comes back, unlike UIKit, which builds a button
		/// of that type.
		/// </summary>
		public static UIButton FromType (UIButtonType type) => new UIButton ();

		readonly Dictionary<UIControlState, string> titles = new Dictionary<UIControlState, string> ();
		readonly Dictionary<UIControlState, UIImage> images = new Dictionary<UIControlState, UIImage> ();
		readonly Dictionary<UIControlState, UIImage> backgrounds = new Dictionary<UIControlState, UIImage> ();
		static T For<T> (Dictionary<UIControlState, T> d, UIControlState s) => d.TryGetValue (s, out var v) ? v : d.TryGetValue (UIControlState.Normal, out v) ? v : default;

		public void SetTitle (string title, UIControlState forState) => titles [forState] = title;
		public string Title (UIControlState state) => For (titles, state);
		public void SetImage (UIImage image, UIControlState forState) => images [forState] = image;
		public void SetBackgroundImage (UIImage image, UIControlState forState) => backgrounds [forState] = image;

		internal override string Describe ()
		{
			string title = Title (State), image = For (images, State)?.Name, bg = For (backgrounds, State)?.Name;
			return "button" + (title != null ? " " + Quote (title) : "") + (image != null ? " image=" + image : "") + (bg != null ? " bg=" + bg : "") + State_ ();
		}
	}

	public class UIImageView : UIView
	{
		public UIImageView () { }
		public UIImageView (IntPtr handle) : base (handle) { }
		public UIImageView (CGRect frame) : base (frame) { }
		public UIImageView (UIImage image) { Image = image; }
		public virtual UIImage Image { get; set; }
		internal override string Describe () => "image " + (Image?.Name ?? "-");
	}

	public class UIProgressView : UIView
	{
		public UIProgressView () { }
		public UIProgressView (IntPtr handle) : base (handle) { }
		float progress;
		/// <summary>
		/// The value is stored as given and animated is ignored; UIKit pins progress to the range 0
		/// to 1.
		/// </summary>
		public void SetProgress (float progress, bool animated) => this.progress = progress;
		internal override string Describe () => "progress " + progress.ToString ("0.###", System.Globalization.CultureInfo.InvariantCulture);
	}

	// The project's own shape (RegisterViewController): a condition over the field, the range and the typed text.
	public delegate bool UITextFieldCondition (UITextField textField, NSRange range, string replacementString);

	public class UITextField : UIControl
	{
		public UITextField () { }
		public UITextField (IntPtr handle) : base (handle) { }
		public virtual string Text { get; set; } = "";

		internal void Type (string text)
		{
			UIKeyboard.Show ();
			Text = text;
			Changed ();
		}
		internal override string Describe () => "field " + Quote (Text) + State_ ();
	}

	public class UIScrollView : UIView
	{
		public UIScrollView () { }
		public UIScrollView (IntPtr handle) : base (handle) { }
		public CGPoint ContentOffset { get; set; }
		public void SetContentOffset (CGPoint contentOffset, bool animated) => ContentOffset = contentOffset;
	}

	public class UITextView : UIScrollView
	{
		public UITextView () { }
		public UITextView (IntPtr handle) : base (handle) { }
		public virtual string Text { get; set; } = "";
		public NSObject WeakDelegate { get; set; }

		internal void Type (string text)
		{
			Screen.Export (WeakDelegate, "textViewDidBeginEditing:", this);
			UIKeyboard.Show ();
			Text = text;
			Screen.Export (WeakDelegate, "textViewDidChange:", this);
			Screen.Export (WeakDelegate, "textViewDidEndEditing:", this);
		}
		internal override string Describe () => "text " + Quote (Text);
	}

	public class UIPickerViewModel : NSObject
	{
		public virtual nint GetComponentCount (UIPickerView pickerView) => 1;
		public virtual nint GetRowsInComponent (UIPickerView pickerView, nint component) => 0;
		public virtual string GetTitle (UIPickerView pickerView, nint row, nint component) => null;
		public virtual void Selected (UIPickerView pickerView, nint row, nint component) { }
	}

	public class UIPickerView : UIView
	{
		public UIPickerView () { }
		public UIPickerView (IntPtr handle) : base (handle) { }
		public UIPickerView (CGRect frame) : base (frame) { }
		UIPickerViewModel model;
		nint selected;
		public UIPickerViewModel Model { get => model; set { model = value; selected = 0; } }
		/// <summary>
		/// Component and animated are ignored, so this stub keeps a single selected row, where
		/// UIKit keeps one per component.
		/// </summary>
		public void Select (nint row, nint component, bool animated) => selected = row;

		internal void Pick (nint row) { selected = row; model?.Selected (this, row, 0); }
		internal override string Describe () => "picker selected=" + selected;
		internal override void Lines (List<string> lines, string indent)
		{
			if (model == null) return;
			var n = model.GetRowsInComponent (this, 0);
			for (nint i = 0; i < n; i++)
				lines.Add (indent + "[" + i + "] " + model.GetTitle (this, i, 0) + (i == selected ? " *" : ""));
		}
	}

	public abstract class UIGestureRecognizer : NSObject
	{
		internal Action Fire;
	}

	public class UISwipeGestureRecognizer : UIGestureRecognizer
	{
		public UISwipeGestureRecognizer (Action<UISwipeGestureRecognizer> action) { Fire = () => action (this); }
		public UISwipeGestureRecognizerDirection Direction { get; set; } = UISwipeGestureRecognizerDirection.Right;
	}

	public class UITapGestureRecognizer : UIGestureRecognizer
	{
		public UITapGestureRecognizer (Action action) { Fire = action; }
	}
}
