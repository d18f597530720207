/*
 * Defines the result model shared by the local SQLite database and the spotting service's JSON.
 * Each ResultItem row is one bird, keyed by an auto-incremented Id and linked to a Result through
 * resultId; each Result row links to a spotting through spottingId. The item lists are marked
 * Ignore, so SQLite stores only the scalar columns and items need rows of their own. Result.Save
 * hands the object to DatabaseHandler, and PrepareForStorage builds the service's JSON form by
 * hand.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Json;

namespace vallera
{
    public class ResultItem
    {
        public ResultItem()
        {
			
        }
        /// <summary>
        /// Used for a service match: the bird key and its hit percentage, with every other field
        /// left at its default.
        /// </summary>
        public ResultItem(string id, float percentage)
        {
            birdId = id;
            birdHitPercentage = percentage;
        }

        /// <summary>
        /// Used for a local recording record: birdName goes into birdId, while percentage, count
        /// and duration stay at zero.
        /// </summary>
        public ResultItem(string birdName, double lat, double lon, double alt, double accuracy, int hits, uint hitCounter, DateTime timeStamp, double totalDuration, string hitMap)
        {
            birdId = birdName;
            this.lat = lat;
            this.lon = lon;
            this.alt = alt;
            this.accuracy = accuracy;
            this.hits = hits;
            this.hitCounter = hitCounter;
            this.timeStamp = timeStamp;
            this.totalDuration = totalDuration;
            this.hitMap = hitMap;
        }

        /// <summary>
        /// SQLite assigns this on insert; it is kept out of JSON, where "id" means birdId instead.
        /// </summary>
        [AutoIncrement]
        [PrimaryKey]
        [JsonIgnore]
        //DB related
        public int Id { get; set; }

        [MaxLength(50)]
        [JsonProperty("id")]
        //this bird id, containting Bird's : English, Scentific, Danish, German... latin is enough key
        public string birdId { get; set; }

        [JsonProperty("percentage")]
        // Result variables
        public float birdHitPercentage { get; set; }

        [JsonProperty("count")]
        // Result variables
        public int birdCount { get; set; }

        [JsonProperty("time")]
        //result variables
        public double birdDuration { get; set; }

        [JsonProperty("resultText")]
        //result variables
        public string birdResultText { get; set; }


        /// <summary>
        /// Holds the owning Result's Id in the database; ResultId is its read-only view.
        /// </summary>
        [JsonIgnore]
        //DB related
        public int resultId { get; set; }

        [JsonIgnore]
        public int ResultId { get { return resultId; } }

        [JsonIgnore]
        public string ResultVar { get { return birdId; } }

        public double lat { get; set; }
        public double lon { get; set; }
        public double alt { get; set; }
        public double accuracy { get; set; }
        public int hits { get; set; }
        public uint hitCounter { get; set; }
        public DateTime timeStamp { get; set; }
        public double totalDuration { get; set; }
        public string hitMap { get; set; }
        public float birdconfidence { get; set; }
    }

    /// <summary>
    /// Adds no fields; only its constructor fills birdconfidence, and Result keeps these items in
    /// nbcsItems, apart from items.
    /// </summary>
    public class ResultItemNBC : ResultItem
    {
        public ResultItemNBC()
        {
        }

        public ResultItemNBC(string birdName, float confidence)
        {
            birdId = birdName;
            birdconfidence = confidence;
        }
    }

    //result
    //- id
    //- quality
    //- forceListen
    //- time
    //- message
    //- [multi_values: resultItem]
    public class Result
    {
        public Result()
        {

        }

        public Result(int spottingId)
        {
            this.spottingId = spottingId;
        }

        /// <summary>
        /// Copies only valid, quality, forceListen, message and batchId; Id, spottingId, both item
        /// lists and the location fields start empty.
        /// </summary>
        public Result(Result _result)
        {
            this.valid = _result.valid;
            this.quality = _result.quality;
            this.forceListen = _result.forceListen;
            this.message = _result.message;
            this.batchId = _result.batchId;
        }

        [PrimaryKey]
        [AutoIncrement]
        [JsonIgnore]
        public int Id { get; set; }//DB related

        //result variables
        public bool valid { get; set; }

        //result variables
        public int quality { get; set; }

        //result variables
        public bool forceListen { get; set; }

        //result variables
        public string message { get; set; }

        public string batchId { get; set; }

        [Ignore]//list is impossible to store, and not stored here
        public List<ResultItem> items { get; set; }

        [JsonIgnore]
        //DB related
        public int spottingId { get; set; }

        /// <summary>
        /// Returns the same list object as items, so changes made through either name show in both.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<ResultItem> Items { get { return items; } }

        [Ignore]
        [JsonIgnore]
        public List<ResultItemNBC> nbcsItems { get; set; }

        public string PathToAudio { get; set; }
        public bool inView { get; set; }
        public DateTime date { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double altitude { get; set; }
        public double accuracy { get; set; }
        public int speciesInArea { get; set; }
        public int speciesInView { get; set; }
        public int threerec { get; set; }

        /// <summary>
        /// Creates the list on first use, so a new Result needs no list before this call.
        /// </summary>
        public void AddResultItem(ResultItem item)
        {
            if (items == null)
                items = new List<ResultItem>();
            items.Add(item);
        }

        public void AddNBCSResultItem(ResultItemNBC item)
        {
            if (nbcsItems == null)
                nbcsItems = new List<ResultItemNBC>();
            nbcsItems.Add(item);
        }

        public void Save()
        {
            DatabaseHandler.Instance.SaveResultToDB(this);
        }

        /// <summary>
        /// The result in its service JSON form, with "name" naming it by its batch.
        /// </summary>
        public JsonObject PrepareForStorage()
        {
            // Null items give an empty "items" array. With batchId "7" the name is "result-7"; a
            // null batchId gives "result-", since string concatenation treats null as empty.
            JsonArray list = new JsonArray();
            foreach (ResultItem item in items ?? new List<ResultItem>())
                list.Add(new JsonObject { { "id", item.birdId }, { "percentage", item.birdHitPercentage }, { "count", item.birdCount }, { "time", item.birdDuration }, { "resultText", item.birdResultText } });
            return new JsonObject { { "name", "result-" + batchId }, { "valid", valid }, { "quality", quality }, { "forceListen", forceListen }, { "message", message }, { "batchId", batchId }, { "items", list } };
        }

        /// <summary>
        /// Blocks on the task returned by the database layer until the row has been read.
        /// </summary>
        public static Result GetResult(int id)
        {
            return DatabaseHandler.Instance._db.GetResult(id).Result;
        }
    }
}
