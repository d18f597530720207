/*
 * Adds two about pages that inherit FirstAboutViewController and send the user back to the start
 * screen from their start button. It also adds a page data source that only forwards its page list
 * to PageViewDataSource.
 */
using System;
using Foundation;
using UIKit;
using StoreKit;
using vallera;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using AudioUnit;
using AVFoundation;
using CoreFoundation;
using AudioToolbox;
using Social;
using MessageUI;

namespace welleDex
{
	[Register ("SecondAboutViewController")]
	public partial class SecondAboutViewController : FirstAboutViewController
	{
		/// <summary>
		/// The selector must match the storyboard connection; the trailing colon makes the method
		/// receive the sender.
		/// </summary>
		[Action ("btnStartAction:")]
		void btnStartAction (NSObject sender)
		{
			this.ReturnToStart ();
		}
	}

	[Register ("ThirdAboutViewController")]
	public partial class ThirdAboutViewController : FirstAboutViewController
	{
		[Action ("btnStartAction:")]
		void btnStartAction (NSObject sender)
		{
			this.ReturnToStart ();
		}
	}

	public class PageViewAboutDataSource: PageViewDataSource
	{
		public PageViewAboutDataSource(List<UIViewController> pages) : base (pages)
		{
		}
	}
}
