// Stands in for AudioToolbox: the input audio queue (the microphone, which hears the 16-bit WAV named by the
// environment variable MIC_WAV, paced in real time) and the stream format types it takes.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace AudioToolbox
{
	public enum AudioFormatType { LinearPCM = 0x6c70636d, WAVE = 0x57415645 }

	[Flags]
	public enum AudioFormatFlags { LinearPCMIsSignedInteger = 4, LinearPCMIsPacked = 8 }

	public struct AudioStreamBasicDescription
	{
		public double SampleRate;
		public AudioFormatType Format;
		public AudioFormatFlags FormatFlags;
		public int BytesPerPacket, FramesPerPacket, BytesPerFrame, ChannelsPerFrame, BitsPerChannel, Reserved;
	}

	// A queue buffer: AudioData points at pinned memory the size it was allocated with.
	public class AudioQueueBuffer
	{
		internal readonly byte [] Data;
		internal AudioQueueBuffer (int size) { Data = GC.AllocateArray<byte> (size, true); AudioData = Marshal.UnsafeAddrOfPinnedArrayElement (Data, 0); }
		public IntPtr AudioData { get; }
		public uint AudioDataByteSize { get; internal set; }
	}

	public class InputCompletedEventArgs : EventArgs
	{
		public InputCompletedEventArgs (AudioQueueBuffer buffer) { Buffer = buffer; }
		public AudioQueueBuffer Buffer { get; }
	}

	public class InputAudioQueue : IDisposable
	{
		readonly AudioStreamBasicDescription format;
		readonly BlockingCollection<AudioQueueBuffer> enqueued = new BlockingCollection<AudioQueueBuffer> ();
		CancellationTokenSource running;
		Thread worker;

		public InputAudioQueue (AudioStreamBasicDescription desc) { format = desc; }

		public event EventHandler<InputCompletedEventArgs> InputCompleted;

		public AudioQueueBuffer AllocateBuffer (int bufferSize) => new AudioQueueBuffer (bufferSize);

		public void EnqueueBuffer (AudioQueueBuffer buffer) => enqueued.Add (buffer);

		// Fills each enqueued buffer from the microphone at the format's rate and hands it back when the time it
		// holds has passed.
		public void Start ()
		{
			if (running != null) return;
			var cts = running = new CancellationTokenSource ();
			worker = new Thread (() => Capture (cts.Token)) { IsBackground = true, Name = "InputAudioQueue" };
			worker.Start ();
		}

		void Capture (CancellationToken stop)
		{
			int rate = (int) format.SampleRate, channels = Math.Max (1, format.ChannelsPerFrame);
			var mic = new Microphone (rate);
			var start = DateTime.UtcNow;
			long frames = 0;
			try {
				while (!stop.IsCancellationRequested) {
					var buffer = enqueued.Take (stop);
					int n = buffer.Data.Length / (2 * channels);
					for (int i = 0; i < n; i++) {
						short s = mic.Next ();
						for (int c = 0; c < channels; c++) {
							buffer.Data [2 * (i * channels + c)] = (byte) s;
							buffer.Data [2 * (i * channels + c) + 1] = (byte) (s >> 8);
						}
					}
					buffer.AudioDataByteSize = (uint) (n * 2 * channels);
					frames += n;
					var due = start.AddSeconds ((double) frames / rate) - DateTime.UtcNow;
					if (due > TimeSpan.Zero && stop.WaitHandle.WaitOne (due)) return;
					InputCompleted?.Invoke (this, new InputCompletedEventArgs (buffer));
				}
			} catch (OperationCanceledException) { }
		}

		public void Stop ()
		{
			running?.Cancel ();
			if (worker != null && worker != Thread.CurrentThread) worker.Join ();
			running = null;
			worker = null;
		}

		public void Dispose () => Stop ();
	}

	// The microphone: the 16-bit WAV named by MIC_WAV (its first channel), looped and resampled to the asked rate;
	// silence when MIC_WAV is unset or unreadable. Each new Microphone hears the file from its start.
	internal class Microphone
	{
		readonly short [] samples;
		readonly int fileRate, rate;
		long position;

		public Microphone (int rate)
		{
			this.rate = rate;
			(samples, fileRate) = Read (Environment.GetEnvironmentVariable ("MIC_WAV"));
		}

		public short Next ()
		{
			if (samples.Length == 0 || rate <= 0) return 0;
			return samples [position++ * fileRate / rate % samples.Length];
		}

		static (short [], int) Read (string path)
		{
			try {
				if (string.IsNullOrEmpty (path)) return (new short [0], 1);
				var b = File.ReadAllBytes (path);
				int channels = 1, rate = 1, bits = 16, p = 12;
				while (p + 8 <= b.Length) {
					string id = System.Text.Encoding.ASCII.GetString (b, p, 4);
					int size = BitConverter.ToInt32 (b, p + 4);
					if (id == "fmt ") { channels = BitConverter.ToInt16 (b, p + 10); rate = BitConverter.ToInt32 (b, p + 12); bits = BitConverter.ToInt16 (b, p + 22); }
					else if (id == "data" && bits == 16) {
						size = Math.Min (size, b.Length - p - 8);
						var s = new short [size / 2 / channels];
						for (int i = 0; i < s.Length; i++) s [i] = BitConverter.ToInt16 (b, p + 8 + 2 * i * channels);
						return (s, rate);
					}
					p += 8 + size + (size & 1);
				}
			} catch (Exception e) { Console.WriteLine ("microphone: cannot read " + path + ": " + e.Message); }
			return (new short [0], 1);
		}
	}
}
