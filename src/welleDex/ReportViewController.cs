/*
 * Report screen where the user names the bird they believe they heard. Up to four group candidates
 * from the web layer and one bird picked from the full list appear as buttons, and the button
 * chosen last is mirrored as the title of labelSelectedBird. On send, that title is compared with
 * the stored bird's species, the report is uploaded on a background task, and a social-share event
 * for a correct or wrong result then runs on the main thread. The nested ValleRa+ types model an
 * offer view that its delegate hides on either button.
 */
using System;
using Foundation;
using UIKit;
using AVFoundation;
using System.Threading.Tasks;
using vallera;

namespace welleDex
{
	public partial class ReportViewController : CallBackUIViewController
	{
		public AVAudioPlayer player;
		/// <summary>
		/// How often the sound was played, set through SetPlayedTimes before sending and passed to
		/// the upload unchanged.
		/// </summary>
		private int playedTimes;
		/// <summary>
		/// Set to true on each appearance and recomputed only when a bird is selected at send time.
		/// </summary>
		private bool isResultWrong;
		/// <summary>
		/// The offer view is created with the controller and starts hidden.
		/// </summary>
		private readonly ValleRaPlusView doValleRaPlusView = new ValleRaPlusView ();

		public ReportViewController (IntPtr handle) : base (handle)
		{
		}

		#region View lifecycle

		/// <summary>
		/// Called by SelectBirdViewController when its OK is tapped; a null value leaves the
		/// selection, the chosen-bird button and the stored repair name unchanged.
		/// </summary>
		public override void SetReturnValue (string retValue)
		{
			if (retValue != null)
			{
				labelSelectedBird.SetTitle(retValue, UIControlState.Normal);
				// The pick becomes the chosen-bird button's choice, which selects it when tapped.
				selectChoosenBirdButton.SetTitle(retValue, UIControlState.Normal);
				ValleRaAppSettings.Instance.Customer.setRepairBirdName(retValue);
			}
		}
			
		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear (animated);

		}

		public void SetPlayedTimes(int playedTimes)
		{
			this.playedTimes = playedTimes;
		}

		public override void ViewWillAppear(bool animated)
		{
			// The names are fetched again on every appearance. Slots beyond the returned count
			// keep their earlier text; for example, two names fill only birds 1 and 2.
			var names = vallera.Web.GetFirstBirdNameByGroup (ValleRaAppSettings.Instance.MyBird.group, AppConstants.NUMBER_BIRDS_GROUP);
			if (names.Count > 0) 
			{
				labelBird1.Text = names [0];
				selectBird1Button.SetTitle (names [0], UIControlState.Normal);
			}
			if (names.Count > 1)
			{
				labelBird2.Text = names [1];
				selectBird2Button.SetTitle (names [1], UIControlState.Normal);
			}
			if (names.Count > 2) 
			{
				labelBird3.Text = names [2];
				selectBird3Button.SetTitle (names [2], UIControlState.Normal);
			}
			if (names.Count > 3) 
			{
				labelBird4.Text = names [3];
				selectBird4Button.SetTitle (names [3], UIControlState.Normal);
			}

			// Each appearance starts with no selection.
			isResultWrong = true;
			labelSelectedBird.SetTitle("", UIControlState.Normal);
		}

		/// <summary>
		/// The bird picker opened from here hands its choice back through SetReturnValue.
		/// </summary>
		public override void PrepareForSegue (UIStoryboardSegue segue, NSObject sender)
		{
			var picker = segue.DestinationViewController as SelectBirdViewController;
			if (picker != null)
			{
				picker.SetParentController (this);
				// The picker opens with the stored bird's species preselected.
				picker.SetSelectedBird (ValleRaAppSettings.Instance.MyBird.species);
				picker.ModalPresentationStyle = UIModalPresentationStyle.OverCurrentContext;
			}
		}

		[Action("backButtonAction:")]
		partial void backButtonAction(NSObject sender)
		{
			ResetAllButtons (null);
			NavigationController.PopViewController (true);
		}

