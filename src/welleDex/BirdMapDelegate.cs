using System;

using UIKit;
using MapKit;
using Foundation;

namespace welleDex
{
	public class BirdMapDelegate : MKMapViewDelegate
	{
		BirdMapView birdView;
		UIImage birdImage;
		SpottingsViewController parent;

		public BirdMapDelegate(SpottingsViewController parent)
		{
			birdView = new BirdMapView ();
			this.parent = parent;

		}

		/// <summary>
		/// The cast assumes every annotation on this map is a BirdSpottingAnnotation.
		/// </summary>
		public override void DidSelectAnnotationView(MKMapView mapView, MKAnnotationView view)
		{		
			// Should attach custom BirdMapView instead of system callout
			BirdSpottingAnnotation annotation = (BirdSpottingAnnotation)view.Annotation;

			NSBundle Bundle = NSBundle.MainBundle;

			string imgName = annotation.bird.image;

			// The image is loaded from the app bundle as <bird.image>.jpg.
			string pathToJpg = Bundle.PathForResource(imgName, "jpg");
			UIImage image = new UIImage(pathToJpg);

			view.LeftCalloutAccessoryView.AccessibilityLabel = image.Description;

			birdView.SetImage (image);
			birdView.SetText (annotation.bird.commonName.English.ToUpper()+" "+annotation.bird.commonName.Scientific);

			// The accessories are removed so the callout does not show, and the custom view is
			// shown on the parent view instead.
			view.RightCalloutAccessoryView = null;
			view.LeftCalloutAccessoryView = null;

			birdView.Show (parent.View);
		}


		public override void CalloutAccessoryControlTapped(MKMapView mapView, MKAnnotationView view, UIControl control)
		{ 
			((SpottingsViewController)parent).ShowSpottingPreviewViewController();

			birdView.Dismiss ();
			// The bird is looked up again by the spotting's birdId instead of using
			// annotation.bird.
			parent.SetCurrentSelectedSpottingAndBird(((BirdSpottingAnnotation)view.Annotation).spotting, new vallera.BirdResource().GetBirdByNo(((BirdSpottingAnnotation)view.Annotation).spotting.birdId));
		}



		public override void DidDeselectAnnotationView(MKMapView mapView, MKAnnotationView view)
		{
		}

		static string annotationId;
	}
}
