// Stands in for StoreKit as a billing stand-in: the store knows every product asked for, but a payment always fails
// (SKErrorCode.PaymentNotAllowed) and a restore finds nothing, unless a test's own call sets
// SKPaymentQueue.StandInPaid = true (then a payment is purchased and a restore returns every product the app named).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace StoreKit
{
	public enum SKPaymentTransactionState { Purchasing, Purchased, Failed, Restored, Deferred }

	public enum SKErrorCode { Unknown, ClientInvalid, PaymentCancelled, PaymentInvalid, PaymentNotAllowed, StoreProductNotAvailable }

	public class SKProduct : NSObject
	{
		internal SKProduct (string id) { ProductIdentifier = id; }
		public string ProductIdentifier { get; }
	}

	public class SKPayment : NSObject
	{
		SKPayment (string id) { ProductIdentifier = id; }
		public static SKPayment CreateFrom (string productIdentifier) => new SKPayment (productIdentifier);
		public string ProductIdentifier { get; }
	}

	public class SKPaymentTransaction : NSObject
	{
		internal SKPaymentTransaction (SKPayment payment, SKPaymentTransactionState state, NSError error = null, SKPaymentTransaction original = null)
		{
			Payment = payment; TransactionState = state; Error = error; OriginalTransaction = original;
		}
		public SKPayment Payment { get; }
		public SKPaymentTransactionState TransactionState { get; }
		public NSError Error { get; }
		public SKPaymentTransaction OriginalTransaction { get; }
	}

	public abstract class SKPaymentTransactionObserver : NSObject
	{
		public abstract void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction [] transactions);
		public virtual void PaymentQueueRestoreCompletedTransactionsFinished (SKPaymentQueue queue) { }
	}

	public class SKPaymentQueue : NSObject
	{
		// The billing switch: false (unpaid) unless a test sets it.
		public static bool StandInPaid;

		readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver> ();
		internal static readonly SortedSet<string> Named = new SortedSet<string> ();

		public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue ();

		public void AddTransactionObserver (SKPaymentTransactionObserver observer) { lock (observers) observers.Add (observer); }

		public void AddPayment (SKPayment payment)
		{
			var t = StandInPaid ? new SKPaymentTransaction (payment, SKPaymentTransactionState.Purchased)
				: new SKPaymentTransaction (payment, SKPaymentTransactionState.Failed, new NSError ("SKErrorDomain", (int) SKErrorCode.PaymentNotAllowed, "payment not allowed"));
			Console.WriteLine ("store: payment " + payment.ProductIdentifier + (StandInPaid ? " purchased" : " failed (payment not allowed)"));
			lock (Named) Named.Add (payment.ProductIdentifier);
			Deliver (new [] { t }, false);
		}

		public void FinishTransaction (SKPaymentTransaction transaction) { }

		public void RestoreCompletedTransactions ()
		{
			SKPaymentTransaction [] found;
			lock (Named) found = !StandInPaid ? new SKPaymentTransaction [0] : Named.Select (id => SKPayment.CreateFrom (id))
				.Select (p => new SKPaymentTransaction (p, SKPaymentTransactionState.Restored, null, new SKPaymentTransaction (p, SKPaymentTransactionState.Purchased))).ToArray ();
			Console.WriteLine ("store: restore found " + found.Length);
			Deliver (found, true);
		}

		void Deliver (SKPaymentTransaction [] transactions, bool restore)
		{
			MainThread.Enqueue (() => {
				SKPaymentTransactionObserver [] all;
				lock (observers) all = observers.ToArray ();
				foreach (var o in all) {
					if (transactions.Length > 0) o.UpdatedTransactions (this, transactions);
					if (restore) o.PaymentQueueRestoreCompletedTransactionsFinished (this);
				}
			});
		}
	}

	public class SKRequest : NSObject
	{
		public virtual void Start () { }
	}

	public abstract class SKProductsRequestDelegate : NSObject
	{
		public abstract void ReceivedResponse (SKProductsRequest request, SKProductsResponse response);
		public virtual void RequestFailed (SKRequest request, NSError error) { }
	}

	public class SKProductsResponse : NSObject
	{
		internal SKProductsResponse (SKProduct [] products) { Products = products; }
		public SKProduct [] Products { get; }
		public string [] InvalidProducts => new string [0];
	}

	public class SKProductsRequest : SKRequest
	{
		readonly string [] ids;
		public SKProductsRequest (NSSet productIdentifiers)
		{
			ids = ((IEnumerable) productIdentifiers).Cast<object> ().Select (o => o.ToString ()).ToArray ();
			lock (SKPaymentQueue.Named) SKPaymentQueue.Named.UnionWith (ids);
		}
		public SKProductsRequestDelegate Delegate { get; set; }
		public override void Start () => MainThread.Enqueue (() => Delegate?.ReceivedResponse (this, new SKProductsResponse (ids.Select (i => new SKProduct (i)).ToArray ())));
	}
}
