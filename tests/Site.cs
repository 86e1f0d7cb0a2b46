using System.Diagnostics;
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

        // Posts the fields and the files (a name and its bytes, in that order) as a multipart form.
        public async Task<(string Page, string Text)> PostFiles(string url, string[] fields, params (string Name, byte[] Bytes)[] files)
        {
            return await Ended(await Client.PostAsync(url, Form(fields, files)));
        }

        public static MultipartFormDataContent Form(string[] fields, params (string Name, byte[] Bytes)[] files)
        {
            var form = new MultipartFormDataContent();
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Add(new StringContent(fields[i + 1]), fields[i]);
            }
            foreach (var file in files)
            {
                form.Add(new ByteArrayContent(file.Bytes), "file", file.Name);
            }
            return form;
        }

        // Signs up a new admin and signs in as them, as the admin pages need.
        public async Task AdminSignIn()
        {
            var name = Unique("admin");
            await Post("/Admin/adminAccSignUp", "Username", name, "Password", "pw");
            await Post("/Admin/adminSignIn", "Username", name, "Password", "pw");
        }

        // Uploads a song as the admin does, named after its fields and with those fields as its bytes.
        public Task<(string Page, string Text)> UploadSong(string name, string singer, string album, string artist)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(name + singer + album + artist);
            return PostFiles("/Admin/adminUploadSongs", new[] { "name", name, "singer", singer, "album", album, "artist", artist },
                (name + ".mp3", bytes), (name + ".png", bytes));
        }

        // Signs a listener up as the SignUp page does, with the email name@mail, the password pw and a picture.
        public Task<(string Page, string Text)> SignUp(string name, byte picturePixel = 7)
        {
            return PostFiles("/Home/userSignUp", new[] { "name", name, "email", name + "@mail", "password", "pw" }, ("picture.png", new byte[] { picturePixel }));
        }

        // Answers what the query selects from the site's database, with :'name' standing for the name.
        public static string Select(string query, string name)
        {
            var psql = Process.Start(new ProcessStartInfo("psql", new[] { "-qtAX", "-v", "name=" + name, "postgresql://ead_proj1a:ead_proj1a@127.0.0.1/ead_proj1a" })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            psql.StandardInput.WriteLine(query);
            psql.StandardInput.Close();
            return psql.StandardOutput.ReadToEnd().Trim();
        }

        public static async Task<(string Page, string Text)> Ended(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (response.RequestMessage.RequestUri.AbsolutePath.TrimEnd('/'), await response.Content.ReadAsStringAsync());
        }
    }
}
