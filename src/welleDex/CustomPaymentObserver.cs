using StoreKit;
using Foundation;

namespace welleDex
{	
	/// <summary>
	/// Receives StoreKit payment queue updates and passes them on to the given purchase manager.
	/// </summary>
	internal class CustomPaymentObserver : SKPaymentTransactionObserver
	{
		MyInAppPurchaseManager theManager;

		public CustomPaymentObserver (MyInAppPurchaseManager manager)
		{}

		/// <summary>
		/// StoreKit may deliver several transactions in one call, including ones from earlier
		/// sessions.
		/// </summary>
		public override void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{}

		public override void PaymentQueueRestoreCompletedTransactionsFinished (SKPaymentQueue queue)
		{}
	}
}
