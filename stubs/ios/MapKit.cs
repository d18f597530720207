// Stands in for MapKit: the map keeps its annotations, region and user location (from the GPS stand-in) and draws
// nothing. The text loop's "pin <n>" taps the n-th annotation (0 = first) through the map's delegate, "callout" taps
// the selected annotation's callout button, and the screen lists the pins (StandInDescribe).
using System;
using System.Collections.Generic;
using System.Linq;
using CoreLocation;
using Foundation;
using UIKit;

namespace MapKit
{
	public interface IMKAnnotation
	{
		CLLocationCoordinate2D Coordinate { get; }
		string Title { get; }
		string Subtitle { get; }
	}

	public abstract class MKAnnotation : NSObject, IMKAnnotation
	{
		public abstract CLLocationCoordinate2D Coordinate { get; }
		public virtual string Title => null;
		public virtual string Subtitle => null;
	}

	public class MKPointAnnotation : NSObject, IMKAnnotation
	{
		public CLLocationCoordinate2D Coordinate { get; set; }
		public string Title { get; set; }
		public string Subtitle { get; set; }
	}

	public class MKUserLocation : NSObject, IMKAnnotation
	{
		public CLLocation Location => CLLocation.FromGps ();
		public CLLocationCoordinate2D Coordinate => Location?.Coordinate ?? default;
		public string Title => "Current Location";
		public string Subtitle => null;
	}

	public struct MKCoordinateSpan
	{
		public double LatitudeDelta, LongitudeDelta;
		public MKCoordinateSpan (double latitudeDelta, double longitudeDelta) { LatitudeDelta = latitudeDelta; LongitudeDelta = longitudeDelta; }
	}

	public struct MKCoordinateRegion
	{
		public CLLocationCoordinate2D Center;
		public MKCoordinateSpan Span;
		public MKCoordinateRegion (CLLocationCoordinate2D center, MKCoordinateSpan span) { Center = center; Span = span; }
	}

	public class MKAnnotationView : UIView
	{
		public MKAnnotationView (IntPtr handle) : base (handle) { }
		public MKAnnotationView (IMKAnnotation annotation, string reuseIdentifier) { Annotation = annotation; ReuseIdentifier = reuseIdentifier; }
		public virtual IMKAnnotation Annotation { get; set; }
		public string ReuseIdentifier { get; }
		public bool CanShowCallout { get; set; }
		public UIView RightCalloutAccessoryView { get; set; }
		public UIView LeftCalloutAccessoryView { get; set; }
		public UIImage Image { get; set; }
		public bool Selected { get; set; }
	}

	public class MKPinAnnotationView : MKAnnotationView
	{
		public MKPinAnnotationView (IntPtr handle) : base (handle) { }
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

		public MKMapView () { }
		public MKMapView (IntPtr handle) : base (handle) { }

		public MKMapViewDelegate Delegate { get; set; }
		public bool ShowsUserLocation { get; set; }
		public MKUserLocation UserLocation { get; } = new MKUserLocation ();
		public MKCoordinateRegion Region { get; set; }
		public void SetRegion (MKCoordinateRegion region, bool animated) => Region = region;
		public void SetCenterCoordinate (CLLocationCoordinate2D coordinate, bool animated) => Region = new MKCoordinateRegion (coordinate, Region.Span);

		public IMKAnnotation [] Annotations => annotations.ToArray ();
		public void AddAnnotation (IMKAnnotation annotation) => annotations.Add (annotation);
		public void AddAnnotations (params IMKAnnotation [] annotations) => this.annotations.AddRange (annotations);
		public void RemoveAnnotation (IMKAnnotation annotation) => RemoveAnnotations (annotation);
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
			v.Selected = true;
			Delegate?.DidSelectAnnotationView (this, v);
		}

		public void DeselectAnnotation (IMKAnnotation annotation, bool animated)
		{
			if (selected == null || selected.Annotation != annotation) return;
			var v = selected;
			selected = null;
			v.Selected = false;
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

		internal override string Describe () => "map " + annotations.Count + " pins, center " + Region.Center + (ShowsUserLocation ? ", user location " + (UserLocation.Location?.Coordinate.ToString () ?? "unknown") : "");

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
