using System.Net.Http;
using System.Threading.Tasks;

namespace TsPlatform
{
    public class PlatformHttpClient
    {
        private static readonly HttpClient mbrClient = new HttpClient();

        public Task<string> GetResponse(string RequestText)
        {
            return mbrClient.GetStringAsync(RequestText);
        }
    }
}
