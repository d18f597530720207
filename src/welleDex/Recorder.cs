/*
 * Records microphone audio to WAV files in a Recordings folder under the Personal folder and plays
 * the last one back. Record stops any running recorder and removes an older file, then
 * StartRecorder creates an AVAudioRecorder for 16 kHz mono linear PCM, saving the path in
 * recordedFile and the url used by PlayRecording. The static helpers list or delete the folder's
 * files. RecorderBase holds the recorder and player objects the methods share.
 */
using UIKit;
using AVFoundation;
using Foundation;
using AudioToolbox;
using System;
using System.IO;

namespace welleDex
{
    public partial class Recorder : RecorderBase
    {
        NSUrl url;
        AudioSettings settings;
        public string recordedFile;
        NSError error;
        System.Timers.Timer uploadTimer1;
        int uploadTimerCount;
        int recorderIndex;
        public int recordingLength;

        /// <summary>
        /// The index names the output file, current&lt;index&gt;.wav, for every recording this
        /// object makes.
        /// </summary>
        public Recorder(int index)
        {
            recorderIndex = index;
        }

        // Start recording	
        public void Record(int recorderCounter)
        {
            // A second Record call stops the first recording before starting a new one.
            ClearRecorder();
            NSFileManager filemgr = new NSFileManager();

            NSError error2;
            NSUrl url;
            //start recording
            url = NSUrl.FromFilename("Recordings/" + "current" + recorderCounter + ".wav");
            if (filemgr.Exists(url.Path))
                filemgr.Remove(url.Path, out error2);

            settings = new AudioSettings();

            settings.SampleRate = 16000.0f;
            settings.Format = AudioToolbox.AudioFormatType.WAVE;
            settings.NumberChannels = 0;


            StartRecorder();
        }

        private void StartRecorder()
        {
            NSError error;
            var filemgr = new NSFileManager();
            var recordSettings = new AudioSettings()
            {
                Format = AudioToolbox.AudioFormatType.LinearPCM,
                SampleRate = 16000.0f,
                NumberChannels = 1
            };

            var strFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Recordings";
            // CreateDirectory does nothing if the folder already exists, so repeated calls are
            // fine.
            Directory.CreateDirectory(strFilePath);
            strFilePath = strFilePath + "/current" + recorderIndex + ".wav";
            // recordedFile and url keep this path after recording stops, for readers of
            // recordedFile and for PlayRecording.
            recordedFile = strFilePath;
            url = NSUrl.FromFilename(strFilePath);
            recorder = AVAudioRecorder.Create(url, recordSettings, out error);
            recorder.Record();

            Console.WriteLine("Records to " + strFilePath);
        }

        void ClearRecorder()
        {
            if (recorder != null)
                StopRecorder();
        }

        /// <summary>
        /// Needs a live recorder; ClearRecorder checks for null before calling it.
        /// </summary>
        public void StopRecorder()
        {
            recorder.Stop();
            recorder.Dispose();
            recorder = null;
        }

        // Play what we just recorded
        public void PlayRecording()
        {
            // Uses the url from the last StartRecorder, so a recording must have been made first.
            NSError error;
            player = AVAudioPlayer.FromUrl(url, out error);
            player.FinishedPlaying += (sender, e) =>
            {
            };
            player.Play();
        }


        // Delete all recordings
        public static void DeleteAllFiles()
        {
            // Any error, such as a missing folder, is caught and printed, so no exception leaves
            // the method.
            try
            {
                string[] files = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Recordings");
                Console.WriteLine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Recordings");
                System.Text.StringBuilder sb = new System.Text.StringBuilder("Will delete:\n");
                foreach (var s in files)
                {
                    if (s.Contains(".wav"))
                    {
                        sb.Append(Path.GetFileName(s));
                        sb.Append("\n");
                    }
                }
                Console.WriteLine(sb.ToString());

                // Deletes every file in the folder, not only the .wav names listed above.
                foreach (var s in files)
                {
                    File.Delete(s);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        void DeleteFilesFromRecorder()
        {
            NSFileManager filemgr = new NSFileManager();
            NSError error2;
            NSUrl url;
            int index;
            // Covers the names current0 to current3.
            for (index = 0; index < 4; index++)
            {
                url = NSUrl.FromFilename("Recordings/" + "current" + index + ".wav");
                if (filemgr.Exists(url.Path))
                    filemgr.Remove(url.Path, out error2);
            }
        }

        /// <summary>
        /// Logs the folder path and the .wav names in it without deleting anything.
        /// </summary>
        public static void PrintAllFiles()
        {
            try
            {
                string[] files = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Recordings");
                Console.WriteLine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Recordings");
                System.Text.StringBuilder sb = new System.Text.StringBuilder("Will delete:\n");
                foreach (var s in files)
                {
                    if (s.Contains(".wav"))
                    {
                        sb.Append(Path.GetFileName(s));
                        sb.Append("\n");
                    }
                }
                Console.WriteLine(sb.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// A class cannot declare a member of its own name, so Recorder gets its Recorder and Player
    /// from here.
    /// </summary>
    public class RecorderBase
    {
        /// <summary>
        /// Set by StartRecorder and cleared by StopRecorder; player is set by PlayRecording or the
        /// Player setter.
        /// </summary>
        protected AVAudioRecorder recorder;
        protected AVAudioPlayer player;

        public AVAudioRecorder Recorder { get { return recorder; } }
        public AVAudioPlayer Player { get { return player; } set { player = value; } }
    }
}
