using System.Net;
using Xunit;

namespace EAD_Proj1a.Tests
{
    // A visitor of the running site (./run.sh start) who keeps its cookies and follows its redirects.
    public class Site
    {
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/")
        };

        public static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

        public Task<string> Get(string url) => Client.GetStringAsync(url);

        // Posts the fields and answers the page that the site ends on and its text.
        public async Task<(string Page, string Text)> Post(string url, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return await Ended(await Client.PostAsync(url, new FormUrlEncodedContent(form)));
        }

        public static async Task<(string Page, string Text)> Ended(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (response.RequestMessage.RequestUri.AbsolutePath.TrimEnd('/'), await response.Content.ReadAsStringAsync());
        }
    }
}