		[Action("chooseBirdButtonAction:")]
		partial void chooseBirdButtonAction (NSObject sender)
		{
			if (labelBird1.Text != "")
				selectBird1Button.Alpha = 1.0f;
			else
				selectBird1Button.Alpha = 0.5f;
			if (labelBird2.Text != "")
				selectBird2Button.Alpha = 1.0f;
			else
				selectBird2Button.Alpha = 0.5f;
			if (labelBird3.Text != "")
				selectBird3Button.Alpha = 1.0f;
			else
				selectBird3Button.Alpha = 0.5f;
			if (labelBird4.Text != "")
				selectBird4Button.Alpha = 1.0f;
			else
				selectBird4Button.Alpha = 0.5f;
			if (labelSelectedBird.Title(UIControlState.Normal) != "")
				selectChoosenBirdButton.Alpha = 1.0f;
			else
				selectChoosenBirdButton.Alpha = 0.5f;

			// Passing null dims all five buttons again and clears the selection.
			ResetAllButtons (null);

		}

		[Action("playButtonAction:")]
		partial void playButtonAction (NSObject sender)
		{
			ResetAllButtons (null);
		}

		/// <summary>
		/// Dims all five choice buttons and clears the selection. If the sender's title for its
		/// current state is non-empty, that button becomes the only opaque one, is recorded as
		/// currentPlayingButton, and its title becomes the selection. For example, tapping the bird
		/// 2 button titled X leaves X as the selected bird.
		/// </summary>
		private void ResetAllButtons(UIButton sender)
		{
			var buttonText = "";
			if (sender != null)
				buttonText = sender.Title (sender.State);

			selectBird1Button.Alpha = 0.5f;
			selectBird2Button.Alpha = 0.5f;
			selectBird3Button.Alpha = 0.5f;
			selectBird4Button.Alpha = 0.5f;
			selectChoosenBirdButton.Alpha = 0.5f;

			labelSelectedBird.SetTitle ("", UIControlState.Normal);


			if (sender != null) 
			{
				if (buttonText != "") {
					sender.Alpha = 1.0f;
					currentPlayingButton = sender;
					labelSelectedBird.SetTitle (buttonText, UIControlState.Normal);
				}
			}
		}

		[Action("selectBird1ButtonAction:")]
		partial void selectBird1ButtonAction (NSObject sender)
		{
			ResetAllButtons ((sender as UIButton));
		}

		[Action("selectBird2ButtonAction:")]
		partial void selectBird2ButtonAction (NSObject sender)
		{
			ResetAllButtons ((sender as UIButton));
		}

		[Action("selectBird3ButtonAction:")]
		partial void selectBird3ButtonAction (NSObject sender)
		{
			ResetAllButtons ((sender as UIButton));
		}

		[Action("selectBird4ButtonAction:")]
		partial void selectBird4ButtonAction (NSObject sender)
		{
			ResetAllButtons ((sender as UIButton));
		}

		[Action("selectChoosenBirdButtonAction:")]
		partial void selectChoosenBirdButtonAction (NSObject sender)
		{
			ResetAllButtons ((sender as UIButton));
		}

		async private void ShowReportListen()
		{
			UIAlertView.Appearance.TintColor = UIColor.Red;



			// The third constructor argument is the cancel button, which has index 0, so 0 here
			// means the DialogOK button. Any other index hides the offer through
			// PurchaseIsNotPossible.
			var typedResult = await new UIAlertView(GlobalResources.Instance.DialogHintTitle,
				GlobalResources.Instance.DialogReportListen, null, GlobalResources.Instance.DialogOK,
				GlobalResources.Instance.DialogCancel).ShowAsync();

			if (typedResult == 0)
			{
				TaskCompletionSource<int> tcs = new TaskCompletionSource<int>();

				// del is declared as null first so the lambda can refer to itself when it
				// unsubscribes.
				Action<object, UIButtonEventArgs> del = null;

				// The handler detaches itself on the first tap, so one answer hides the offer once
				// and completes tcs only once.
				del = (sender, e) =>
				{
					doValleRaPlusView.Delegate.ButtonPressed(sender, e);
					doValleRaPlusView.AlertConfirmButton.TouchUpInside -= del;
					tcs.SetResult(0);
				};

				doValleRaPlusView.AlertConfirmButton.TouchUpInside +=  del;
			}
			else
			{
				this.doValleRaPlusView.Delegate.PurchaseIsNotPossible();
			}

		}

