/*
 * Lets a logged-in teacher list all notices, list their own, post new ones and delete their own.
 * Every action first checks Session["login_teacher_workid"] and sends anyone without it to the
 * teacher login page. Create stamps the author and time from the session and the clock.
 * DeleteConfirmed removes a notice only when its Uploader equals the work id in the session.
 */
using xxx课程教学网站.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Teacher.Controllers
{
    public class NoticeController : Controller
    {
        /// <summary>
        /// Shared by all actions of this controller instance.
        /// </summary>
        private teachingEntities db = new teachingEntities();

        // GET: Teacher/Notice
        public ActionResult Index()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            // All notices from every teacher, newest first.
            return View(db.T_Notice.OrderByDescending(c=>c.Up_Time).ToList());
        }

        // GET: Teacher/Notice/Create
        public ActionResult Create()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            return View();
        }

        //查看我发布的通知
        public ActionResult MyNotice()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            var my_work_id = Session["login_teacher_workid"].ToString();
            // Filters on the logged-in teacher's work id, the same value Create stores in
            // Uploader.
            var notice_list = db.T_Notice.Where(c=>c.Uploader == my_work_id);
            return View(notice_list.OrderByDescending(c=>c.Up_Time).ToList());
        }

        // POST: Teacher/Notice/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "id,Headline,N_Content,Uploader,Up_Time")] T_Notice notice)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (ModelState.IsValid)
            {
                // Set after validation, so the posted Uploader and Up_Time never reach the
                // database.
                notice.Uploader = Session["login_teacher_workid"].ToString();
                notice.Up_Time = DateTime.Now;
                db.T_Notice.Add(notice);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // Invalid input shows the form again with the entered values.
            return View(notice);
        }

        // GET: Teacher/Notice/Delete/5
        [HttpGet]
        public ActionResult Delete(int? id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            // The login check comes first, so an anonymous request is redirected even when id is
            // missing.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Notice t_Notice = db.T_Notice.Find(id);
            if (t_Notice == null)
            {
                return HttpNotFound();
            }
            return View(t_Notice);
        }

        // POST: Teacher/Notice/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            T_Notice t_Notice = db.T_Notice.Find(id);
            // A notice written by another teacher gets the same 404 as a missing one.
            if (t_Notice == null || t_Notice.Uploader != Session["login_teacher_workid"].ToString())
            {
                return HttpNotFound();
            }
            db.T_Notice.Remove(t_Notice);
            db.SaveChanges();
            // Returns to the teacher's own notice list.
            return RedirectToAction("MyNotice");
        }
    }
}
