/*
 * Declares the admin operations: listing users and songs, admin sign-in and sign-up, song upload,
 * name checks and user or song searches.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace EAD_Proj1a.Models
{
    public interface IAdmin
    {
        List<User> viewUsersI();
        List<Song> viewSongsI();
        Admin adminSignInI(Admin ad);
        void adminAccSignUpI(Admin ad);
        void uploadSongI(Song sg);
        bool checkUName(string uN);
        User searchU(String uN);
        List<Song> searchS(String searchText);
        
    }
}
