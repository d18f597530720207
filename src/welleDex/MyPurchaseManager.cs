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
	/// <summary>
	/// Handles the StoreKit product request, purchase and restore steps. Subclasses decide what a
	/// completed purchase unlocks.
	/// </summary>
	public abstract class MyPurchaseManager : SKProductsRequestDelegate
	{
		/// <summary>
		/// Notification names posted to tell listeners about product fetch and transaction results.
		/// </summary>
		public static readonly NSString InAppPurchaseManagerProductsFetchedNotification = null;
		public static readonly NSString InAppPurchaseManagerTransactionFailedNotification;
		public static readonly NSString InAppPurchaseManagerTransactionSucceededNotification;
		public static readonly NSString InAppPurchaseManagerRequestFailedNotification;

		/// <summary>
		/// This overload takes only the product id, while the public overload below takes the
		/// StoreKit transaction.
		/// </summary>
		protected abstract void CompleteTransaction (string productId);

		protected MyPurchaseManager ()
		{			
		}

		/// <summary>
		/// The request is kept in a property so it stays alive until StoreKit calls back.
		/// </summary>
		protected SKProductsRequest ProductsRequest { get; set; }

		public void RequestProductData (List<string> productIds)
		{
		}

		/// <summary>
		/// StoreKit calls this with the products found and any identifiers it does not recognize.
		/// </summary>
		public override void ReceivedResponse (SKProductsRequest request, SKProductsResponse response)
		{
		}

		public void PurchaseProduct (string appStoreProductId)
		{
		}

		public void FailedTransaction (SKPaymentTransaction transaction)
		{
		}

		public void CompleteTransaction (SKPaymentTransaction transaction)
		{
		}

		/// <summary>
		/// wasSuccessful tells whether this finish marks a success or a failure.
		/// </summary>
		public void FinishTransaction (SKPaymentTransaction transaction, bool wasSuccessful)
		{
		}

		/// <summary>
		/// StoreKit calls this when the product request itself fails, for example when there is no
		/// connection.
		/// </summary>
		public override void RequestFailed (SKRequest request, NSError error)
		{
		}

		public void Restore ()
		{
		}

		/// <summary>
		/// Called for transactions that StoreKit returns in the restored state.
		/// </summary>
		public virtual void RestoreTransaction(SKPaymentTransaction transaction)
		{
		}

		protected virtual void RestoreTransaction (string productId)
		{
		}
	}

}
