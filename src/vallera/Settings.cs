/*
 * Keeps app settings as a list of key, value and format entries in settings.json under the
 * Personal folder. The one instance is built on first use: its constructor copies the bundled
 * default if no file exists, then loads it. Each setter changes an existing entry and rewrites the
 * whole file at once. The class also holds fixed paths, texts and segue names, and static values
 * read across the app.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace vallera
{
    public class Property
    {
        public Property()
        {
        }

        public string key { get; set; }

        public string value { get; set; }

        public string format { get; set; }
    }

    public class Settings
    {
        //"List" is special and Serializable
        private List<Property> items { get; set; }
        /// <summary>
        /// Built by the static initializer, so the file copy and load run before Instance is first
        /// returned.
        /// </summary>
        static readonly Settings _instance = new Settings();

        string settingsFile;

        public const string IMAGE_PATH = "Images/";
        public const string AUDIO_PATH = "Sounds/";
        public const string RESULT_MATCH_TEXT = "{0} % Übereinstimmung";
        public const string RECORDING_RANDOM_TEXT_1 = "Aufnahme gesendet, bitte weiter aufnehmen";
        /// <summary>
        /// Joined at compile time from Constants.Variables.BASEURL, so BASEURL must itself be a
        /// constant.
        /// </summary>
        public const string SUBMIT_URL = Constants.Variables.BASEURL + "/submit";
        public const string RETURN_TO_MAIN_SCREEN_FROM_RESULT = "ReturnToMainScreenFromResultSegue";
        public const string SHOW_MY_SPOTTING_SEGUE_FROM_RESULT = "ShowMySpottingFromResultSegue";
        public static int uploadCounter;
        public static string UUID { get { return AppIdHandler.Instance.deviceAppId; } }
        // "lat,lon" of the last position the app's location manager reported.
        public static string Location { get; set; }

        /// <summary>
        /// Uses settings.json in the documents folder, copied from the bundle's default on first use.
        /// </summary>
        Settings()
        {
            settingsFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "settings.json");
            if (!File.Exists(settingsFile))
                File.Copy(Path.Combine(System.AppContext.BaseDirectory, "settings.json"), settingsFile);
            LoadSettings();
        }

        public static Settings Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Only the first entry with an equal key changes, and only then is the file saved; an
        /// unknown key adds nothing and writes nothing. Keys compare case-sensitively.
        /// </summary>
        public void SetStringValue(string key, string value)
        {
            foreach (Property p in items)
            {
                if (p.key.Equals(key))
                {
                    p.value = value;
                    SaveSettings();
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the number as text, so 42 becomes "42".
        /// </summary>
        public void SetIntValue(string key, int value)
        {
            foreach (Property p in items)
            {
                if (p.key.Equals(key))
                {
                    p.value = value.ToString();
                    SaveSettings();
                    break;
                }
            }
        }

        private void SaveSettings()
        {
            string output = JsonConvert.SerializeObject(items);

            File.WriteAllText(settingsFile, output);
        }

        private void LoadSettings()
        {
            TextReader tr = new StreamReader(settingsFile);
            items = JsonConvert.DeserializeObject<List<Property>>(tr.ReadToEnd());
            tr.Dispose();
        }
    }
}
