/*
 * Receives StoreKit transaction updates and hands each one, by its state, to the purchase manager,
 * which applies the purchase and finishes the transaction.
 */
using StoreKit;
using Foundation;

namespace welleDex
{	
	internal class CustomPaymentObserver : SKPaymentTransactionObserver
	{
		MyInAppPurchaseManager theManager;

		public CustomPaymentObserver (MyInAppPurchaseManager manager)
		{
			theManager = manager;
		}

		public override void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{
			foreach (SKPaymentTransaction transaction in transactions) {
				// Only purchased, failed and restored transactions are handled here; any other
				// state, such as one still purchasing, falls through the switch untouched.
				switch (transaction.TransactionState) {
				case SKPaymentTransactionState.Purchased:
					theManager.CompleteTransaction (transaction);
					break;
				case SKPaymentTransactionState.Failed:
					theManager.FailedTransaction (transaction);
					break;
				case SKPaymentTransactionState.Restored:
					theManager.RestoreTransaction (transaction);
					break;
				}
			}
		}

		public override void PaymentQueueRestoreCompletedTransactionsFinished (SKPaymentQueue queue)
		{
			System.Console.WriteLine ("Restore of completed transactions finished");
		}
	}
}
