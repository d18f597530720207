/*
 * Picker screen that shows either a PickerModel supplied through Create or, when none was given, a
 * model built from the web layer's bird list with the name from SetSelectedBird preselected.
 * PickerChanged keeps selectedValue in step with the wheel. OK hands the model's current value to
 * the parent set through SetParentController and then dismisses. The parent link is cleared
 * whenever the screen disappears.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace welleDex
{
	public partial class SelectBirdViewController : UIViewController
	{
		private List<string> items;
		private PickerModel model;
		private string selectedValue;
		private CallBackUIViewController parentViewController;
		private IList<string> birds; 

		public SelectBirdViewController (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// The picker screen showing the given model's values instead of the bird list.
		/// </summary>
		public static SelectBirdViewController Create(PickerModel model)
		{
			var controller = (SelectBirdViewController)UIStoryboard.FromName ("Main", null).InstantiateViewController ("SelectBirdViewController");
			controller.model = model;
			return controller;
		}

		public void SetSelectedBird(string name)
		{
			selectedValue = name;
		}

		public void SetParentController(CallBackUIViewController viewController)
		{
			parentViewController = viewController;
		}

		public override void ViewWillAppear(bool animated)
		{
			LogHandlerIOS.Debug ("SelectBirdViewController");
			// model is null only for a controller that did not come from Create. Once built, later
			// appearances take the else branch and reuse it.
			if (model == null) {
				birds = vallera.Web.GetBirdItemsList ();
				LogHandlerIOS.Debug ("Birds read");
				items = new List<string> ();

				foreach (string bird in birds) {
					items.Add (bird);
				}
				LogHandlerIOS.Debug ("Items Prepared");

				model = new PickerModel (items);
				pickerBirdList.Model = model;
				model.SelectedValue = selectedValue;
				// A negative selectedRow means the name is not in the list, so no row is selected.
				if (model.selectedRow >= 0)
					pickerBirdList.Select (model.selectedRow, 0, false);
				model.PickerChanged += PickerChanged;
			} else {
				pickerBirdList.Model = model;

				// Removing before adding keeps a single subscription when the screen appears more
				// than once.
				model.PickerChanged -= PickerChanged;
				model.PickerChanged += PickerChanged;
			}

		}

		public override void ViewDidAppear(bool animated)
		{

		}

		private void PickerChanged(object sender, PickerChangedEventArgs e)
		{
			selectedValue = e.SelectedValue;  
		}

		[Action("btnOKAction:")]
		partial void btnOKAction(NSObject sender)
		{
			// Cancel never calls the parent, so only OK changes the parent's value.
			if (parentViewController != null) {
				parentViewController.SetReturnValue (model.SelectedValue);
			}
			DismissViewController (true, null);
		}

		[Action("bntCancelAction:")]
		partial void bntCancelAction(NSObject sender)
		{
			DismissViewController (true, null);
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear (animated);
			model.PickerChanged -= PickerChanged;
			parentViewController = null;
		}
	}
}
