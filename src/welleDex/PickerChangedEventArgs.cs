using System;
using Foundation;
using UIKit;

namespace welleDex
{

	/// <summary>
	/// Picker changed event arguments.
	/// </summary>
	public class PickerChangedEventArgs : EventArgs
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="welleDex.PickerChangedEventArgs"/> class.
		/// </summary>
		public PickerChangedEventArgs()
		{

		}

		/// <summary>
		/// Gets or sets the selected value.
		/// </summary>
		/// <value>The selected value.</value>
		public string SelectedValue{set; get;}
	}
}
