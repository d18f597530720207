/*
 * Registration form backed by the shared ValleRaAppSettings customer. It fills its fields from the
 * stored customer when it loads, checks them again on every edit, and on OK writes them back
 * together with a new user key, session id and register date before saving and returning to the
 * start screen. Gender is chosen on a picker screen whose change event writes straight into the
 * stored customer. ValidateInput sets the status label, the status image and whether OK is
 * enabled, while okButtonAction repeats only the emptiness checks and not the format checks.
 */
using System;
using Foundation;
using UIKit;
using System.Collections.Generic;
using vallera;


namespace welleDex
{
	public partial class RegisterViewController : UIViewController
	{
		public RegisterViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();
			// Each edit in any of the three text fields runs ValidateInput again, so the OK button
			// and the status text follow the typed text.
			textFieldAge.EditingChanged += HandleEditingChanged;
			textFieldEmail.EditingChanged += HandleEditingChanged;
			textFieldUsername.EditingChanged += HandleEditingChanged;
			// The stored user fills the form once, when it opens; later appearances keep typed text.
			UpdateUIStates ();
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear (animated);
			// The version label is set again on every appearance, not only on the first load.
			labelVersion.Text = "App-Version: " + vallera.AppConstants.APP_VERSION;
			// The user key is shown only after registration; before that the label keeps the text
			// it was given in the storyboard.
			if (ValleRaAppSettings.Instance.IsRegistered)
				labelUserKey.Text = "UserKey: " + ValleRaAppSettings.Instance.Customer.userKey;

		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear (animated);
		}

		/// <summary>
		/// Copies each non-empty stored value into its control; a null or empty stored value leaves
		/// the control's current content alone, so this never clears a field.
		/// </summary>
		public void UpdateUIStates()
		{
			if (!String.IsNullOrEmpty (ValleRaAppSettings.Instance.Customer.age)) 
				textFieldAge.Text = ValleRaAppSettings.Instance.Customer.age;

			if (!String.IsNullOrEmpty (ValleRaAppSettings.Instance.Customer.email)) 
				textFieldEmail.Text = ValleRaAppSettings.Instance.Customer.email;

			if (!String.IsNullOrEmpty (ValleRaAppSettings.Instance.Customer.name)) 
				textFieldUsername.Text = ValleRaAppSettings.Instance.Customer.name;

			if (!String.IsNullOrEmpty (ValleRaAppSettings.Instance.Customer.gender)) 
				btnGender.SetTitle(ValleRaAppSettings.Instance.Customer.gender, UIControlState.Normal);
			
		}


		partial void changeGenderAction(NSObject sender)
		{
			PickerModel model = new PickerModel (new List<string> { "male", "female" });
			// The handler writes the pick into the stored customer at once, so choosing female
			// keeps gender as female even if the user then leaves with back instead of OK.
			model.PickerChanged += (sender2, e) => 
			{
				ValleRaAppSettings.Instance.Customer.gender = e.SelectedValue;
				btnGender.SetTitle(ValleRaAppSettings.Instance.Customer.gender, UIControlState.Normal);
			};
			// Create passes the model to the picker screen, which then shows these two values
			// instead of the bird list.
			SelectBirdViewController pickerController = SelectBirdViewController.Create (model);
			this.PresentViewController(pickerController, true, null);
			// This is set after presentation. It preselects the stored gender, and "male" when
			// none is stored.
			if (ValleRaAppSettings.Instance.Customer.gender == "female")
				model.SelectedValue = "female";
			else
				model.SelectedValue = "male";
		}
			
		partial void okButtonAction(NSObject sender)
		{
			// Gender counts as missing only when it equals NO_GENDER, and a text field only when
			// it is exactly empty, so whitespace counts as filled.
			var genderEmpty = ValleRaAppSettings.Instance.Customer.gender == vallera.AppConstants.NO_GENDER;
			var ageEmpty =  textFieldAge.Text.Equals("");
			var emailEmpty = textFieldEmail.Text.Equals("");
			var usernameEmpty = textFieldUsername.Text.Equals("");

			if (!genderEmpty && !ageEmpty && !emailEmpty && !usernameEmpty)
			{
				ValleRaAppSettings.Instance.Customer.age = textFieldAge.Text;
				ValleRaAppSettings.Instance.Customer.email = textFieldEmail.Text;
				ValleRaAppSettings.Instance.Customer.name = textFieldUsername.Text;

				// Every successful OK generates a fresh user key and session id, so registering
				// again replaces the earlier key.
				ValleRaAppSettings.Instance.Customer.userKey = vallera.Web.GenerateUserKey ();
				ValleRaAppSettings.Instance.CurrentSessionId = vallera.Web.GenerateSessionID ();

				ValleRaAppSettings.Instance.RegisterDate = DateTime.Now.ToShortDateString();
				// Save runs only after every field, key and date has been set, so the stored
				// record is written complete.
				ValleRaAppSettings.Instance.Save();

				this.ReturnToStart ();
			} else
			{
				// Any missing field, including an unset gender, produces this single alert and
				// stores nothing.
				UIAlertView alert = new UIAlertView()
				{
					Title = "Nicht alle Felder ausgefüllt!",
					Message = "",
				};
				alert.AddButton("OK");
				alert.Show();
			}

		}
			
