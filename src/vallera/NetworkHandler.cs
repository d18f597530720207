/*
 * Sends JSON requests with WebRequest and returns each response body as a string. Get issues a
 * plain request; Post encodes the JSON as UTF-8, writes it to the request stream, then awaits the
 * response.
 */
using System;
using System.IO;
using System.Net;

using System.Text;
using System.Threading.Tasks;
using System.Threading;

namespace vallera
{
    public class NetworkHandler
    {
        static String pathToFile { get; set; }
        static String res { get; set; }

        static ManualResetEvent allDone = null;

        public NetworkHandler()
        {
        }

        /// <summary>
        /// The Uri constructor throws on a malformed address, and GetResponseAsync throws on an
        /// error status, so callers get no body in those cases.
        /// </summary>
        public async Task<String> Get(String URL)
        {
            
            Uri myUri = new Uri(URL);
            WebRequest request;

            WebResponse response;
            request = WebRequest.Create(myUri);
            request.ContentType = "application/json";

            response = await request.GetResponseAsync();
            Stream dataStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(dataStream);
            string ret = reader.ReadToEnd();
            response.Dispose();

            return ret;
        }

        public async Task<string> Post(string json, string URL)
        {
            Uri myUri = new Uri(URL);
            WebRequest req = WebRequest.Create(myUri);
            req.ContentType = "application/json";
            req.Method = "POST";

            // UTF-8 keeps non-ASCII characters such as umlauts; one may take several bytes.
            var encoding = new UTF8Encoding();

            byte[] bytes = encoding.GetBytes(json);

            Stream newStream;
            // The body must be written and the stream closed before GetResponseAsync, which sends
            // the request and waits for its answer.
            newStream =  await req.GetRequestStreamAsync();

          


            newStream.Write(bytes, 0, bytes.Length);
            newStream.Flush();
            newStream.Dispose();

            WebResponse response;

            response = await req.GetResponseAsync();

            Stream dataStream = response.GetResponseStream();

            StreamReader reader = new StreamReader(dataStream);
            string ret = reader.ReadToEnd();
            response.Dispose();

            return ret;//async has to have return
        }

        /// <summary>
        /// The values are HTTP status codes, so a status code casts straight to this enum.
        /// </summary>
        public enum NETWORK_RESPONSES { OK = 200, NETWORK = 400, SERVER = 500};
    }
}
