/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace welleDex
{
	public class ImageHelper
	{
		public ImageHelper ()
		{
		}
	}
}
