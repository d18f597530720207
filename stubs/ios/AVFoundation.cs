// Stands in for AVFoundation: the speaker (AVAudioPlayer opens real files, prints what it plays and finishes after the
// sound's length) and the microphone recorder (AVAudioRecorder writes a real WAV from the file named by MIC_WAV).
using System;
using System.IO;
using System.Threading;
using AudioToolbox;
using Foundation;

namespace AVFoundation
{
	public class AVStatusEventArgs : EventArgs { }

	public class AVAudioPlayer : NSObject
	{
		const double DefaultSeconds = 1;
		string name;
		double duration;
		Timer timer;

		public event EventHandler<AVStatusEventArgs> FinishedPlaying;

		AVAudioPlayer () { }

		public AVAudioPlayer (NSUrl url, string fileTypeHint, out NSError outError)
		{
			outError = Open (url) ? null : new NSError ("NSOSStatusErrorDomain", 2003334207, "cannot open " + url?.Description);
		}

		public static AVAudioPlayer FromUrl (NSUrl url) => FromUrl (url, out _);

		public static AVAudioPlayer FromUrl (NSUrl url, out NSError error)
		{
			var p = new AVAudioPlayer (url, null, out error);
			return error == null ? p : null;
		}

		public static AVAudioPlayer FromData (NSData data)
		{
			if (data?.Bytes == null || data.Bytes.Length == 0) return null;
			var p = new AVAudioPlayer { name = "data (" + data.Bytes.Length + " bytes)" };
			p.duration = Length (data.Bytes);
			return p;
		}

		// A relative file name is looked up in the working folder, then in the bundle.
		bool Open (NSUrl url)
		{
			var path = url?.Path ?? (url != null && url.AbsoluteString.StartsWith ("file:") ? new Uri (url.AbsoluteString).LocalPath : null);
			if (path != null && !File.Exists (path) && url.RelativePath != null && !Path.IsPathRooted (url.RelativePath))
				path = Path.Combine (AppContext.BaseDirectory, url.RelativePath);
			if (path == null || !File.Exists (path)) return false;
			name = path;
			using (var f = File.OpenRead (path)) {
				var head = new byte [Math.Min (f.Length, 4096)];
				f.ReadExactly (head);
				duration = Length (head, f.Length);
			}
			return true;
		}

		// WAV: the data chunk's size over the byte rate; other formats a short default.
		static double Length (byte [] b, long fileLength = -1)
		{
			// Any file that is not WAV counts as one second here, while AVAudioPlayer reads the
			// real length.
			if (b.Length < 12 || System.Text.Encoding.ASCII.GetString (b, 8, 4) != "WAVE") return DefaultSeconds;
			int byteRate = 0;
			for (int p = 12; p + 8 <= b.Length;) {
				string id = System.Text.Encoding.ASCII.GetString (b, p, 4);
				long size = BitConverter.ToUInt32 (b, p + 4);
				if (id == "fmt " && p + 16 <= b.Length) byteRate = BitConverter.ToInt32 (b, p + 16);
				else if (id == "data") {
					size = Math.Min (size, (fileLength < 0 ? b.Length : fileLength) - p - 8);
					return byteRate > 0 ? Math.Max (0, size) / (double) byteRate : DefaultSeconds;
				}
				p += 8 + (int) size + (int) (size & 1);
			}
			return DefaultSeconds;
		}

		public bool Playing { get; private set; }

		/// <summary>
		/// Always reports success; AVAudioPlayer returns false when it cannot prepare.
		/// </summary>
		public bool PrepareToPlay () => true;

		public bool Play ()
		{
			if (name == null) return false;
			if (Playing) return true;
			// Only prints and raises FinishedPlaying after the duration; AVAudioPlayer plays the
			// sound through the speaker.
			Console.WriteLine ("speaker: playing " + Path.GetFileName (name) + " (" + duration.ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture) + " s)");
			Playing = true;
			Timer t = null;
			timer = t = new Timer (_ => MainThread.Post (() => { if (timer == t) Finish (); }));
			t.Change (TimeSpan.FromSeconds (duration), Timeout.InfiniteTimeSpan);
			return true;
		}

		void Finish ()
		{
			Halt ();
			FinishedPlaying?.Invoke (this, new AVStatusEventArgs ());
		}

		void Halt ()
		{
			timer?.Dispose ();
			timer = null;
			Playing = false;
		}

		public void Stop () => Halt ();

		protected override void Dispose (bool disposing) => Halt ();
	}

	public class AudioSettings
	{
		public AudioSettings () { }
		/// <summary>
		/// The dictionary is ignored, so every property stays null, unlike AVFoundation, which
		/// reads its values from the dictionary.
		/// </summary>
		public AudioSettings (NSDictionary dictionary) { }
		public float? SampleRate { get; set; }
		public AudioFormatType? Format { get; set; }
		public int? NumberChannels { get; set; }
	}

	// Records what the microphone hears between Record and Stop (real time) into a 16-bit PCM WAV at the url.
	public class AVAudioRecorder : NSObject
	{
		int rate, channels;
		DateTime started;

		AVAudioRecorder () { }

		public static AVAudioRecorder Create (NSUrl url, AudioSettings settings, out NSError error)
		{
			error = null;
			if (url?.Path == null || !Directory.Exists (Path.GetDirectoryName (url.Path))) {
				error = new NSError ("NSCocoaErrorDomain", 4, "no folder for " + url?.Description);
				return null;
			}
			return new AVAudioRecorder { Url = url, rate = (int) (settings?.SampleRate ?? 44100), channels = Math.Max (1, settings?.NumberChannels ?? 1) };
		}

		public NSUrl Url { get; private set; }
		public bool Recording { get; private set; }

		public bool PrepareToRecord ()
		{
			if (!File.Exists (Url.Path)) Write (0);
			return true;
		}

		public bool Record ()
		{
			if (!Recording) { started = DateTime.UtcNow; Recording = true; }
			return true;
		}

		public void Stop ()
		{
			if (!Recording) return;
			Recording = false;
			var recorded = (DateTime.UtcNow - started).TotalSeconds;
			Write ((int) (recorded * rate));
			Console.WriteLine ("microphone: recorded " + Path.GetFileName (Url.Path) + " (" + recorded.ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture) + " s)");
		}

		void Write (int frames)
		{
			var mic = new Microphone (rate);
			int dataSize = frames * channels * 2;
			using var w = new BinaryWriter (File.Create (Url.Path));
			w.Write (System.Text.Encoding.ASCII.GetBytes ("RIFF"));
			w.Write (36 + dataSize);
			w.Write (System.Text.Encoding.ASCII.GetBytes ("WAVEfmt "));
			w.Write (16);
			w.Write ((short) 1);
			w.Write ((short) channels);
			w.Write (rate);
			w.Write (rate * channels * 2);
			w.Write ((short) (channels * 2));
			w.Write ((short) 16);
			w.Write (System.Text.Encoding.ASCII.GetBytes ("data"));
			w.Write (dataSize);
			for (int i = 0; i < frames; i++) {
				short s = mic.Next ();
				for (int c = 0; c < channels; c++) w.Write (s);
			}
		}

		protected override void Dispose (bool disposing) { if (Recording) Stop (); }
	}
}
