/*
 * Partial controller that adds only a parameterless constructor with an empty body.
 */
using Foundation;
using CoreGraphics;
using MapKit;
using CoreLocation;
using UIKit;
using AVFoundation;

namespace welleDex
{
	partial class SpottingViewController
	{
		public SpottingViewController ()
		{
		}
	}
}
