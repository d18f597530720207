namespace vallera
{
	/// <summary>
	/// One bird of the spotting service's answer.
	/// </summary>
	public class BirdItemModel
	{
		public string species { get; set; }
	}
}
