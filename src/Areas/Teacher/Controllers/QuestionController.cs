/*
 * Lets a logged-in teacher list, view, create, edit and delete course questions; the student
 * area's answer pages look these questions up by id. The list is sorted by upload time, newest
 * first. Create sets only the author from the teacher's work id. Edit keeps the stored author by
 * reading it from the database before saving. Edit and delete act on whatever question id is
 * posted, without comparing it to the logged-in teacher.
 */
using xxx课程教学网站.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Teacher.Controllers
{
    public class QuestionController : Controller
    {
        /// <summary>
        /// Shared by all actions and released in Dispose.
        /// </summary>
        private teachingEntities db = new teachingEntities();
      
        // GET: Teacher/Question
        public ActionResult Index()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            // Up_Time is whatever Create bound from the form, because this controller never sets
            // it itself.
            return View(db.T_Question.OrderByDescending(c=>c.Up_Time).ToList());
        }

        // GET: Teacher/Question/Details/5
        public ActionResult Details(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Question t_Question = db.T_Question.Find(id);
            if (t_Question == null)
            {
                return HttpNotFound();
            }
            return View(t_Question);
        }

        // GET: Teacher/Question/Create
        public ActionResult Create()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            return View();
        }

        // POST: Teacher/Question/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "id,Headline,Q_Content,Uploader,Up_Time")] T_Question t_Question)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (ModelState.IsValid)
            {
                // Only the author is set here; Headline, Q_Content and Up_Time are stored as they
                // were bound from the form.
                t_Question.Uploader = Session["login_teacher_workid"].ToString();
                db.T_Question.Add(t_Question);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(t_Question);
        }

        // GET: Teacher/Question/Edit/5
        public ActionResult Edit(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Question t_Question = db.T_Question.Find(id);
            if (t_Question == null)
            {
                return HttpNotFound();
            }
            return View(t_Question);
        }

        // POST: Teacher/Question/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "id,Headline,Q_Content,Uploader,Up_Time")] T_Question t_Question)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (ModelState.IsValid)
            {
                // Reads the stored author as a projection, which loads no entity, so attaching
                // t_Question below does not clash with a tracked copy. If no row has this id, the
                // author becomes null.
                t_Question.Uploader = db.T_Question.Where(c => c.id == t_Question.id).Select(c => c.Uploader).FirstOrDefault();
                // Marks every mapped column as changed, so the posted Up_Time replaces the stored
                // one.
                db.Entry(t_Question).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(t_Question);
        }

        // GET: Teacher/Question/Delete/5
        public ActionResult Delete(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Question t_Question = db.T_Question.Find(id);
            if (t_Question == null)
            {
                return HttpNotFound();
            }
            return View(t_Question);
        }

        // POST: Teacher/Question/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            T_Question t_Question = db.T_Question.Find(id);
            // A missing id gives 404 before anything is removed.
            if (t_Question == null)
            {
                return HttpNotFound();
            }
            db.T_Question.Remove(t_Question);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Releases the shared context together with the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
