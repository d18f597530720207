/*
 * Removes a file by its full path only if it exists, so a missing file raises nothing.
 */
using UIKit;
using System.IO;
using Xamarin.InAppPurchase;

namespace vallera
{
	public class HelperFunctions
	{
		public HelperFunctions () {
		}

		public static void DeleteFile(string filenameWithPath) {
			if (File.Exists (filenameWithPath))
				File.Delete (filenameWithPath);
		}
	}
}
