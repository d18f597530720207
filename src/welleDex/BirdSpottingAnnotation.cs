/*
 * A map annotation that wraps a spotting, with its coordinate and title fixed at construction and
 * its bird looked up from the spotting's birdId.
 */
using CoreLocation;
using MapKit; 

namespace welleDex
{
    public partial class BirdSpottingAnnotation : MKAnnotation
    {
		string title;
		CLLocationCoordinate2D coordinate;

		public vallera.Spotting spotting;
		public vallera.Bird bird;

		/// <summary>
		/// Leaves coordinate at its default and title null; the three-argument constructor sets
		/// them after this runs.
		/// </summary>
		public BirdSpottingAnnotation(vallera.Spotting spotting)
		{
			this.spotting = spotting;
		}

		/// <summary>
		/// The user's own position comes with a null spotting and so without a bird.
		/// </summary>
		public BirdSpottingAnnotation(CLLocationCoordinate2D coordinate, string title, vallera.Spotting spotting) : this(spotting)
		{
			this.coordinate = coordinate;
			this.title = title;
			if (spotting != null)
				bird = vallera.Bird.GetById(spotting.birdId);
		}

		public override CLLocationCoordinate2D Coordinate
		{
			get { return coordinate; }
		}

		public override string Title
		{
			get
			{ 
				return title;
			}
		}
    }
}
