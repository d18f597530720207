// Stands in for MediaPlayer's lock-screen info and remote commands: they only keep what is set.
namespace MediaPlayer
{
	public class MPNowPlayingInfo
	{
		public string Title { get; set; }
	}

	public class MPNowPlayingInfoCenter
	{
		public static MPNowPlayingInfoCenter DefaultCenter { get; } = new MPNowPlayingInfoCenter ();
		public MPNowPlayingInfo NowPlaying { get; set; }
	}

	public class MPRemoteCommand
	{
		public bool Enabled { get; set; } = true;
	}

	public class MPRemoteCommandCenter
	{
		public static MPRemoteCommandCenter Shared { get; } = new MPRemoteCommandCenter ();
		public MPRemoteCommand TogglePlayPauseCommand { get; } = new MPRemoteCommand ();
	}
}
