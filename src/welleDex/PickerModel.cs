/*
 * Serves a list of strings to a one-column picker and tracks the chosen row and text, raising
 * PickerChanged when the user picks a row.
 */
using System;
using System.Collections.Generic;
using UIKit;
using Foundation;

namespace welleDex
{
    public class PickerModel : UIPickerViewModel
	{
		readonly IList<string> values;

        public string selectedItem;
        public int selectedRow;

		public event EventHandler<PickerChangedEventArgs> PickerChanged;

		public PickerModel (IList<string> values)
		{
			this.values = values;
		}

		public PickerModel ()
		{
			
		}


		public override void Selected (UIPickerView picker, nint row, nint component)
		{
			// Only the event raise is inside the if; the row and item below are stored on every
			// selection.
			if (this.PickerChanged != null)
				this.PickerChanged (this, new PickerChangedEventArgs { SelectedValue = this.values [(int)row] });
                selectedRow = (int)row;
                selectedItem = this.values[selectedRow];
		}

        public void SetSelectedItem(int row)
        {
            selectedRow = row;
            selectedItem = this.values[selectedRow];
        }

        /// <summary>
        /// Sets only the row, so selectedItem may still hold an earlier value.
        /// </summary>
        public void SetSelectedRow(int row)
        {
            selectedRow = row;
        }

        public string SelectedValue
        {
            get { return selectedItem; }
            // IndexOf gives -1 for text not in the list, so the row becomes -1 while the text is
            // kept.
            set { selectedItem = value; selectedRow = this.values.IndexOf(value); }
        }

        public override nint GetComponentCount(UIPickerView picker)
        {
            return 1;
        }

        public override nint GetRowsInComponent(UIPickerView picker, nint component)
        {
            return this.values.Count;
        }

        public override string GetTitle(UIPickerView picker, nint row, nint component)
        {
            return this.values[(int)row];
        }
	}
}
