/*
 * Serves a logged-in student's pages: course resources filtered by type and chapter, a video list
 * and player, the course overview, outline and resource downloads, editing of the student's own
 * account, and the student's own answers. The student's id lives in Session["login_stu_id"], and
 * Session["file_type"] carries the type chosen on the GET Search or Videos page to the POST Search
 * and to DownFile, which uses it as the sub-folder under Uploads/course_resource. Those two
 * actions therefore depend on one of the listing pages having been opened earlier in the same
 * session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using xxx课程教学网站.Models;
using System.IO;
using System.Net;
using System.Data.Entity;

namespace xxx课程教学网站.Areas.Student.Controllers
{
    public class CheckController : Controller
    {
        private teachingEntities db = new teachingEntities();
        //课堂资料
        // GET: /CheckController/Search
        public ActionResult Search( string file_type)
        {

            if (Session["login_stu_id"] == null)
            {

                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
                
            }

            else {
                // The type is stored so that the chapter search and the downloads keep working on
                // it after the form posts, because the POST reads it from the session.
                Session["file_type"] = file_type;
                var all = db.T_CourseResource.Where(c =>  c.file_type.Contains(file_type));

                return View(all.ToList());
            }
           
        }
       

       
        // POST: /CheckController/Search
        [HttpPost]
      
        public ActionResult Search(string chapter, string file_type)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            // The type comes from the session, not from the posted file_type argument, so the
            // chapter search stays within the list the student opened.
            string f_type = Session["file_type"].ToString();
            var all = db.T_CourseResource.Where(c => (string.IsNullOrEmpty(chapter) || c.chapter.Contains(chapter)) && c.file_type.Contains(f_type));
            return View(all.ToList());

        }

        //个人账号管理
        // get：/Check/EditStudent/
        public ActionResult EditStudent()
        {
            if (Session["login_stu_id"] == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // The logged-in id is the key, so this page loads only the student's own record.
            T_Student student = db.T_Student.Find(Session["login_stu_id"].ToString());
            if (student == null)
            {
                return HttpNotFound();
            }
            return View(student);
        }
     
        // POST: Check/EditStudent/
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditStudent([Bind(Include = "stu_id, stu_name, psw")] T_Student student)
        {
            if (Session["login_stu_id"] == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // stu_id is overwritten with the session id after binding, so whatever id the form
            // posts, the update goes to the logged-in student's row.
            student.stu_id = Session["login_stu_id"].ToString();
            if (ModelState.IsValid)
            {
                db.Entry(student).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("EditStudent");
            }
            return View(student);
        }

        //课程概述
        // GET: Check/Course/
        public ActionResult Course()
        {
            if (Session["login_stu_id"] == null)
            {

                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });

            }
            // Shows the first course row, or passes null to the view when the table is empty.
            var course = db.T_Course.FirstOrDefault();
            return View(course);
        }
        //student下载课程资料
        public ActionResult DownFile(String file_name)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            if (Session["file_type"] == null)
            {
                return HttpNotFound();
            }
            //从哪里来，到哪里去    文件的完整路径和名字

            String filePath = Server.MapPath("~/Uploads/course_resource/" + Path.GetFileName(Session["file_type"].ToString()) + "/" + Path.GetFileName(file_name));
            // Path.GetFileName strips directory parts from both the session type and the requested
            // name, e.g. ../x.doc becomes x.doc; the file is sent as text/plain with the requested
            // name as the download name.
            return File(filePath, "text/plain", file_name);
        }

        //课程大纲
        //student下载课程大纲
        public FileResult DownFileByOutline(String file_name)
        {
            //从哪里来，到哪里去    文件的完整路径和名字

            string filePath = Server.MapPath("~/Uploads/c_outline/" + Path.GetFileName(file_name));
            return File(filePath, "text/plain", file_name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
     
        //视频播放
        public ActionResult Videos()
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else {
                // Setting the type to video lets the POST Search and DownFile work on videos after
                // this page.
                Session["file_type"] = "video";
                var all = db.T_CourseResource.Where(c => c.file_type.Contains("video"));

                return View(all.ToList());
            }
        }
        public ActionResult Player(String videoname)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else
            {
                // Only the name is handed to the view, and no lookup here checks that such a video
                // exists.
                ViewBag.videoname=videoname;
                return View();
            }
        }
        //我的回复
        public ActionResult Reply()
        { 
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            string my_stu_id = Session["login_stu_id"].ToString();
            // Lists the answers this student uploaded, newest first.
            var all = db.T_Answer.Where(c => c.Uploader == my_stu_id);
            return View(all.OrderByDescending(c => c.Up_Time).ToList());
        }
    }
}
