using System;
using System.Web;

namespace EAD_Proj1a.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public String Username { get; set; }
        /// <summary>
        /// The sign-in tests expect a 68-character stored value here, never the typed password.
        /// </summary>
        public String Password { get; set; }
    }
}
