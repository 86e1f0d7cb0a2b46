/*
 * A user account; HomeI finds it by Email at login and stores Password as a salted hash.
 */
using System;
using System.Web;

namespace EAD_Proj1a.Models
{
    public class User
    {
        public int Id { get; set; }
        public String Name { get; set; }
        public String Email { get; set; }
        public String Password { get; set; }
        public String ProfilePic { get; set; }
    }
}
