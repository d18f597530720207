using CoreGraphics;
using System.Runtime;
using Foundation;
using UIKit;
using MessageUI;
using Social;
using StoreKit;
using vallera;
using System.Net.Http;
using Newtonsoft.Json;
using AudioToolbox;
using AudioUnit;
using System.Net.Http.Headers;
using AVFoundation;

namespace welleDex
{
	/// <summary>
	/// Records microphone input through an input audio queue.
	/// </summary>
	public class AQRecorder
	{			
		const int CountAudioBuffers = 3; 
		/// <summary>
		/// This is 22050 samples at 44100 Hz, which is half a second of audio per buffer.
		/// </summary>
		const int AudioBufferLength = 22050;
		const int SampleRate = 44100;
		/// <summary>
		/// 16-bit samples match the short elements of rawData.
		/// </summary>
		const int BitsPerChannel = 16;
		const int Channels = 1;			// 2 = Stereo
		const int MaxRecordingTime = 5;

		AudioToolbox.InputAudioQueue inputAudioQueue;

		short[] rawData;
		/// <summary>
		/// This is the position in rawData where the next incoming sample is written.
		/// </summary>
		int indexNextRawData;

		int BufferCount;
		int AudioBufferSize;

		public AQRecorder()
		{
		}

		public void Start()
		{
			rawData = new short[SampleRate * MaxRecordingTime];
			indexNextRawData = 0;
			BufferCount = CountAudioBuffers;
			AudioBufferSize = AudioBufferLength * BitsPerChannel / 8 * Channels;

			var audioFormat = new AudioStreamBasicDescription
			{
				SampleRate = SampleRate,
				Format = AudioFormatType.LinearPCM,
				FormatFlags = AudioFormatFlags.LinearPCMIsSignedInteger | AudioFormatFlags.LinearPCMIsPacked,
				FramesPerPacket = 1,
				ChannelsPerFrame = Channels,
				BitsPerChannel = BitsPerChannel,
				BytesPerPacket = 2,
				BytesPerFrame = 2,
				Reserved = 0
			};
			inputAudioQueue = new InputAudioQueue(audioFormat);
			inputAudioQueue.InputCompleted += HandleInputCompleted;
			for (int i = 0; i < BufferCount; ++i)
				inputAudioQueue.EnqueueBuffer(inputAudioQueue.AllocateBuffer(AudioBufferSize));
			inputAudioQueue.Start();
		}

		public void Stop()
		{
			if (inputAudioQueue != null)
			{
				inputAudioQueue.Stop();
				inputAudioQueue.Dispose();
				inputAudioQueue = null;
			}
		}

		/// <summary>
		/// Copies each full buffer into rawData until it holds MaxRecordingTime seconds.
		/// </summary>
		private void HandleInputCompleted(object sender, InputCompletedEventArgs e)
		{
			unsafe
			{
				int count = (int)(e.Buffer.AudioDataByteSize / 2);
				byte* arr = (byte*)e.Buffer.AudioData.ToPointer();
				for (int i = 0; i < count && indexNextRawData < rawData.Length; i++)
				{
					rawData[indexNextRawData] = (short)(arr[2 * i] | (arr[2 * i + 1] << 8));
					indexNextRawData++;
				}
			}

			if (indexNextRawData < rawData.Length && inputAudioQueue != null)
				inputAudioQueue.EnqueueBuffer(e.Buffer);
		}
	}
}
