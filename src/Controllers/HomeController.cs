/*
 * Serves the listener-facing pages and actions, with all data access going through the IHome
 * instance passed to the constructor. userSignIn stores the matched User in Session["userIn"], and
 * signOutFunc clears only that key. Actions that read the session redirect a caller without it to
 * the login page. The POST actions compute their results and then redirect to a page that reads
 * them back from the session: searchSong and searchCriteria store "songsList" for PlaySong, and
 * viewPListfunc stores "uIn_playList" for ViewPList. Playlist add and remove always take the user
 * Id from the session rather than from the request.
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
    public class HomeController : Controller
    {
        private IHome iH;
        myDBEntities db = new myDBEntities();
        /// <summary>
        /// Shared with AdminController, which checks uploaded song images against it; entries are
        /// lowercase and matched against a lowercased extension.
        /// </summary>
        internal static readonly string[] imageTypes = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        public HomeController(IHome ih)
        {
            this.iH = ih;
        }


        public ActionResult Index()
        {
            return View();
        }

        public ActionResult PlayList()
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            User u1 = (User)Session["userIn"];
            ViewBag.ur = u1;
            return View();
        }

        public ActionResult Contact()
        {
            return View();
        }
        
        public ActionResult LogIn_SignUp()
        {
            return View();
        }

        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult ViewPList()
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            // Filled by viewPListfunc. If that has not run in this session, the value is null and
            // so is ViewBag.sL.
            List<Song> sL = (List<Song>)Session["uIn_playList"];
            ViewBag.sL = sL;
            
            return View();
        }

        public ActionResult PlaySong()
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            // Filled by searchSong or searchCriteria. If neither has run in this session, the
            // value is null.
            List<Song> sL = (List<Song>)Session["songsList"];
            ViewBag.sL = sL;
       
            return View();
        }
        
        //Auto Functions

        public JsonResult CheckUserName()
        {
            string uN = Request["userName"];
            // True means the user name is not taken yet.
            bool flag = iH.checkUName(uN);
            return Json(flag, JsonRequestBehavior.AllowGet);
        }


        //Functions of buttons, dropdowns and menu items in html pages

        [HttpPost]
        public ActionResult userSignIn()
        {
            string e1 = Request["email"];
            string p1 = Request["password"];
            // Returns the matching User, or null when the email and password do not match.
            User u1 = iH.userLoginI(e1, p1);
            if (u1 != null)
            {
                Session["userIn"] = u1;
                return RedirectToAction("../Home/PlayList/");
            }
            else
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }         
        }

        [HttpPost]
        public ActionResult userSignUp()
        {
            string n1 = Request["name"];
            string em1 = Request["email"];
            string p1 = Request["password"];

            HttpPostedFileBase picFile = Request.Files[0];
            // The extension is checked before anything is written, so a rejected upload leaves no
            // file and creates no user.
            if (!imageTypes.Contains(Path.GetExtension(picFile.FileName).ToLower()))
            {
                return new HttpStatusCodeResult(HttpStatusCode.UnsupportedMediaType);
            }
            // A GUID name keeps two uploads with the same original file name from overwriting each
            // other, while the extension is preserved.
            string picName = Guid.NewGuid() + Path.GetExtension(picFile.FileName);
            picFile.SaveAs(Server.MapPath("~/userProfilePics/" + picName));
            // The site-relative path is what is stored on the User, not the physical path from
            // MapPath.
            String picPath = "/userProfilePics/" + picName;

            User u = new User();
            u.Name = n1;
            u.Email = em1;
            u.Password = p1;
            u.ProfilePic = picPath;
            iH.userSignUpI(u);
            return RedirectToAction("../Home/LogIn_SignUp/"); 
        }
        
        [HttpPost]
        public ActionResult searchSong()
        {
            string songName = Request["songName"];
            List<Song> sL = iH.searchSongsI(songName);
            // The results are kept in the session so that PlaySong can show them after the
            // redirect.
            Session["songsList"] = sL;
            return RedirectToAction("../Home/PlaySong");
        }

        [HttpPost]
        public ActionResult searchCriteria()
        {
            string songName = Request["songName"];
            // Each blank or whitespace-only field is replaced with "000", so searchCriteria always
            // receives four non-blank strings.
            if (string.IsNullOrWhiteSpace(songName))
            {
                songName = "000";
            }
            string singerName = Request["singerName"];
            if (string.IsNullOrWhiteSpace(singerName))
            {
                singerName = "000";
            }
            string albumName = Request["albumName"];
            if (string.IsNullOrWhiteSpace(albumName))
            {
                albumName = "000";
            }
            string artistName = Request["artistName"];
            if (string.IsNullOrWhiteSpace(artistName))
            {
                artistName = "000";
            }
            List<Song> sL = iH.searchCriteria(songName, singerName, albumName, artistName);
            Session["songsList"] = sL;
            return RedirectToAction("../Home/PlaySong");
        }


        [HttpPost]
        public ActionResult viewPListfunc()
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            User u1 = (User)Session["userIn"];
            // The playlist is loaded for the session's User and cached until viewPListfunc runs
            // again.
            List<Song> sL = iH.viewListFuncI(u1);
            Session["uIn_playList"] = sL;
            return RedirectToAction("../Home/ViewPList/"); 
        }
        
        
        [HttpPost]
        public ActionResult signOutFunc()
        {
            // Only the user key is cleared. Any "songsList" and "uIn_playList" entries stay in the
            // session.
            Session["userIn"] = null;
            return RedirectToAction("../Home/Index/"); 
        }

        [HttpPost]
        public ActionResult addToPlayList(int id)
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            PlayList p = new PlayList();
            // The user Id comes from the session, so a request can only change the signed-in
            // user's own playlist; id is the song's Id.
            p.userID = ((User)Session["userIn"]).Id;
            p.songID = id;
            iH.addToPlayListI(p);
            return RedirectToAction("../Home/PlayList/");
        }

        [HttpPost]
        public ActionResult removeFromPlayList(int id)
        {
            if (Session["userIn"] == null)
            {
                return RedirectToAction("../Home/LogIn_SignUp/");
            }
            int uId = ((User)Session["userIn"]).Id;
            // The song Id and the user Id are passed in that order.
            iH.removeFromPlayListI(id, uId);
            return RedirectToAction("../Home/PlayList/");
        }





    }
}
