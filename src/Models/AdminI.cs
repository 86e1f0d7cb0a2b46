/*
 * Implements IAdmin with Entity Framework queries, where each method opens its own myDBEntities
 * context and disposes it on return. Returned entities therefore outlive their context. Admin
 * passwords are hashed with Crypto.HashPassword on sign-up and checked with
 * Crypto.VerifyHashedPassword on sign-in. Single-item lookups and song search return null when
 * nothing matches rather than an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;


namespace EAD_Proj1a.Models
{
    public class AdminI : IAdmin
    {
        public List<User> viewUsersI()
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // The Id > 0 filter leaves out any row whose Id is zero or negative.
                return DB.Users.Where(x => x.Id > 0).ToList();
            }
        }

        public List<Song> viewSongsI()
        {
            using (myDBEntities DB = new myDBEntities())
            {
                return DB.Songs.Where(x => x.Id > 0).ToList();
            }
        }

        public Admin adminSignInI(Admin ad)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // The username filter runs in the database. ToList then loads those rows, so
                // VerifyHashedPassword, which cannot be translated into a query, runs in memory on
                // each candidate. If several rows pass, the first is returned.
                List<Admin> AList = DB.Admins.Where(x => x.Username.Equals(ad.Username)).ToList().Where(x => Crypto.VerifyHashedPassword(x.Password, ad.Password)).ToList();
                if (AList.Count() > 0)
                {
                    return AList.ElementAt(0);
                }
                else
                {
                    return null;
                }

            }
        }


        public void adminAccSignUpI(Admin ad)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // This replaces the caller's plain password on the same Admin object before it is
                // saved, so the caller's object also ends up holding the hash.
                ad.Password = Crypto.HashPassword(ad.Password);
                DB.Admins.Add(ad);
                DB.SaveChanges();
            }
        }

        public void uploadSongI(Song sg)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                DB.Songs.Add(sg);
                DB.SaveChanges();
            }
        }

        public Boolean checkUName(string uN)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // Returns false when at least one admin already has this exact username, and true
                // when it is free.
                List<Admin> sigU = DB.Admins.Where(x => x.Username.Equals(uN)).ToList();
                if (sigU.Count() > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public User searchU(String uN)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // This is an exact match on Name; when several users share a name, the first row
                // returned wins.
                List<User> sigU = DB.Users.Where(x => x.Name.Equals(uN)).ToList();
                if (sigU.Count() > 0)
                {
                    return sigU.ElementAt(0);
                }
                else
                {
                    return null;
                }
            }
        }

        public List<Song> searchS(String searchText)
        {
            using (myDBEntities DB = new myDBEntities())
            {
                // A song matches when any of its four text fields equals the search text exactly;
                // there is no partial match.
                List<Song> sL = DB.Songs.Where(x => x.SongName.Equals(searchText) || x.Singer.Equals(searchText) || x.AlbumMovie.Equals(searchText) || x.Artist.Equals(searchText)).ToList();
                if (sL.Count() > 0)
                {
                    return sL;
                }
                else
                {
                    return null;
                }
            }
        }



    }
}
