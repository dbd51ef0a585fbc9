/*
 * Lets a logged-in student list, post, edit and delete answers to one question, tying each answer
 * to its question and its author through session state. Index stores the question id in
 * Session["Current_Q_id"], and the Create POST reads it back, so a student must open a question's
 * answer list before posting. If that value is missing, the POST sends the student to the Question
 * index instead. All writes take the author from Session["login_stu_id"] rather than from the
 * form, and Edit and DeleteConfirmed act only on answers whose Uploader matches that id. One
 * teachingEntities context per controller instance serves every action and is released in Dispose.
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

namespace xxx课程教学网站.Areas.Student.Controllers
{
    public class AnswerController : Controller
    {
        /// <summary>
        /// Shared by all actions of this controller instance and disposed together with it.
        /// </summary>
        private teachingEntities db = new teachingEntities();

        // GET: Student/Answer
        public ActionResult Index(int Q_id)
        {
            if(Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { msg = "" });
            }
            // Remembered so the Create POST knows which question a new answer belongs to; opening
            // another question's list overwrites it.
            Session["Current_Q_id"] = Q_id;
            // FirstOrDefault yields null when no question has this id, and the answer list below
            // is then simply empty.
            var current_question = db.T_Question.Where(c => c.id == Q_id).FirstOrDefault();
            ViewBag.Question = current_question;
            var result = db.T_Answer.Where(c => c.Q_id == Q_id);
            // Newest answers come first, ordered by upload time.
            return View(result.OrderByDescending(r=>r.Up_Time).ToList());
        }

        // GET: Student/Answer/Details/5
        public ActionResult Details(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Answer t_Answer = db.T_Answer.Find(id);
            if (t_Answer == null)
            {
                return HttpNotFound();
            }
            return View(t_Answer);
        }

        // GET: Student/Answer/Create
        public ActionResult Create()
        {
            if(Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { msg = "" });
            }
            return View();
        }

        // POST: Student/Answer/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "id,Q_id,A_Content,Uploader,Up_Time")] T_Answer t_Answer)
        {
            if (Session["login_stu_id"] == null || Session["Current_Q_id"] == null)
            {
                return RedirectToAction("Index", "Question");
            }
                // Question, author and time are overwritten from the session and the clock, so any
                // Q_id, Uploader or Up_Time the form posted is discarded.
                t_Answer.Q_id = Convert.ToInt32(Session["Current_Q_id"].ToString());
                t_Answer.Uploader = Session["login_stu_id"].ToString();
                t_Answer.Up_Time = DateTime.Now;

            db.T_Answer.Add(t_Answer);
                db.SaveChanges();
                // Goes back to the same question's answer list, again using the id held in the
                // session.
                return RedirectToAction("Index",new { Q_id = Convert.ToInt32(Session["Current_Q_id"].ToString())});
        }

        // GET: Student/Answer/Edit/5
        public ActionResult Edit(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Answer t_Answer = db.T_Answer.Find(id);
            if (t_Answer == null)
            {
                return HttpNotFound();
            }
            return View(t_Answer);
        }

        // POST: Student/Answer/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "id,Q_id,A_Content,Uploader,Up_Time")] T_Answer t_Answer)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { msg = "" });
            }
            // The author is forced to the logged-in student before the ownership check, so the
            // query below matches only when this student wrote answer t_Answer.id.
            t_Answer.Uploader = Session["login_stu_id"].ToString();
            // Any runs as a query that loads no entity, so attaching t_Answer as Modified below
            // does not clash with an already tracked copy of the row.
            if (!db.T_Answer.Any(c => c.id == t_Answer.id && c.Uploader == t_Answer.Uploader))
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Marks every mapped property as changed, so the whole row is written, including
                // the Q_id and Up_Time values that came from the form.
                db.Entry(t_Answer).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index", new { Q_id = t_Answer.Q_id });
            }
            return View(t_Answer);
        }

        // GET: Student/Answer/Delete/5
        public ActionResult Delete(int? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Answer t_Answer = db.T_Answer.Find(id);
            if (t_Answer == null)
            {
                return HttpNotFound();
            }
            return View(t_Answer);
        }

        // POST: Student/Answer/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { msg = "" });
            }
            T_Answer t_Answer = db.T_Answer.Find(id);
            // A missing answer and an answer written by another student both give 404, so the two
            // cases look the same to the caller.
            if (t_Answer == null || t_Answer.Uploader != Session["login_stu_id"].ToString())
            {
                return HttpNotFound();
            }
            db.T_Answer.Remove(t_Answer);
            db.SaveChanges();
            // t_Answer keeps its Q_id after Remove, so it can still route back to that question's
            // list.
            return RedirectToAction("Index", new { Q_id = t_Answer.Q_id });
        }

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