		partial void backButtonAction(NSObject sender)
		{
			this.ReturnToStart ();
		}

		/// <summary>
		/// Builds four emptiness flags and two format flags, then runs independent if blocks in
		/// order, so a later matching block overwrites the message of an earlier one. The last
		/// block matches only when everything is filled and valid. Combinations that match no block
		/// keep the image and OK state from the previous call, with the status text cleared.
		/// </summary>
		private void ValidateInput()
		{
			var genderEmpty = ValleRaAppSettings.Instance.Customer.gender == vallera.AppConstants.NO_GENDER;
			var ageEmpty =  textFieldAge.Text.Equals("");
			var emailEmpty = textFieldEmail.Text.Equals("");
			var usernameEmpty = textFieldUsername.Text.Equals("");
			// The pattern is not anchored, so a match anywhere inside the text is enough.
			var emailValid = System.Text.RegularExpressions.Regex.IsMatch(textFieldEmail.Text, @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", System.Text.RegularExpressions.RegexOptions.IgnoreCase) == true;

			int Age;
			// TryParse fails on empty or non-numeric text such as 12a, and Age > 0 rejects 0 and
			// negative numbers, so 0 counts as filled but not valid.
			bool AgeNumeric = int.TryParse(textFieldAge.Text, out Age);
			var ageValid = AgeNumeric == true && Age > 0;
		
			textFieldStatus.Text = "";

			if (genderEmpty == true && ageEmpty == false && emailEmpty == false && usernameEmpty == false && emailValid == true && ageValid == true) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Geschlecht fehlt!";
			}
			if (genderEmpty == false && ageEmpty == true && emailEmpty == false && usernameEmpty == false && emailValid == true) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Alter fehlt!";
			}
			if (genderEmpty == false && ageEmpty == false && emailEmpty == true && usernameEmpty == false) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihre Email fehlt!";
			}
			if (genderEmpty == false && ageEmpty == false && emailEmpty == false && usernameEmpty == true && emailValid == true && ageValid == true) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Name fehlt!";
			}
			if (genderEmpty == false && ageEmpty == false && emailEmpty == false && usernameEmpty == true && emailValid == true && ageValid == false) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Name fehlt!";
			}
			// Example of overwriting: with age abc, an empty name and a valid email, the name
			// block above matches first, and the age block below then replaces its text.
			if (genderEmpty == false && ageEmpty == false && emailEmpty == false && emailValid == false) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihre Email stimmt\n nicht überein!";
			}
			if (genderEmpty == false && ageEmpty == false && emailEmpty == false && ageValid == false && emailValid == true) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Alter stimmt\n nicht überein!";
			}
			if (genderEmpty == true && ageEmpty == true && emailEmpty == true && usernameEmpty == true) 
			{
				imageViewStatus.Hidden = true;
				okButton.Enabled = false;
				textFieldStatus.Text = "Ihr Geschlecht, Alter, Name \nund E-Mail fehlen!";
			}

			// Only here are the status image shown and OK enabled, and both stay that way until a
			// later call hits one of the blocks above.
			if (genderEmpty == false && ageEmpty == false && emailEmpty == false && usernameEmpty == false && emailValid == true && ageValid == true) 
			{
				imageViewStatus.Hidden = false;
				okButton.Enabled = true;
				textFieldStatus.Text = "";
			}
		}

		private void HandleEditingChanged(object sender, EventArgs e)
		{
			ValidateInput ();
		}

		/// <summary>
		/// Runs whenever the Objective-C runtime sends textFieldDidEndEditing: to this controller,
		/// which revalidates when a field loses focus.
		/// </summary>
		[Export("textFieldDidEndEditing:")]
		public virtual void EditingEnded(UITextField textField)
		{
			ValidateInput ();
		}

		partial void disclaimerButtonAction(NSObject sender)
		{
			ShowDisclaimer ();
		}
			
		private static UITextFieldCondition allowInputCondition = (UITextField textField, NSRange range, string input) => {
			return true;
		};



		async private void ShowDisclaimer()
		{
			// The appearance proxy sets the tint for every alert view in the app, not just this
			// one.
			UIAlertView.Appearance.TintColor = UIColor.Red;


			// Awaiting ShowAsync keeps this method suspended until the alert's OK is tapped;
			// nothing follows it.
			await new UIAlertView(
				"Hinweis", 
				"Die Angabe einer gültigen Email \nAdresse ist erforderlich um aktuelle \nApp-Informationen zu erhalten.",
				null,
				"OK"
				)
				.ShowAsync();
			
		}
	}
}
