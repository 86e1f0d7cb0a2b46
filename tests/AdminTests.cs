using System.Net;
using System.Text.Json;
using Xunit;

namespace EAD_Proj1a.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test starts with its own Site.
        /// </summary>
        private readonly Site site = new Site();

        [Fact]
        public async Task SignUpTakesTheName()
        {
            var name = Site.Unique("admin");
            // The name must still be free before sign-up, which is why it comes from Site.Unique.
            Assert.Equal("true", await site.Get("/Admin/CheckUserName?userName=" + name));
            // Sign-up does not sign the admin in; it lands back on the login page.
            Assert.Equal("/Admin/AdminLogIn_SignUp", (await site.Post("/Admin/adminAccSignUp", "Username", name, "Password", "pw")).Page);
            Assert.Equal("false", await site.Get("/Admin/CheckUserName?userName=" + name));
        }

        [Fact]
        public async Task SignInNeedsTheRightPassword()
        {
            var name = Site.Unique("admin");
            await site.Post("/Admin/adminAccSignUp", "Username", name, "Password", "pw");
            Assert.Equal("/Admin/AdminLogIn_SignUp", (await site.Post("/Admin/adminSignIn", "Username", name, "Password", "wrong")).Page);
            Assert.Equal("/Admin/UploadSongs", (await site.Post("/Admin/adminSignIn", "Username", name, "Password", "pw")).Page);
            // Only the length is compared, so the check holds whatever salt was used.
            Assert.Equal(68, Site.Select("SELECT \"Password\" FROM \"Admins\" WHERE \"Username\" = :'name'", name).Length); // a salted hash
        }

        [Fact]
        public async Task LogOutGoesBackToLogIn()
        {
            Assert.Equal("/Admin/AdminLogIn_SignUp", (await site.Post("/Admin/AdminLogOut")).Page);
        }

        [Fact]
        public async Task UploadedSongIsSavedListedAndPlayed()
        {
            var name = Site.Unique("song");
            // Without an admin session the upload is refused and bounces to the login page.
            Assert.Equal("/Admin/AdminLogIn_SignUp", (await site.UploadSong(name, "singer", "album", "artist")).Page);
            await site.AdminSignIn();
            Assert.Equal("/Admin/UploadSongs", (await site.UploadSong(name, "singer", "album", "artist")).Page);
            // The second upload has the same song name, so the search by name below must return
            // exactly two songs.
            await site.UploadSong(name, "other singer", "album", "artist");
            var songs = JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + name)).RootElement;
            Assert.Equal(2, songs.GetArrayLength());
            var listed = await site.Get("/Admin/ViewSongs");
            foreach (var song in songs.EnumerateArray())
            {
                // Both files are expected to hold the four fields joined, so each path must serve
                // its own song's upload.
                var bytes = name + song.GetProperty("Singer").GetString() + "albumartist";
                Assert.Contains("<audio controls src=\"" + song.GetProperty("SongPath").GetString() + "\">", listed);
                Assert.Equal(bytes, await site.Get(song.GetProperty("SongPath").GetString()));
                Assert.Equal(bytes, await site.Get(song.GetProperty("ImagePath").GetString()));
            }
            // Sent while signed in, so the 415 comes from the .aspx extension, not from a missing
            // session.
            var page = Site.Form(new[] { "name", name }, (name + ".aspx", new byte[] { 7 }), (name + ".png", new byte[] { 7 }));
            Assert.Equal(HttpStatusCode.UnsupportedMediaType, (await site.Client.PostAsync("/Admin/adminUploadSongs", page)).StatusCode);
        }

        [Fact]
        public async Task UsersAreListedAndSearchedByName()
        {
            var name = Site.Unique("user");
            await site.SignUp(name);
            Assert.Equal("/Admin/AdminLogIn_SignUp", (await Site.Ended(await site.Client.GetAsync("/Admin/ViewUsers"))).Page);
            // Unlike ViewUsers, which redirects, searchUser answers 403 without an admin session.
            Assert.Equal(HttpStatusCode.Forbidden, (await site.Client.GetAsync("/Admin/searchUser?UserName=" + name)).StatusCode);
            await site.AdminSignIn();
            Assert.Contains(name + "@mail", await site.Get("/Admin/ViewUsers"));
            var user = JsonDocument.Parse(await site.Get("/Admin/searchUser?UserName=" + name)).RootElement;
            Assert.Equal(name + "@mail", user.GetProperty("Email").GetString());
            // The search result must carry the user without the password.
            Assert.Equal(JsonValueKind.Null, user.GetProperty("Password").ValueKind);
            // An unknown name gives an object with Id 0, not null or an error status.
            Assert.Equal(0, JsonDocument.Parse(await site.Get("/Admin/searchUser?UserName=" + Site.Unique("nobody"))).RootElement.GetProperty("Id").GetInt32());
        }

        [Fact]
        public async Task SongSearchMatchesEachFieldExactly()
        {
            var name = Site.Unique("song");
            var singer = Site.Unique("singer");
            var album = Site.Unique("album");
            var artist = Site.Unique("artist");
            await site.AdminSignIn();
            await site.UploadSong(name, singer, album, artist);
            foreach (var field in new[] { name, singer, album, artist })
            {
                var songs = JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + field)).RootElement;
                Assert.Equal(name, Assert.Single(songs.EnumerateArray()).GetProperty("SongName").GetString());
            }
            // The first eight characters of the name must not match, since this search wants whole
            // fields.
            var none = JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + name.Substring(0, 8))).RootElement;
            // No match still gives a one-item array whose only song has Id 0.
            Assert.Equal(0, Assert.Single(none.EnumerateArray()).GetProperty("Id").GetInt32());
        }
    }
}
