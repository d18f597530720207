/*
 * A single shared holder for the state of the current result flow: the Result, the chosen bird and
 * result item, the recording file name, the upload count and flags for reporting and saving. The
 * setters only assign, so a later read sees whatever was set last.
 */
using Newtonsoft.Json.Linq;

namespace vallera
{
    public sealed class ResultItemHandler
    {
        public Result result;
        static readonly ResultItemHandler _instance = new ResultItemHandler();//singleton

        ResultItem currentBird;
        Bird selectedBird;
        string currentFileName;

        public string recordingId;
        public int recordingIdFileUploadCount;
        public string reportCorrectItem;
        public bool reportSent = false;
        public bool resultSavedInSpotting = false;

        public string lastJsonResponse { get; set; }
        public int numberSinceLastPlayedOwnRecording=0;
        private int thresholdForShowingPlayOwnRecordingTip = 4;

        ResultItemHandler(){//to prevent creation

        }

        public static ResultItemHandler Instance
        {
            get
            {
                return _instance;
            }
        }


        public void SetSelectedBird(Bird b){
            this.selectedBird = b;
        }

        public void SetCurrentBird(ResultItem b){
            currentBird = b;
        }

        public void SetCurrentFileName(string s){
            this.currentFileName = s;
        }

        public void SetUploads(int uploads)
        {
            this.recordingIdFileUploadCount = uploads;
        }


    }
}
