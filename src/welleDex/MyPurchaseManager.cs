/*
 * Base class for StoreKit purchases that reports every outcome through NSNotificationCenter.
 * RequestProductData starts a product request whose delegate is this object, so ReceivedResponse
 * or RequestFailed posts the fetched products or the error. PurchaseProduct and Restore only queue
 * work. The transaction observer later calls CompleteTransaction, FailedTransaction or
 * RestoreTransaction, which apply the subclass's effect and then call FinishTransaction, posting
 * success or failure with the transaction under the key "transaction".
 */
using System.Collections.Generic;
using Foundation;
using UIKit;
using StoreKit;
using vallera;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace welleDex
{	
	public abstract class MyPurchaseManager : SKProductsRequestDelegate
	{
		public static readonly NSString InAppPurchaseManagerProductsFetchedNotification = new NSString ("InAppPurchaseManagerProductsFetchedNotification");
		public static readonly NSString InAppPurchaseManagerTransactionFailedNotification = new NSString ("InAppPurchaseManagerTransactionFailedNotification");
		public static readonly NSString InAppPurchaseManagerTransactionSucceededNotification = new NSString ("InAppPurchaseManagerTransactionSucceededNotification");
		public static readonly NSString InAppPurchaseManagerRequestFailedNotification = new NSString ("InAppPurchaseManagerRequestFailedNotification");

		protected abstract void CompleteTransaction (string productId);

		protected MyPurchaseManager ()
		{			
		}

		/// <summary>
		/// Holds the running request; a second RequestProductData call replaces it with a new one.
		/// </summary>
		protected SKProductsRequest ProductsRequest { get; set; }

		public void RequestProductData (List<string> productIds)
		{
			ProductsRequest = new SKProductsRequest (new NSSet (productIds.ToArray ()));
			ProductsRequest.Delegate = this;
			ProductsRequest.Start ();
		}

		public override void ReceivedResponse (SKProductsRequest request, SKProductsResponse response)
		{
			NSDictionary userInfo = null;
			// With no valid products, userInfo stays null and the notification still posts; with
			// products A and B, it maps "A" to product A and "B" to product B.
			if (response.Products.Length > 0) {
				var ids = new NSObject[response.Products.Length];
				for (int i = 0; i < ids.Length; i++)
					ids [i] = new NSString (response.Products [i].ProductIdentifier);
				userInfo = NSDictionary.FromObjectsAndKeys (response.Products, ids);
			}
			NSNotificationCenter.DefaultCenter.PostNotificationName (InAppPurchaseManagerProductsFetchedNotification, this, userInfo);
			// Invalid ids are only logged and never reach observers.
			foreach (string invalidProductId in response.InvalidProducts)
				System.Console.WriteLine ("Invalid product id: " + invalidProductId);
		}

		public void PurchaseProduct (string appStoreProductId)
		{
			SKPaymentQueue.DefaultQueue.AddPayment (SKPayment.CreateFrom (appStoreProductId));
		}

		public void FailedTransaction (SKPaymentTransaction transaction)
		{
			System.Console.WriteLine ("FailedTransaction Code=" + transaction.Error.Code + " " + transaction.Error.LocalizedDescription);
			FinishTransaction (transaction, false);
		}

		public void CompleteTransaction (SKPaymentTransaction transaction)
		{
			// The subclass's effect runs before the transaction is finished, so if it throws, the
			// transaction stays unfinished in the queue and no success notification is posted.
			CompleteTransaction (transaction.Payment.ProductIdentifier);
			FinishTransaction (transaction, true);
		}

		public void FinishTransaction (SKPaymentTransaction transaction, bool wasSuccessful)
		{
			// Finishing removes the transaction from the payment queue, for success and failure
			// alike.
			SKPaymentQueue.DefaultQueue.FinishTransaction (transaction);
			var userInfo = NSDictionary.FromObjectAndKey (transaction, new NSString ("transaction"));
			NSNotificationCenter.DefaultCenter.PostNotificationName (wasSuccessful ? InAppPurchaseManagerTransactionSucceededNotification : InAppPurchaseManagerTransactionFailedNotification, this, userInfo);
		}

		public override void RequestFailed (SKRequest request, NSError error)
		{
			var userInfo = NSDictionary.FromObjectAndKey (error, new NSString ("error"));
			NSNotificationCenter.DefaultCenter.PostNotificationName (InAppPurchaseManagerRequestFailedNotification, this, userInfo);
		}

		public void Restore ()
		{
			SKPaymentQueue.DefaultQueue.RestoreCompletedTransactions ();
		}

		public virtual void RestoreTransaction(SKPaymentTransaction transaction)
		{
			// A restored transaction carries the purchase in OriginalTransaction, so the product
			// id is read from there.
			RestoreTransaction (transaction.OriginalTransaction.Payment.ProductIdentifier);
			FinishTransaction (transaction, true);
		}

		protected virtual void RestoreTransaction (string productId)
		{
		}
	}

}
