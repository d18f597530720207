/*
 * Holds one bird match in a result: id, hit percentage, count, duration and text. The two-argument
 * constructor fills only the id and percentage.
 */
namespace vallera {
	public class SpottingResultItem
	{
		public SpottingResultItem() {
			
		}

		public SpottingResultItem(string id, float percentage) {
			birdId = id;
			birdHitPercentage = percentage;
		}

		public string ID { get; set; }
		public string birdId { get; set; }
		public float birdHitPercentage { get; set; }
		public int birdCount { get; set; }
		public double birdDuration { get; set; }
		public string birdResultText { get; set; }
	}
}
