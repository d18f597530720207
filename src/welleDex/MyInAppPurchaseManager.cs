/*
 * Unlocks ValleRa Plus and saves the user profile when a bought or restored product matches the id
 * from BuyViewController. Any other product id is ignored here, though the base class still
 * finishes its transaction.
 */
using StoreKit;
using Foundation;

using System.Net.Http;
using Newtonsoft.Json;

namespace welleDex
{
	public class MyInAppPurchaseManager : MyPurchaseManager
	{
		public MyInAppPurchaseManager ()
		{
		}

		protected override void CompleteTransaction (string productId)
		{
			if (productId != BuyViewController.getPurchaseProductId ())
				return;
			vallera.UserProfileHandler.Instance.EnableValleRaPlus ();
			vallera.UserProfileHandler.Instance.SaveUserProfile ();
		}

		protected override void RestoreTransaction (string productId)
		{
			CompleteTransaction (productId);
		}
	}
}
