using System.Text.Json;
using Xunit;

namespace EAD_Proj1a.Tests
{
    public class AdminTests
    {
        private readonly Site site = new Site();

        [Fact]
        public async Task SignUpTakesTheName()
        {
            var name = Site.Unique("admin");
            Assert.Equal("true", await site.Get("/Admin/CheckUserName?userName=" + name));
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
            Assert.Equal("/Admin/UploadSongs", (await site.UploadSong(name, "singer", "album", "artist")).Page);
            Assert.Contains("<audio controls src=\"/Songs/" + name + ".mp3\">", await site.Get("/Admin/ViewSongs"));
            Assert.Equal(name + "singeralbumartist", await site.Get("/Songs/" + name + ".mp3"));
            Assert.Equal(name + "singeralbumartist", await site.Get("/SongsImages/" + name + ".png"));
        }

        [Fact]
        public async Task UsersAreListedAndSearchedByName()
        {
            var name = Site.Unique("user");
            await site.SignUp(name);
            Assert.Contains(name + "@mail", await site.Get("/Admin/ViewUsers"));
            var user = JsonDocument.Parse(await site.Get("/Admin/searchUser?UserName=" + name)).RootElement;
            Assert.Equal(name + "@mail", user.GetProperty("Email").GetString());
            Assert.Equal(0, JsonDocument.Parse(await site.Get("/Admin/searchUser?UserName=" + Site.Unique("nobody"))).RootElement.GetProperty("Id").GetInt32());
        }

        [Fact]
        public async Task SongSearchMatchesEachFieldExactly()
        {
            var name = Site.Unique("song");
            var singer = Site.Unique("singer");
            var album = Site.Unique("album");
            var artist = Site.Unique("artist");
            await site.UploadSong(name, singer, album, artist);
            foreach (var field in new[] { name, singer, album, artist })
            {
                var songs = JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + field)).RootElement;
                Assert.Equal(name, Assert.Single(songs.EnumerateArray()).GetProperty("SongName").GetString());
            }
            var none = JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + name.Substring(0, 8))).RootElement;
            Assert.Equal(0, Assert.Single(none.EnumerateArray()).GetProperty("Id").GetInt32());
        }
    }
}
