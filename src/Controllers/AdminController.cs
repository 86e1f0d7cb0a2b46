using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using EAD_Proj1a.Models;

namespace EAD_Proj1a.Controllers
{
    public class AdminController : Controller
    {
        private IAdmin iA;
        myDBEntities db = new myDBEntities();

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
            return View();
        }

        public ActionResult ViewUsers()
        {
            List<User> uL = iA.viewUsersI();
            ViewBag.UsersList = uL;
            return View();
        }
        

        public ActionResult ViewSongs()
        {
            List<Song> sL = iA.viewSongsI();
            ViewBag.SongsList = sL;
            return View();
        }


        /* Admin Controller Functions */

        [HttpPost]
        public ActionResult adminSignIn(Admin ad)
        {
            Admin a1 = iA.adminSignInI(ad);
            if (a1 == null)
            {
                return RedirectToAction("AdminLogIn_SignUp");
            }
            else
            {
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
            string songName = Request["name"];
            string singerName = Request["singer"];
            string albumName = Request["album"];
            string artistName = Request["artist"];
            HttpPostedFileBase hc = Request.Files[0];
            string songFileName = Path.GetFileName(hc.FileName);
            hc.SaveAs(Server.MapPath("~/Songs/" + songFileName));
            String a1 = "/Songs/" + songFileName;
            HttpPostedFileBase hc2 = Request.Files[1];
            string imageFileName = Path.GetFileName(hc2.FileName);
            hc2.SaveAs(Server.MapPath("~/SongsImages/" + imageFileName));
            String a2 = "/SongsImages/" + imageFileName;
            Song s = new Song();
            s.SongName = songName;
            s.Singer = singerName;
            s.AlbumMovie = albumName;
            s.Artist = artistName;
            s.SongPath = a1;
            s.ImagePath = a2;
            iA.uploadSongI(s);

            return RedirectToAction("../Admin/UploadSongs/");
 
        }

        public JsonResult CheckUserName()
        {
            string uN = Request["userName"];
            bool flag = iA.checkUName(uN);
            return Json(flag, JsonRequestBehavior.AllowGet);
        }

        public JsonResult searchUser(String UserName) //parameter name == argument in json input 
        {
            String t2 = Request["tB1"];
            User sL = iA.searchU(UserName);
            if (sL == null)
            {
                sL = new User();
                sL.Id = 0;
            }
            return Json(sL, JsonRequestBehavior.AllowGet);
        }

        
        public JsonResult searchSong(String UserName) //parameter name == argument in json input 
        {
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
