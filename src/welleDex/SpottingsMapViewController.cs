using System;
using System.Collections.Generic;
using Foundation;
using UIKit;
using MapKit;
using vallera;

namespace welleDex
{
	/// <summary>
	/// Shows the spottings handed over by MapSpottingSegue on a map, centred on the selected one.
	/// </summary>
	[Register ("SpottingsMapViewController")]
	public class SpottingsMapViewController : UIViewController
	{
		public List<Spotting> spottings;
		public Spotting spottingSelected;

		[Outlet]
		MKMapView SpottingsMapView { get; set; }

		public SpottingsMapViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			foreach (Spotting spotting in spottings)
				SpottingsMapView.AddAnnotation (new BirdSpottingAnnotation (spotting.Coordinate, spotting.Title, spotting));
			if (spottingSelected != null)
				SpottingsMapView.SetCenterCoordinate (spottingSelected.Coordinate, true);
		}
	}
}
