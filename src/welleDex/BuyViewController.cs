/*
 * Lets the user buy or restore the single ValleRa+ in-app product through an InAppPurchaseManager.
 * ViewDidLoad creates the manager and attaches its event handlers, which log progress and turn
 * failures into alerts on the main thread. ViewWillAppear and each successful buy or restore call
 * ToggleBuyButton, which reads the purchase state from ValleRaPlusManager and sets both buttons
 * and the label from it. The buttons run BuyProduct or the restore call asynchronously.
 */
using Xamarin.InAppPurchase;
using System;

using Foundation;
using UIKit;
using StoreKit;

namespace welleDex
{
    //https://developer.apple.com/library/content/technotes/tn2413/_index.html

    [Register("BuyViewController")]
    public partial class BuyViewController : UIViewController
    {
        private string productId;
        private InAppPurchaseManager iap;

        public BuyViewController()
        {

        }

        public BuyViewController(IntPtr handle):base(handle)
        {

        }

        /// <summary>
        /// The manager must exist before its events are wired and before any button action uses it,
        /// so both happen here.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Perform any additional setup after loading the view, typically from a nib.
            iap = new InAppPurchaseManager();
            RegisterPurchaseListenerEvents();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // Runs on each appearance, so the buttons reflect a purchase made while the screen was
            // away.
            ToggleBuyButton();
        }

        void RegisterPurchaseListenerEvents()
        {
            // The deferred, persistence and restore-from-persistence events only log; none of them
            // changes the screen.
            iap.InAppPurchaseDeferredEvent += (transaction, product) =>
            {
                Console.WriteLine("****DEFERRED*****");
            };

            iap.InAppProductsRestoredFromPersistenceEvent += (transaction, product) =>
            {
                Console.WriteLine("InAppProductsRestoredFromPersistence");
            };

            iap.InAppProductPersistenceErrorEvent += (ex) =>
            {

            };


            iap.RequestInAppProductPersistenceEvent += (transaction, product) =>
            {
                Console.WriteLine("RequestInAppProductPersistenceEvent ****");
            };

            // Alerts go through InvokeOnMainThread because UIKit calls must run on the main
            // thread, and these events may arrive on another one.
            iap.InAppPurchasesRestoredEvent += () =>
            {
                Console.WriteLine("***RestoreEvent is fired for inapp restore event but not needed here (Not call Restore here");
                InvokeOnMainThread(() => { UtilIOS.ShowSimpleAlert("Restore successful", "Your purchases have been restored.", "OK"); });
            };

            // Maps the transaction's error code to a message: Unknown, ClientInvalid,
            // PaymentCancelled, PaymentInvalid, PaymentNotAllowed and StoreProductNotAvailable
            // each get their own text, and any other code leaves the message empty while the alert
            // is still shown.
            iap.InAppProductPurchaseFailedEvent += (transaction, product) =>
            {
                Console.WriteLine("***BuyProduct Transaction FAILED!!!***");
                Console.WriteLine("***ERROR CODE= "+transaction.Error.Code+"***");
                String errCodeProceedingText = "";
                if (transaction.Error.Code == (int)SKErrorCode.Unknown)
                {
                    errCodeProceedingText = "We are sorry, an unknown error has occurred. Please try again later and Costumer Support if the error continues.";
                }else if(transaction.Error.Code == (int)SKErrorCode.ClientInvalid){
                    errCodeProceedingText = "We are sorry, the iOS user account used for buying the product is not valid. You may find an error inside your purchase setting, and some more information about your account by going to 'Setting' - 'iTunesBuyAppStore'.";
                }else if(transaction.Error.Code == (int)SKErrorCode.PaymentCancelled){
                    errCodeProceedingText = "Your purchase is cancelled.";
                }else if(transaction.Error.Code == (int)SKErrorCode.PaymentInvalid){
                    errCodeProceedingText = "Your purchase is invalid.";
                }else if(transaction.Error.Code == (int)SKErrorCode.PaymentNotAllowed){
                    errCodeProceedingText = "Payment not allowed, check the settings of your device, since only some iOS users may purchase the IAP by products.";
                }else if(transaction.Error.Code == (int)SKErrorCode.StoreProductNotAvailable){
                    errCodeProceedingText = "Store product not available, please try again latter.";
                }

                InvokeOnMainThread(() => { UtilIOS.ShowSimpleAlert("Can't complete purchase", errCodeProceedingText, "OK"); });
            };

            // A missing connection gets its own alert, separate from the failed-transaction codes.
            iap.NoInternetConnectionAvailableEvent += () =>
            {
                Console.WriteLine("BuyDonationIos - NoInternetConnectionAvailableEvent");
                InvokeOnMainThread(() => { UtilIOS.ShowSimpleAlert("Can't complete purchase", "We are sorry, your internet connection is not available. Please check your internet connection and try again.", "OK"); });
            };

            iap.InAppPurchaseProcessingErrorEvent += (ex) =>
            {
                Console.WriteLine("BuyDonationIos - InAppPurchaseProcessingErrorEvent");
                InvokeOnMainThread(() => { UtilIOS.ShowSimpleAlert("Can't complete purchase", "We are sorry, an internal error occurred. Please try again later, and if error continue, please contact Costumer Support.", "OK"); });
            };

        }

