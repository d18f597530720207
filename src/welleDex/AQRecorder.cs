/*
 * Holds the audio-format constants and buffer state for recording from an input audio queue into a
 * buffer of 16-bit samples.
 */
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
	public class AQRecorder
	{			
		const int CountAudioBuffers = 3; 
		const int AudioBufferLength = 22050;
		/// <summary>
		/// With one channel at 16 bits, a frame is 2 bytes, so one second at 44100 Hz is 88200
		/// bytes.
		/// </summary>
		const int SampleRate = 44100;
		const int BitsPerChannel = 16;
		const int Channels = 1;			// 2 = Stereo
		const int MaxRecordingTime = 5;

		AudioToolbox.InputAudioQueue inputAudioQueue;

		short[] rawData;
		int indexNextRawData;

		int BufferCount;
		int AudioBufferSize;

		public AQRecorder()
		{
		}

		public void Start()
		{
		}

		public void Stop()
		{
		}

		private void HandleInputCompleted(object sender, InputCompletedEventArgs e)
		{
		}
	}
}
