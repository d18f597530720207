using AudioToolbox;
using System;

namespace welleDex
{
public class AudioQueueRecorder
{
        const int CountAudioBuffers = 5;
        /// <summary>
        /// Size in bytes of each queue buffer, and also the length in samples of rawData.
        /// </summary>
        const int AudioBufferLength = 327680;
        const int SampleRate = 16000;
        const int BitsPerChannel = 16;
        const int Channels = 1;
        /// <summary>
        /// Maximum time in seconds; the check below reads counter full sends of AudioBufferLength
        /// samples at SampleRate, in ms, against 120,000 ms.
        /// </summary>
        const int MaxRecordingTime = 120;//2 minutes, after this we stop

	InputAudioQueue inputQueue;
	short[] rawData;
        int indexNextRawData;
	int counter;
        RecordViewController rvc;

        public AudioQueueRecorder(RecordViewController r){
            rvc = r;
            rawData = new short[AudioBufferLength];
                //audio format, and the input queue are built once and then recycled
                var audioFormat = new AudioStreamBasicDescription
                {
                    SampleRate = SampleRate,
                    Format = AudioFormatType.LinearPCM,
                    FormatFlags = AudioFormatFlags.LinearPCMIsSignedInteger | AudioFormatFlags.LinearPCMIsPacked,
                    FramesPerPacket = 1,//uncompressed, it's 1 always. 
                    ChannelsPerFrame = Channels,
                    BitsPerChannel = BitsPerChannel,
                    BytesPerPacket = 2,
                    BytesPerFrame = 2,
                    Reserved = 0//always 0!
                };
                
                //build an new Input audio queue, mEansing that we plan to record
                inputQueue = new InputAudioQueue(audioFormat);

                //where to record to
                inputQueue.InputCompleted += HandleInputCompleted;

                for (int i = 0; i < CountAudioBuffers; ++i)
                        inputQueue.EnqueueBuffer(inputQueue.AllocateBuffer(AudioBufferLength));
        }

        public void Start()
        {
                indexNextRawData = 0;
                counter = 0;

                //start recording
                inputQueue.Start();
        }



        public void Stop()
        {
                if (inputQueue != null)//need to stop inputQueue
                {
                        inputQueue.Stop();
                        inputQueue.Dispose();
                        inputQueue = null;
                }
        }

                /// <summary>
                ///Called when buffer is full
                /// </summary>
                void HandleInputCompleted(object sender, InputCompletedEventArgs e)
                {
                        //from here we want to deliver data to a callback method
                        //that calls the server...

                        unsafe
                        {
                                // Little-endian 16-bit samples, so the sample count is the byte
                                // count divided by 2.
                                var shortArr = new short[e.Buffer.AudioDataByteSize / 2];
                                byte* arr = (byte*)e.Buffer.AudioData.ToPointer();
                                for (int inx = 0; inx < shortArr.Length; inx += 1)
                                        shortArr[inx] = (short)(arr[2 * inx] | (arr[2 * inx + 1] << 8));

                                // Only the first 160 samples of each buffer are kept; with 16 kHz
                                // audio that is 10 ms.
                                for (int i = 0; i < Math.Min(160, shortArr.Length); i++)
                                {
                                        rawData[indexNextRawData] = shortArr[i];
                                        indexNextRawData++;
                                }

                                // rawData fills after 327,680 / 160 = 2048 callbacks, and it is
                                // then sent.
                                if (indexNextRawData >= AudioBufferLength)
                                {
                                        counter++;

                                        // counter counts full rawData sends, each one charged with
                                        // the time its samples hold. Recording ends when that total
                                        // reaches the limit, or once a result exists.
                                        if (counter * (AudioBufferLength * 1000 / SampleRate) >= MaxRecordingTime*1000 || rvc.result!=null)
                                {
                                        rvc.StopRecording();
                                        rvc.CallService(null);
                                }else{
                                    rvc.CallService(rawData);
                                }

                                        // rawData is reused after it is passed to CallService, so
                                        // the callee must not keep the reference.
                                        indexNextRawData = 0;
                                }
                        }

                        //re-enqueue, so that the buffer can be reused
                        if (counter * (AudioBufferLength * 1000 / SampleRate) < MaxRecordingTime*1000 && rvc.result==null)
                                inputQueue.EnqueueBuffer(e.Buffer);
                }
        }
}