		private void PlayerFinishedPlaying(object s, AVStatusEventArgs e)
		{
			// A finished player counts as a press of the offer's cancel button, which hides the
			// offer.
			this.doValleRaPlusView.Delegate.ButtonPressed(this.doValleRaPlusView, new UIButtonEventArgs (this.doValleRaPlusView.AlertCancelButton));
		}

		#endregion

		#region Action Methods

		[Action("sendReportButtonAction:")]
		partial void sendReportButtonAction(NSObject sender)
		{
			// The result stays true when nothing is selected. Otherwise it is true only when the
			// selected name equals the stored species exactly, including case.
			bool result = true;
			if (labelSelectedBird.Title (UIControlState.Normal) != "")
			{
				isResultWrong = (labelSelectedBird.Title (UIControlState.Normal) != ValleRaAppSettings.Instance.MyBird.species);
				result = !isResultWrong;
			}
			// The share handler's flag is set before the upload starts.
			SocialShareHandler.lastReportCorrect = result;
			// The button is read here, on the main thread, and the sharing waits for the upload.
			string selectedBird = labelSelectedBird.Title (UIControlState.Normal);
			// StartNew with an async lambda returns a task of a task. Unwrap makes ContinueWith
			// follow the inner upload rather than only its start. The continuation has no options,
			// so it also runs when the upload faults.
			Task.Factory.StartNew(async () =>
				{
					Console.WriteLine("CALLED IN BACKGROUND");
					await vallera.Web.SendReportToServer(ValleRaAppSettings.Instance.MyBird.sound,
						ValleRaAppSettings.Instance.MyBird.species, selectedBird,
						result, playedTimes);
				}).Unwrap().ContinueWith(task =>
				{
					// The continuation runs on a pool thread, so the sharing step is moved to the
					// main thread.
					InvokeOnMainThread(() =>
					{
						Console.WriteLine("about to return results");
						if (result)
						{
							// do social sharing
							LogHandlerIOS.Info("CorrectResult");
							new SocialShareHandler().execute("CorrectResult");

						} else
						{
							// do social sharing
							LogHandlerIOS.Info("WrongResult");

							new SocialShareHandler ().execute ("WrongResult");
						}
					});
				});
		}

		#endregion

		/// <summary>
		/// The arguments of a tap on a button of the ValleRa+ offer.
		/// </summary>
		public class UIButtonEventArgs : EventArgs
		{
			public UIButtonEventArgs (UIButton button)
			{
			}
		}

		public class ValleRaPlusButton : UIButton
		{
			/// <summary>
			/// Hides UIButton's TouchUpInside with an event that carries UIButtonEventArgs. The
			/// constructor forwards every native tap to it, so subscribers such as ShowReportListen
			/// see each tap.
			/// </summary>
			public new event Action<object, UIButtonEventArgs> TouchUpInside;

			public ValleRaPlusButton ()
			{
				base.TouchUpInside += (s, e) => TouchUpInside?.Invoke (this, new UIButtonEventArgs (this));
			}
		}

		/// <summary>
		/// The ValleRa+ offer; its delegate closes it on either button.
		/// </summary>
		public class ValleRaPlusView : UIView
		{
			public readonly ValleRaPlusButton AlertConfirmButton = new ValleRaPlusButton ();
			public readonly ValleRaPlusButton AlertCancelButton = new ValleRaPlusButton ();
			public readonly ValleRaPlusViewDelegate Delegate;

			public ValleRaPlusView ()
			{
				Delegate = new ValleRaPlusViewDelegate (this);
				AddSubview (AlertConfirmButton);
				AddSubview (AlertCancelButton);
				Hidden = true;
			}
		}

		public class ValleRaPlusViewDelegate
		{
			/// <summary>
			/// The view this delegate hides; both of its methods only set Hidden.
			/// </summary>
			readonly UIView view;

			public ValleRaPlusViewDelegate (UIView view)
			{
				this.view = view;
			}

			public void ButtonPressed (object sender, UIButtonEventArgs e)
			{
				view.Hidden = true;
			}

			public void PurchaseIsNotPossible ()
			{
				view.Hidden = true;
			}
		}
	}
}
