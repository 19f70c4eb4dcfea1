// Stand-in for BestHTTP (HTTPResponse): what the server answered: status (a 2xx one is a success), body and headers
// (names in lower case).
using System.Collections.Generic;
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public byte[] Data { get; internal set; }
        public Dictionary<string, List<string>> Headers { get; internal set; }

        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }
    }
}
