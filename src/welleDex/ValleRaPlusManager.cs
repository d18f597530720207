using vallera;

namespace welleDex
{
	/// <summary>
	/// The ValleRa+ purchase state the screens read; it is unlocked only by a completed or restored
	/// store transaction (MyInAppPurchaseManager).
	/// </summary>
	public sealed class ValleRaPlusManager
	{
		static readonly ValleRaPlusManager _instance = new ValleRaPlusManager ();

		ValleRaPlusManager ()
		{
		}

		public static ValleRaPlusManager Instance {
			get { return _instance; }
		}

		/// <summary>
		/// Set once the app has started its purchase manager.
		/// </summary>
		public bool Initialized { get; set; }

		public bool IsPurchased {
			get { return UserProfileHandler.Instance.userType >= UserProfileHandler.USERTYPE_FULL; }
		}
	}
}
