/*
 * Keeps one shared instance that reads birds.json from the app's base directory into a Birds
 * object; each LoadTable call replaces data with a new list and returns it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace vallera
{
    public sealed class BirdHandler
    {
        public Birds data = null;

        static readonly BirdHandler _instance = new BirdHandler();

        BirdHandler(){//so there is not created additional objects

        }

        public Birds LoadTable()
        {
            data = new Birds();
            // A missing file or bad JSON throws here, after data was already replaced by an empty
            // Birds.
            data.items = JsonConvert.DeserializeObject<List<Bird>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "birds.json")));
            return data;
        }

        public static BirdHandler Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
