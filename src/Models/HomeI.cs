using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;

namespace EAD_Proj1a.Models
{
    /// <summary>
    /// Each method opens and disposes its own context, so the entities it returns are no longer
    /// tracked by it.
    /// </summary>
    public class HomeI : IHome
    {
        public User userLoginI(string email, string pwd) //all in one function
        {
            using (myDBEntities usersObj = new myDBEntities()) //wraps a usings which will dinf the queries from the entitiy framewrks and helps us wih some stuff
            {
                var useracc = from UserTable in usersObj.Users
                              where UserTable.Email.Equals(email) //or just directly do usersObj.Users.Where....
                              select UserTable; //linq query cuz its easier

                // ToList runs the email query first, because Entity Framework cannot translate
                // Crypto.VerifyHashedPassword into SQL, so the hash check runs in memory. A stored
                // Password must be a hash from Crypto.HashPassword, or it never matches.
                List<User> userList = useracc.ToList().Where(x => Crypto.VerifyHashedPassword(x.Password, pwd)).ToList(); //pass it to list, keeping those whose stored hash matches the password
                if (userList.Count() > 0) //we have some user
                {
                    // If several accounts share the email and the password, the first one returned
                    // wins.
                    return userList.ElementAt(0);
                }
                // Null covers both an unknown email and a wrong password.
                return null; //will return null in home controller
            }
        }

        public void userSignUpI(User u) //all in one function
        {
            using (myDBEntities usersObj = new myDBEntities()) //wraps a usings which will dinf the queries from the entitiy framewrks and helps us wih some stuff
            {
                // This overwrites the caller's object, so afterwards u.Password holds the hash.
                // Passing an already hashed value would hash it twice, and login would then fail.
                u.Password = Crypto.HashPassword(u.Password); //store only a salted hash of the password
                usersObj.Users.Add(u); //add user value to it
                usersObj.SaveChanges();
            }
        }


        public List<Song> searchSongsI(String song)
        {
            using (myDBEntities songsObj = new myDBEntities())
            {
                var allSongs = from SongsTable in songsObj.Songs
                               where SongsTable.SongName.Contains(song)
                               select SongsTable; //linq query cuz its easier
                return allSongs.ToList();
            }
        }
        
        public List<Song> searchCriteria(String sN, String sgr, String alb, String art)
        { 
            using (myDBEntities songsObj = new myDBEntities())
            {
                var allSongs = from SongsTable in songsObj.Songs
                               where (SongsTable.SongName.Contains(sN) || sN == "000")
                               && (SongsTable.Singer.Contains(sgr) || sgr == "000")
                               && (SongsTable.AlbumMovie.Contains(alb) || alb == "000")
                               && (SongsTable.Artist.Contains(art) || art == "000")
                               select SongsTable; //linq query cuz its easier
                return allSongs.ToList();
            }
        }


        //view all added songs to ur playlist in this ur acc
        public List<Song> viewListFuncI(User uIn)
        { //user in put


            using (myDBEntities context = new myDBEntities())
            {//calling both tables with the second set as empty and then filling it with ths selected value 
                
                var playLC = from playListTable in context.PlayLists
                             where playListTable.userID == uIn.Id
                             select playListTable;
                List<PlayList> listOFp = playLC.ToList();
                //make a joint table for this the used id and song Id will be in pLT and then we will get further details from the other table
                List<Song> JointT = new List<Song>(); //making an empty list to fill the values from both tables

                // This runs one song query per playlist row, and the results keep the playlist's
                // row order. A song added twice appears twice.
                foreach(PlayList p in listOFp)
                {
                    var jointS =
                        from SongsTable in context.Songs
                        where SongsTable.Id == p.songID
                        select SongsTable; //selecting that particular song based on the songid we got in the first query
                    // First throws if a playlist row points to a songID with no Songs row.
                    var singleS = jointS.First();//passing that to a single variable cause the previous query gets as a list
                    JointT.Add(singleS); //directly add it to our empty list at the end 
                    //how these two works is we take the SongId from the first table and then get the join the other table which match
                    //this id and the song is returned and the other details but on doing .first() we move our the first result of 
                    //the query and pass it to a single song instance and then add it to the empty song list 
                     }

                List<Song> songlist = JointT.ToList();
                //pass the mergd songs to our song set and then move that value to a list then return that to controller from where we call this
                return songlist;
            }
        }

        public void addToPlayListI(PlayList p)
        {
            using(myDBEntities context = new myDBEntities())
            {
                context.PlayLists.Add(p);
                context.SaveChanges();
            }
        }

        public void removeFromPlayListI(int id, int uId)
        {
            using(myDBEntities context = new myDBEntities())
            {
                var pQuery = from p in context.PlayLists
                             where p.songID == id && p.userID == uId
                             select p;
                List<PlayList> list = pQuery.ToList();
                // Only the first matching row is removed, so a song added twice stays once. When
                // nothing matches, nothing is saved.
                PlayList pl = list.ElementAtOrDefault(0);
                if (pl != null)
                {
                    context.PlayLists.Remove(pl);
                    context.SaveChanges();
                }
            }
        }
        public bool checkUName(String uN)
        {
            using (myDBEntities context = new myDBEntities())
            {
                // This is an exact name match, not a substring match like the song searches.
                var nameQ = from uT in context.Users
                            where (uT.Name.Equals(uN))
                            select uT;

                List<User> list = nameQ.ToList();
                if (list.Count() > 0)
                {
                    // False means the name is taken and true means it is free.
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
