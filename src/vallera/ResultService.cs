using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace vallera
{
	/// <summary>
	/// Sends a recording to the recognition service and keeps the answer in ResultItemHandler; the
	/// record, main and my-spotting screens all upload through here.
	/// </summary>
	public static class ResultService
	{
		public static bool playedRecording;
		public static bool playedTopResult;

		/// <summary>
		/// Uploads the 16-bit samples of wavFile, or the given samples when wavFile is null. Upload 1
		/// starts a new recordingId. The samples are copied before the first await.
		/// </summary>
		public static async Task<Result> Upload(string wavFile, short[] samples, int upload, bool final)
		{
			ResultItemHandler handler = ResultItemHandler.Instance;
			int sampleRate = 16000;
			byte[] data = wavFile != null ? ReadWavData(wavFile, ref sampleRate) : new byte[samples == null ? 0 : samples.Length * 2];
			if (wavFile == null && samples != null)
				Buffer.BlockCopy(samples, 0, data, 0, data.Length);
			if (upload <= 1)
				handler.recordingId = Guid.NewGuid().ToString();
			string request = JsonConvert.SerializeObject(new { recordingId = handler.recordingId, upload, final, sampleRate, samples = Convert.ToBase64String(data) });

			string answer = await new NetworkHandler().Post(request, Constants.Variables.BASEURL + Constants.Variables.RECOGNIZEURL);
			handler.lastJsonResponse = answer;
			handler.SetUploads(upload);
			Result result = JsonConvert.DeserializeObject<Result>(answer);
			if (result.items != null && result.items.Count > 0) {
				if (wavFile != null)
					handler.SetCurrentFileName(wavFile);
				result.PathToAudio = wavFile;
				handler.result = result;
				handler.resultSavedInSpotting = false;
				// The best match becomes the user's bird, which the report and sound record screens read.
				Bird bird = Bird.GetByName(result.items[0].birdId);
				ValleRaAppSettings.Instance.MyBird.species = result.items[0].birdId;
				ValleRaAppSettings.Instance.MyBird.group = bird == null ? 0 : bird.Group;
				Analytics.BirdFound(upload);
			} else {
				Analytics.NoBirdFound(upload);
			}
			return result;
		}

		static byte[] ReadWavData(string wavFile, ref int sampleRate)
		{
			byte[] b = File.ReadAllBytes(wavFile);
			for (int i = 12; i + 8 <= b.Length; ) {
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ")
					sampleRate = BitConverter.ToInt32(b, i + 12);
				if (id == "data") {
					byte[] data = new byte[Math.Min(size, b.Length - i - 8) & ~1];
					Array.Copy(b, i + 8, data, 0, data.Length);
					return data;
				}
				i += 8 + size + (size & 1);
			}
			return new byte[0];
		}
	}
}
