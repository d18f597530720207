/*
 * Runs the buy screen, reached by two segues, against the StoreKit payment queue. Whether payment
 * succeeds depends on the static SKPaymentQueue.StandInPaid. RunPaid sets it for one run only and
 * clears it in finally, so a failing run does not leave later tests paid. The constructor and
 * Dispose both reset the user type to free around every test.
 */
using StoreKit;
using vallera;
using welleDex;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class BuyTests : System.IDisposable
	{
		/// <summary>
		/// With two segues, s[2] is the first dump of the buy screen.
		/// </summary>
		const string ToBuy = "segue ShowSpottingsSegue\nsegue ShowBuySegue\n";

		public BuyTests(ServiceFixture fixture) => Dispose();

		// Every test starts and leaves the user unpaid.
		public void Dispose() => UserProfileHandler.Instance.SetUserType(UserProfileHandler.USERTYPE_FREE);

		static string[] RunPaid(string commands)
		{
			SKPaymentQueue.StandInPaid = true;
			try { return StartTests.Run(commands); }
			finally { SKPaymentQueue.StandInPaid = false; }
		}

		[Fact]
		public void UnpaidBuyIsRefusedAndRestoreFindsNothing()
		{
			var s = StartTests.Run(ToBuy + "tap buyButtonAction:\nalert 0\ntap restoreBuyButtonAction:");
			Assert.Contains("buyButtonOutlet: button \"Buy ValleRa+\"", s[2]);
			Assert.Contains("alert \"Can't complete purchase\" \"Payment not allowed", s[3]);
			// s[5] follows the restore tap. An unpaid restore reports that it found nothing and
			// shows no alert.
			Assert.Contains("store: restore found 0", s[5]);
			Assert.DoesNotContain("alert", s[5]);
			Assert.False(ValleRaPlusManager.Instance.IsPurchased);
		}

		[Fact]
		public void PaidBuyUnlocksValleRaPlusAndKeepsItAndTheSpottings()
		{
			Globals.Instance._handler.CreateSpottingDB();
			var spotting = new Spotting("Hecke", "", "3", "rec") { result = new Result(0) };
			// This spotting is saved before the purchase and must still be in the database
			// afterwards.
			SpottingsHandler.Instance.SaveSpotting(spotting);
			var s = RunPaid(ToBuy + "tap buyButtonAction:");
			Assert.NotNull(Globals.Instance._handler._db.conn.Find<SpottingRow>(spotting.Id));
			Assert.Contains("buyButtonOutlet: button \"ValleRa+ purchased\" disabled", s[3]);
			Assert.True(ValleRaPlusManager.Instance.IsPurchased);
			// A purchase must also store the full user type in the database.
			Assert.Equal(UserProfileHandler.USERTYPE_FULL, Globals.Instance._handler._db.GetuserUserType(DatabaseHandler._user_id));
		}

		[Fact]
		public void PaidRestoreUnlocksValleRaPlus()
		{
			RunPaid(ToBuy + "tap buyButtonAction:");
			// The user type goes back to free between the runs, so only the restore can unlock
			// again.
			UserProfileHandler.Instance.SetUserType(UserProfileHandler.USERTYPE_FREE);
			var s = RunPaid(ToBuy + "tap restoreBuyButtonAction:");
			Assert.Contains("alert \"Restore successful\"", s[3]);
			Assert.Contains("buyButtonOutlet: button \"ValleRa+ purchased\" disabled", s[3]);
			Assert.True(ValleRaPlusManager.Instance.IsPurchased);
		}
	}
}
