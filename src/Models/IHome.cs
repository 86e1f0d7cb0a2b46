/*
 * Declares the user operations that HomeI implements: login, sign-up, song searches and adding,
 * listing or removing a user's playlist songs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.ComponentModel.DataAnnotations;

namespace EAD_Proj1a.Models
{
    public interface IHome
    {
        User userLoginI(String email, String pwd);
        void userSignUpI(User u);

        //search function nd others
        List<Song> searchSongsI(String song);
        /// <summary>
        /// In HomeI, "000" turns off that filter, and the remaining filters must all match by
        /// substring.
        /// </summary>
        List<Song> searchCriteria(String sngName, String singrName, String albumName, String art);
        List<Song> viewListFuncI(User uIn);
        void addToPlayListI(PlayList p);
        void removeFromPlayListI(int id, int uId);
        /// <summary>
        /// Returns true only when no user already has that name.
        /// </summary>
        bool checkUName(String uN);
    }
}
