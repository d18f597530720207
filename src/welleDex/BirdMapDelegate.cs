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
		/// One reusable pin view for all annotations, with the callout accessories read on selection.
		/// </summary>
		public override MKAnnotationView GetViewForAnnotation(MKMapView mapView, IMKAnnotation annotation)
		{
			MKAnnotationView view = mapView.DequeueReusableAnnotation (annotationId) ?? new MKPinAnnotationView (annotation, annotationId);
			view.Annotation = annotation;
			view.CanShowCallout = true;
			view.LeftCalloutAccessoryView = new UIImageView ();
			// The user's own position has no spotting to open.
			view.RightCalloutAccessoryView = ((BirdSpottingAnnotation)annotation).spotting == null ? null : UIButton.FromType (UIButtonType.DetailDisclosure);
			return view;
		}

		/// <summary>
		/// The cast assumes every annotation on this map is a BirdSpottingAnnotation.
		/// </summary>
		public override void DidSelectAnnotationView(MKMapView mapView, MKAnnotationView view)
		{		
			// Should attach custom BirdMapView instead of system callout
			BirdSpottingAnnotation annotation = (BirdSpottingAnnotation)view.Annotation;
			// The user's own position comes with a null spotting and shows no bird.
			if (annotation.spotting == null)
				return;

			NSBundle Bundle = NSBundle.MainBundle;

			string imgName = annotation.bird.Name;

			// The image is loaded from the app bundle as <bird name>.jpg.
			string pathToJpg = Bundle.PathForResource(imgName, "jpg");
			UIImage image = new UIImage(pathToJpg);

			view.LeftCalloutAccessoryView.AccessibilityLabel = image.Description;

			birdView.SetImage (image);
			birdView.SetText (annotation.bird.Name.ToUpper()+" "+annotation.bird.Latin);

			// The custom view is shown on the parent view beside the callout, whose button opens the
			// spotting.
			birdView.Show (parent.View);
		}


		public override void CalloutAccessoryControlTapped(MKMapView mapView, MKAnnotationView view, UIControl control)
		{ 
			// The bird is looked up again by the spotting's birdId instead of using
			// annotation.bird. The spotting is selected before its page opens.
			parent.SetCurrentSelectedSpottingAndBird(((BirdSpottingAnnotation)view.Annotation).spotting, vallera.Bird.GetById(((BirdSpottingAnnotation)view.Annotation).spotting.birdId));

			parent.ShowSpottingPreviewViewController();

			birdView.Dismiss ();
		}



		public override void DidDeselectAnnotationView(MKMapView mapView, MKAnnotationView view)
		{
		}

		static string annotationId = "BirdSpottingAnnotation";
	}
}
