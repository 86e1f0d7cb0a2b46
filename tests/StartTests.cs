using Xunit;

namespace EAD_Proj1a.Tests
{
    public class StartTests
    {
        private readonly Site site = new Site();

        [Fact]
        public async Task HomePageShowsTheIndexView()
        {
            var text = await site.Get("/");
            Assert.Contains("href=\"/Home/LogIn_SignUp\"", text);
            Assert.Contains("href=\"/Admin/AdminLogIn_SignUp\"", text);
        }

        [Fact]
        public async Task NameCheckAsksTheDatabase()
        {
            // A name nobody has taken answers "true", which needs a working database query.
            Assert.Equal("true", await site.Get("/Home/CheckUserName?userName=" + Site.Unique("nobody")));
        }
    }
}
