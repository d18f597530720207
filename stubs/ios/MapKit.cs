// Stands in for MapKit: the map keeps its annotations and centre and draws nothing. The text loop's "pin <n>" taps
// the n-th annotation (0 = first) through the map's delegate, "callout" taps the selected annotation's callout button,
// and the screen lists the pins (StandInDescribe).
using System;
using System.Collections.Generic;
using CoreLocation;
using Foundation;
using UIKit;

namespace MapKit
{
	public interface IMKAnnotation
	{
		CLLocationCoordinate2D Coordinate { get; }
		string Title { get; }
	}

	public abstract class MKAnnotation : NSObject, IMKAnnotation
	{
		public abstract CLLocationCoordinate2D Coordinate { get; }
		public virtual string Title => null;
	}

	public class MKAnnotationView : UIView
	{
		public MKAnnotationView (IMKAnnotation annotation, string reuseIdentifier) { Annotation = annotation; }
		public virtual IMKAnnotation Annotation { get; set; }
		public bool CanShowCallout { get; set; }
		public UIView RightCalloutAccessoryView { get; set; }
		public UIView LeftCalloutAccessoryView { get; set; }
	}

	public class MKPinAnnotationView : MKAnnotationView
	{
		public MKPinAnnotationView (IMKAnnotation annotation, string reuseIdentifier) : base (annotation, reuseIdentifier) { }
	}

	public class MKMapViewDelegate : NSObject
	{
		public virtual MKAnnotationView GetViewForAnnotation (MKMapView mapView, IMKAnnotation annotation) => null;
		public virtual void DidSelectAnnotationView (MKMapView mapView, MKAnnotationView view) { }
		public virtual void DidDeselectAnnotationView (MKMapView mapView, MKAnnotationView view) { }
		public virtual void CalloutAccessoryControlTapped (MKMapView mapView, MKAnnotationView view, UIControl control) { }
	}

	public class MKMapView : UIView
	{
		readonly List<IMKAnnotation> annotations = new List<IMKAnnotation> ();
		readonly Dictionary<IMKAnnotation, MKAnnotationView> views = new Dictionary<IMKAnnotation, MKAnnotationView> ();
		MKAnnotationView selected;
		CLLocationCoordinate2D center;

		public MKMapViewDelegate Delegate { get; set; }
		public void SetCenterCoordinate (CLLocationCoordinate2D coordinate, bool animated) => center = coordinate;

		public IMKAnnotation [] Annotations => annotations.ToArray ();
		public void AddAnnotation (IMKAnnotation annotation) => annotations.Add (annotation);
		public void RemoveAnnotations (params IMKAnnotation [] annotations)
		{
			foreach (var a in annotations) {
				if (views.Remove (a, out var v) && v == selected) selected = null;
				this.annotations.Remove (a);
			}
		}

		// Views are made when a pin is first shown (tapped here) and then kept; none is handed out for reuse.
		public MKAnnotationView DequeueReusableAnnotation (string withViewIdentifier) => null;

		MKAnnotationView ViewFor (IMKAnnotation a)
		{
			if (!views.TryGetValue (a, out var v))
				views [a] = v = Delegate?.GetViewForAnnotation (this, a) ?? new MKPinAnnotationView (a, null) { CanShowCallout = true };
			return v;
		}

		public void SelectAnnotation (IMKAnnotation annotation, bool animated)
		{
			var v = ViewFor (annotation);
			if (v == selected) return;
			DeselectAnnotation (selected?.Annotation, animated);
			selected = v;
			Delegate?.DidSelectAnnotationView (this, v);
		}

		public void DeselectAnnotation (IMKAnnotation annotation, bool animated)
		{
			if (selected == null || selected.Annotation != annotation) return;
			var v = selected;
			selected = null;
			Delegate?.DidDeselectAnnotationView (this, v);
		}

		public void StandInTapPin (int n)
		{
			if (n < 0 || n >= annotations.Count) Console.WriteLine ("map: no pin " + n);
			else SelectAnnotation (annotations [n], true);
		}

		// A tap on the selected pin's callout button (its right accessory, else its left one).
		public void StandInTapCallout ()
		{
			var control = (selected?.RightCalloutAccessoryView ?? selected?.LeftCalloutAccessoryView) as UIControl;
			if (control == null) Console.WriteLine ("map: no callout button");
			else Delegate?.CalloutAccessoryControlTapped (this, selected, control);
		}

		// What the screen prints for the map: a header line, then "[n] title lat,lon" per pin (" *" = selected).
		public string StandInDescribe ()
		{
			var lines = new List<string> { Describe () };
			Lines (lines, "  ");
			return string.Join ("\n", lines);
		}

		internal override string Describe () => "map " + annotations.Count + " pins, center " + center;

		internal override void Lines (List<string> lines, string indent)
		{
			for (int i = 0; i < annotations.Count; i++)
				lines.Add (indent + "[" + i + "] " + Quote (TitleOf (annotations [i])) + " " + annotations [i].Coordinate
					+ (views.TryGetValue (annotations [i], out var v) && v == selected ? " *" : ""));
		}

		static string TitleOf (IMKAnnotation a)
		{
			try { return a.Title; } catch (Exception e) { return "(" + e.GetType ().Name + ")"; }
		}

		internal override bool Command (string verb, string arg)
		{
			if (verb == "pin" && int.TryParse (arg, out var n)) StandInTapPin (n);
			else if (verb == "callout") StandInTapCallout ();
			else return false;
			return true;
		}
	}
}
