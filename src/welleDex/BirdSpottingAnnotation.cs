using CoreLocation;
using MapKit; 

namespace welleDex
{
    public partial class BirdSpottingAnnotation : MKAnnotation
    {
		string title;

		public vallera.Spotting spotting;
		public vallera.Bird bird;

		public BirdSpottingAnnotation(vallera.Spotting spotting)
		{
			this.spotting = spotting;
		}

		public override string Title
		{
			get
			{ 
				// Throws if bird has not been set, because the constructor sets only spotting.
				return bird.commonName.English;
			}
		}
    }
}
