/*
 * Serves the admin pages and actions, with all data access going through the IAdmin instance
 * passed to the constructor. adminSignIn stores the signed-in Admin in Session["adminIn"] and
 * AdminLogOut clears it. UploadSongs, ViewUsers, ViewSongs, adminUploadSongs, searchUser and
 * searchSong all check that key first. Page actions send a caller without it to the login page,
 * while the JSON search actions return 403. adminUploadSongs saves two posted files to disk and
 * then records their site-relative paths in a new Song.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using EAD_Proj1a.Models;

namespace EAD_Proj1a.Controllers
{
    public class AdminController : Controller
    {
        private IAdmin iA;
        myDBEntities db = new myDBEntities();
        /// <summary>
        /// Audio extensions accepted for the first uploaded file; they are compared against the
        /// lowercased extension, so "Track.MP3" matches ".mp3".
        /// </summary>
        static readonly string[] songTypes = { ".mp3", ".wav", ".ogg", ".oga", ".m4a", ".aac", ".flac", ".opus", ".webm" };

        public AdminController(IAdmin ia)
        {
            this.iA = ia;
        }


        public ActionResult AdminLogIn_SignUp()
        {
            return View();
        }

        public ActionResult AdminSignUp()
        {
            return View();
        }

        public ActionResult UploadSongs()
        {
            // Only a non-null Session["adminIn"] counts as signed in, and only adminSignIn sets
            // it.
            if (Session["adminIn"] == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            return View();
        }

        public ActionResult ViewUsers()
        {
            if (Session["adminIn"] == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            // AdminI.viewUsersI returns every user whose Id is greater than 0.
            List<User> uL = iA.viewUsersI();
            ViewBag.UsersList = uL;
            return View();
        }
        

        public ActionResult ViewSongs()
        {
            if (Session["adminIn"] == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            List<Song> sL = iA.viewSongsI();
            ViewBag.SongsList = sL;
            return View();
        }


        /* Admin Controller Functions */

        [HttpPost]
        public ActionResult adminSignIn(Admin ad)
        {
            // Returns the first admin whose username matches and whose stored hash verifies the
            // posted password, or null if there is none.
            Admin a1 = iA.adminSignInI(ad);
            if (a1 == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            else
            {
                // The whole Admin object is kept in the session, and the other actions only test
                // it for null.
                Session["adminIn"] = a1;
                return RedirectToAction("UploadSongs");
            }
        }


        [HttpPost]
        public ActionResult AdminLogOut()
        {
            Session["adminIn"] = null;
            return RedirectToAction("AdminLogIn_SignUp");
        }

        [HttpPost]
        public ActionResult adminAccSignUp(Admin ad)
        {
            iA.adminAccSignUpI(ad);
            return RedirectToAction("../Admin/AdminLogIn_SignUp/");
        }



        [HttpPost]
        public ActionResult adminUploadSongs()
        {
            if (Session["adminIn"] == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            // Request.Files[0] must carry an audio extension and Request.Files[1] an image
            // extension from HomeController.imageTypes; if either fails, nothing is saved and 415
            // is returned.
            if (!songTypes.Contains(Path.GetExtension(Request.Files[0].FileName).ToLower()) || !HomeController.imageTypes.Contains(Path.GetExtension(Request.Files[1].FileName).ToLower()))
            {
                return new HttpStatusCodeResult(HttpStatusCode.UnsupportedMediaType);
            }
            string songName = Request["name"];
            string singerName = Request["singer"];
            string albumName = Request["album"];
            string artistName = Request["artist"];
            HttpPostedFileBase songFile = Request.Files[0];
            // A new GUID plus the original extension gives each upload a unique file name, e.g.
            // "a.mp3" becomes "<guid>.mp3", so the original names never collide on disk.
            string songFileName = Guid.NewGuid() + Path.GetExtension(songFile.FileName);
            songFile.SaveAs(Server.MapPath("~/Songs/" + songFileName));
            // The file is written to the physical path from MapPath, but the Song keeps the
            // site-relative "/Songs/..." form for use in pages.
            String songPath = "/Songs/" + songFileName;
            HttpPostedFileBase imageFile = Request.Files[1];
            string imageFileName = Guid.NewGuid() + Path.GetExtension(imageFile.FileName);
            imageFile.SaveAs(Server.MapPath("~/SongsImages/" + imageFileName));
            String imagePath = "/SongsImages/" + imageFileName;
            Song s = new Song();
            s.SongName = songName;
            s.Singer = singerName;
            s.AlbumMovie = albumName;
            s.Artist = artistName;
            s.SongPath = songPath;
            s.ImagePath = imagePath;
            iA.uploadSongI(s);

            return RedirectToAction("../Admin/UploadSongs/");
 
        }

        public JsonResult CheckUserName()
        {
            string uN = Request["userName"];
            // True means no admin has this username yet.
            bool flag = iA.checkUName(uN);
            return Json(flag, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns JSON for the first user whose Name equals the argument exactly. When nothing
        /// matches, it returns a blank User with Id 0 so the client can tell a miss from a hit.
        /// </summary>
        public ActionResult searchUser(String UserName) //parameter name == argument in json input 
        {
            if (Session["adminIn"] == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            User u1 = iA.searchU(UserName);
            if (u1 == null)
            {
                u1 = new User();
                u1.Id = 0;
            }
            // Password is set to null before serialization, so the JSON never carries the stored
            // password value.
            u1.Password = null;
            return Json(u1, JsonRequestBehavior.AllowGet);
        }

        
        /// <summary>
        /// Despite its name, UserName holds the search text. searchS matches it exactly against
        /// song name, singer, album or artist. If there are no matches, the result is a one-element
        /// list holding a Song with Id 0.
        /// </summary>
        public ActionResult searchSong(String UserName) //parameter name == argument in json input 
        {
            if (Session["adminIn"] == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }
            List<Song> sL = iA.searchS(UserName);
            if (sL == null)
            {
                sL = new List<Song>();
                Song sg = new Song();
                sg.Id = 0;
                sL.Add(sg);
            }
            return Json(sL, JsonRequestBehavior.AllowGet);
        }



    }
}
