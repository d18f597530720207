// Stands in for the Xamarin.InAppPurchase component: InAppPurchaseManager built over the StoreKit stand-in's payment
// queue, so there is one billing state (unpaid unless a test sets StoreKit.SKPaymentQueue.StandInPaid).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using StoreKit;

namespace Xamarin.InAppPurchase
{
	public class InAppPurchaseManager
	{
		readonly Dictionary<string, (TaskCompletionSource<bool> done, Func<SKPaymentTransaction, SKProduct, Task> onSuccess)> buying = new ();
		TaskCompletionSource<bool> restoring;
		int restored;

#pragma warning disable CS0067 // the events of store states the stand-in never reaches
		public event Action<SKPaymentTransaction, SKProduct> InAppPurchaseDeferredEvent, InAppProductsRestoredFromPersistenceEvent,
			RequestInAppProductPersistenceEvent, InAppProductPurchaseFailedEvent;
		public event Action<Exception> InAppProductPersistenceErrorEvent, InAppPurchaseProcessingErrorEvent;
		public event Action InAppPurchasesRestoredEvent, NoInternetConnectionAvailableEvent;
#pragma warning restore CS0067

		public InAppPurchaseManager () { SKPaymentQueue.DefaultQueue.AddTransactionObserver (new Observer (this)); }

		// True once the payment is purchased (after onSuccess ran), false when it failed.
		public Task<bool> BuyProduct (string productId, Func<SKPaymentTransaction, SKProduct, Task> onSuccess)
		{
			var done = new TaskCompletionSource<bool> ();
			buying [productId] = (done, onSuccess);
			SKPaymentQueue.DefaultQueue.AddPayment (SKPayment.CreateFrom (productId));
			return done.Task;
		}

		public Task RestoreProcessAlsoForConsumablesAsync ()
		{
			var done = restoring = new TaskCompletionSource<bool> ();
			restored = 0;
			SKPaymentQueue.DefaultQueue.RestoreCompletedTransactions ();
			return done.Task;
		}

		async void Updated (SKPaymentTransaction t)
		{
			var id = t.Payment.ProductIdentifier;
			var product = new SKProduct (id);
			if (t.TransactionState == SKPaymentTransactionState.Restored) {
				if (restoring == null) return;
				restored++;
				RequestInAppProductPersistenceEvent?.Invoke (t, product);
				SKPaymentQueue.DefaultQueue.FinishTransaction (t);
				return;
			}
			if (!buying.Remove (id, out var b)) return;
			SKPaymentQueue.DefaultQueue.FinishTransaction (t);
			if (t.TransactionState == SKPaymentTransactionState.Purchased) {
				RequestInAppProductPersistenceEvent?.Invoke (t, product);
				if (b.onSuccess != null) await b.onSuccess (t, product);
				b.done.SetResult (true);
			} else {
				InAppProductPurchaseFailedEvent?.Invoke (t, product);
				b.done.SetResult (false);
			}
		}

		void RestoreFinished ()
		{
			if (restoring == null) return;
			if (restored > 0) InAppPurchasesRestoredEvent?.Invoke ();
			restoring.SetResult (restored > 0);
			restoring = null;
		}

		class Observer : SKPaymentTransactionObserver
		{
			readonly InAppPurchaseManager manager;
			public Observer (InAppPurchaseManager manager) { this.manager = manager; }
			public override void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction [] transactions) { foreach (var t in transactions) manager.Updated (t); }
			public override void PaymentQueueRestoreCompletedTransactionsFinished (SKPaymentQueue queue) => manager.RestoreFinished ();
		}
	}
}
