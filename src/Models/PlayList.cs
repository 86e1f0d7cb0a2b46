/*
 * One playlist entry, linking a user's Id to a song's Id.
 */
using System;
using System.Web;

namespace EAD_Proj1a.Models
{
    public class PlayList
    {
        public int Id {get;set;}
        public Nullable<int> userID { get; set; }
        public Nullable<int> songID { get; set; }
    }
}
