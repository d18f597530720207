using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;

namespace vallera
{
    public class ResultItem
    {
        public ResultItem()
        {
			
        }
        /// <summary>
        /// Builds an item from a bird id and a match percentage; the other fields keep their
        /// defaults.
        /// </summary>
        public ResultItem(string id, float percentage)
        {
            birdId = id;
            birdHitPercentage = percentage;
        }


        [AutoIncrement]
        [PrimaryKey]
        [JsonIgnore]
        //DB related
        public int Id { get; set; }

        /// <summary>
        /// The key in the service JSON is "id", and the database column holds at most 50
        /// characters.
        /// </summary>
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


        [JsonIgnore]
        //DB related
        public int resultId { get; set; }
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

        /// <summary>
        /// items and Id are not copied, so the copy has no result items and gets a new database
        /// row.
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

        /// <summary>
        /// The items are stored as their own ResultItem rows and joined by resultId.
        /// </summary>
        [Ignore]//list is impossible to store, and not stored here
        public List<ResultItem> items { get; set; }

        [JsonIgnore]
        //DB related
        public int spottingId { get; set; }
    }
}
