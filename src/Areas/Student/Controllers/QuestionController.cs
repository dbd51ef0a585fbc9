/*
 * Runs the student question board: every logged-in student sees all questions newest first,
 * MyQuestion shows only those whose Uploader is the session's login_stu_id, and students create,
 * edit and delete questions. Create and Edit take Uploader from the session rather than the form.
 * Edit and DeleteConfirmed act only when the stored question's Uploader matches that id, so a
 * student changes only their own questions. Create stamps Up_Time with the server's local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using xxx课程教学网站.Models;
using System.Net;
using System.Data.Entity;

namespace xxx课程教学网站.Areas.Student.Controllers
{
    public class QuestionController : Controller
    {
        private teachingEntities db = new teachingEntities();

        // GET: Student/Question
        // 按时间排序
        public ActionResult Index()
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else
            {
                // Lists the questions of every student, not just this one, ordered by Up_Time
                // descending.
                return View(db.T_Question.OrderByDescending(c => c.Up_Time).ToList());
            }
        }


        //我的提问
        public ActionResult MyQuestion()
        {

            if (Session["login_stu_id"] == null)
            {

                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });

            }
            else
            {
                // ToString is called outside the query so the lambda compares against a plain
                // string value that LINQ to Entities can translate.
                string my_stu_id = Session["login_stu_id"].ToString();
                var all = db.T_Question.Where(c => c.Uploader == my_stu_id);
                return View(all.OrderByDescending(c => c.Up_Time).ToList());
            }
        }

        // GET: Student/Question/Details/5
        public ActionResult Details(int? id)
        {

            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find uses the integer key, and a null id gives 400 before any lookup.
            T_Question t_Question = db.T_Question.Find(id);
            if (t_Question == null)
            {
                return HttpNotFound();
            }
            return View(t_Question);
        }

        // GET: Student/Question/Create
        public ActionResult Create()
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else
            {

                return View();

            }

        }

        // POST: Student/Question/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "id,Headline,Q_Content,Uploader,Up_Time")] T_Question t_Question)
        {

            if (Session["login_stu_id"] == null)
            {

                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });

            }
            else
            {
                if (ModelState.IsValid)
                {
                    // Uploader and Up_Time are bound from the form but replaced here, so posted
                    // values for them have no effect on the saved row.
                    t_Question.Uploader = Session["login_stu_id"].ToString();
                    t_Question.Up_Time = DateTime.Now;
                    db.T_Question.Add(t_Question);
                    db.SaveChanges();
                    return RedirectToAction("Index");
                }

                return View(t_Question);
            }
        }

        // GET: Student/Question/Edit/5
        public ActionResult Edit(int? id)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else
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
        }

        // POST: Student/Question/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "id,Headline,Q_Content,Uploader,Up_Time")] T_Question t_Question)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            t_Question.Uploader = Session["login_stu_id"].ToString();
            // The posted id must name a question already stored with this student as Uploader,
            // otherwise the result is 404, so a valid id belonging to another student is refused.
            if (!db.T_Question.Any(c => c.id == t_Question.id && c.Uploader == t_Question.Uploader))
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Uploader is reset above but Up_Time keeps its posted value, and marking the
                // detached entity Modified writes every bound column to the row.
                db.Entry(t_Question).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(t_Question);
        }


        // GET: Student/Question/Delete/5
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

        // POST: Student/Question/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            T_Question t_Question = db.T_Question.Find(id);
            // A question uploaded by another student is reported as not found, the same as a
            // missing one.
            if (t_Question == null || t_Question.Uploader != Session["login_stu_id"].ToString())
            {
                return HttpNotFound();
            }
            db.T_Question.Remove(t_Question);
            db.SaveChanges();
            // Returns to the student's own list, while Create and Edit return to the full list.
            return RedirectToAction("MyQuestion");
        }
        /// <summary>
        /// Frees the context when MVC disposes the controller.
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
