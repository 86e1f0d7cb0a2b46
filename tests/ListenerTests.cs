using System.Net;
using System.Text.Json;
using Xunit;

namespace EAD_Proj1a.Tests
{
    public class ListenerTests
    {
        private readonly Site site = new Site();

        private async Task<(string Page, string Text)> LogIn()
        {
            var name = Site.Unique("listener");
            await site.SignUp(name);
            return await site.Post("/Home/userSignIn", "email", name + "@mail", "password", "pw");
        }

        /// <summary>
        /// The first search hit is taken as this song, so the name must be unique.
        /// </summary>
        private async Task<int> Upload(string name, string singer = "singer", string album = "album")
        {
            // The admin session lives on the same Site, and the playlist test shows it does not
            // count as a listener sign-in.
            await site.AdminSignIn();
            await site.UploadSong(name, singer, album, "artist");
            return JsonDocument.Parse(await site.Get("/Admin/searchSong?UserName=" + name)).RootElement[0].GetProperty("Id").GetInt32();
        }

        [Fact]
        public async Task ContactPageAnswers()
        {
            Assert.Contains("<h1>Contact</h1>", await site.Get("/Home/Contact"));
        }

        [Fact]
        public async Task SignUpSavesThePictureAndTakesTheName()
        {
            var name = Site.Unique("listener");
            var other = Site.Unique("listener");
            Assert.Equal("/Home/LogIn_SignUp", (await site.SignUp(name)).Page);
            // The second argument is the single byte the picture holds; a name signed up without
            // it gets 7.
            await site.SignUp(other, 8);
            Assert.Equal("false", await site.Get("/Home/CheckUserName?userName=" + name));
            await site.AdminSignIn();
            foreach (var (user, pixel) in new[] { (name, 7), (other, 8) })
            {
                var picture = JsonDocument.Parse(await site.Get("/Admin/searchUser?UserName=" + user)).RootElement.GetProperty("ProfilePic").GetString();
                Assert.Equal(new[] { (byte)pixel }, await site.Client.GetByteArrayAsync(picture));
            }
            // A picture with an .aspx extension is refused with 415 even though the other fields
            // are valid.
            var page = Site.Form(new[] { "name", Site.Unique("listener"), "email", "page@mail", "password", "pw" }, ("picture.aspx", new byte[] { 7 }));
            Assert.Equal(HttpStatusCode.UnsupportedMediaType, (await site.Client.PostAsync("/Home/userSignUp", page)).StatusCode);
        }

        [Fact]
        public async Task LogInNeedsTheRightPassword()
        {
            var name = Site.Unique("listener");
            await site.SignUp(name);
            Assert.Equal("/Home/LogIn_SignUp", (await site.Post("/Home/userSignIn", "email", name + "@mail", "password", "wrong")).Page);
            var page = await site.Post("/Home/userSignIn", "email", name + "@mail", "password", "pw");
            Assert.Equal("/Home/PlayList", page.Page);
            // The playlist page titles itself with the signed-in user's name.
            Assert.Contains("<title>" + name + "</title>", page.Text);
            Assert.Equal(68, Site.Select("SELECT \"Password\" FROM \"Users\" WHERE \"Name\" = :'name'", name).Length); // a salted hash
        }

        [Fact]
        public async Task SearchBySongNameFindsPartOfIt()
        {
            var name = Site.Unique("song");
            await Upload(name);
            await LogIn();
            // Dropping the first two characters checks that a part of the name is enough here,
            // unlike the admin search.
            var page = await site.Post("/Home/searchSong", "songName", name.Substring(2));
            Assert.Equal("/Home/PlaySong", page.Page);
            Assert.Contains("> " + name + ", singer", page.Text);
        }

        [Fact]
        public async Task BlankCriteriaMatchEverythingAndFilledOnesNarrow()
        {
            var singer = Site.Unique("singer");
            var first = Site.Unique("song");
            var second = Site.Unique("song");
            await Upload(first, singer, "first album");
            await Upload(second, singer, "second album");
            await LogIn();
            // A single space for the singer still counts as blank.
            var all = (await site.Post("/Home/searchCriteria", "songName", "", "singerName", " ", "albumName", "", "artistName", "")).Text;
            Assert.Contains(first, all);
            Assert.Contains(second, all);
            // "second" and "art" are parts of the album and artist, so only the album tells the
            // two songs apart.
            var narrowed = (await site.Post("/Home/searchCriteria", "songName", "", "singerName", singer, "albumName", "second", "artistName", "art")).Text;
            Assert.DoesNotContain(first, narrowed);
            Assert.Contains(second, narrowed);
        }

        [Fact]
        public async Task PlaylistKeepsSongsUntilRemoved()
        {
            var kept = Site.Unique("song");
            var removed = Site.Unique("song");
            var keptId = await Upload(kept);
            var removedId = await Upload(removed);
            // Not signed in as a listener, both actions bounce to the login page.
            Assert.Equal("/Home/LogIn_SignUp", (await site.Post("/Home/addToPlayList", "id", keptId.ToString())).Page);
            Assert.Equal("/Home/LogIn_SignUp", (await site.Post("/Home/viewPListfunc")).Page);
            await LogIn();
            Assert.Equal("/Home/PlayList", (await site.Post("/Home/addToPlayList", "id", keptId.ToString())).Page);
            await site.Post("/Home/addToPlayList", "id", removedId.ToString());
            var list = await site.Post("/Home/viewPListfunc");
            Assert.Equal("/Home/ViewPList", list.Page);
            Assert.Contains(kept, list.Text);
            Assert.Contains(removed, list.Text);
            // Removing a song returns to the playlist page rather than the list view.
            Assert.Equal("/Home/PlayList", (await site.Post("/Home/removeFromPlayList", "id", removedId.ToString())).Page);
            list = await site.Post("/Home/viewPListfunc");
            Assert.Contains(kept, list.Text);
            Assert.DoesNotContain(removed, list.Text);
        }

        [Fact]
        public async Task SignOutGoesHome()
        {
            await LogIn();
            Assert.Equal("/Home/Index", (await site.Post("/Home/signOutFunc")).Page);
        }
    }
}
