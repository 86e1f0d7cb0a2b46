using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace EAD_Proj1a.Models
{
    public class myDBEntities : DbContext
    {
        public DbSet<User> Users { get; set; }
        public DbSet<Song> Songs { get; set; }
        public DbSet<PlayList> PlayLists { get; set; }
        public DbSet<Admin> Admins { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing "myDBEntities" entry makes the indexer return null, so this line throws
            // before any query runs.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["myDBEntities"].ConnectionString);
        }
    }
}