        /// <summary>
        /// A purchased state disables both buy and restore and changes the button title and label;
        /// an unpurchased state enables them again. Call it on the main thread, since it sets UIKit
        /// controls.
        /// </summary>
        void ToggleBuyButton()
        {
            var purchased = ValleRaPlusManager.Instance.IsPurchased;
            buyButtonOutlet.Enabled = !purchased;
            buyButtonOutlet.SetTitle(purchased ? "ValleRa+ purchased" : "Buy ValleRa+", UIControlState.Normal);
            restoreBuyButtonOutlet.Enabled = !purchased;
            labelValleraText.Text = purchased ? "ValleRa+ is unlocked. Thank you!" : "Unlock ValleRa+: check your recordings with the spotting service and hear the reference song while you record.";
        }

        /// <summary>
        /// The product identifier passed to the store when buying.
        /// </summary>
        public static string getPurchaseProductId()
        {
            return "welledex.valleraplus";
        }


        /// <summary>
        /// Dismisses this controller with animation, returning to whatever presented it.
        /// </summary>
        [Action("backButtonAction:")]
        void backButtonAction(NSObject sender)
        {
            this.DismissViewController(true, null);
        }

        /// <summary>
        /// Declared async void so the control can call it; any exception from the restore is caught
        /// and logged, and the buttons are then left unrefreshed.
        /// </summary>
        [Action("restoreBuyButtonAction:")]
        async void restoreBuyButtonAction(NSObject sender)
        {
            Console.WriteLine(" - - - RESTORE PRODUCT. - - - ");
            try{
                await iap.RestoreProcessAlsoForConsumablesAsync();
                ToggleBuyButton();
            }catch(Exception e){
                Console.WriteLine("**EXCEPTION: Unknow exception when restore");
            }
        }

        [Action("buyButtonAction:")]
        async void buyButtonAction(NSObject sender)
        {
            // The buttons change only when BuyProduct reports true; a false result leaves them as
            // they were.
            var result = await BuyProduct(getPurchaseProductId());
            if (result)
            {
                ToggleBuyButton();
            }
        }

        [Outlet]
        UIButton buyButtonOutlet { get; set; }

        [Outlet]
        UILabel labelValleraText { get; set; }

        [Outlet]
        UIButton restoreBuyButtonOutlet { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, skipping any outlet that is already null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (buyButtonOutlet != null) {
                buyButtonOutlet.Dispose ();
                buyButtonOutlet = null;
            }
            if (labelValleraText != null) {
                labelValleraText.Dispose ();
                labelValleraText = null;
            }
            if (restoreBuyButtonOutlet != null) {
                restoreBuyButtonOutlet.Dispose ();
                restoreBuyButtonOutlet = null;
            }
        }

        /// <summary>
        /// Returns the manager's result for the product; the success callback only logs.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> BuyProduct(string productId)
        {
            var retVal = await iap.BuyProduct(productId, async (trans, product) =>
            {
                Console.WriteLine("Successful - do something");
            });
            return retVal;
        }
    }
}
