/*
 * Gives a logged-in administrator pages to list, search, view, create, edit and delete
 * course-arrangement rows, each holding a term, class name and work id. Every action first checks
 * the session for an Admin entry and, when it is absent, sends the browser to the Home
 * controller's AdminLogin action. Reads and writes go through one Entity Framework context per
 * controller instance, which Dispose releases after the request. Create, Edit and DeleteConfirmed
 * redirect to Index after saving, so the list is loaded again from the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using xxx课程教学网站.Models;
using System.Net;

namespace xxx课程教学网站.Areas.Admin.Controllers
{
    public class ArrangeCourseController : Controller
    {
        private teachingEntities db = new teachingEntities();

        // GET: Admin/ArrangeCourse
        [HttpGet]
        public ActionResult Index()
        {
            // Only the presence of Session["Admin"] is tested, not its value, so any non-null
            // entry counts as logged in.
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View(db.T_ArrangeCourse.ToList());
        }
        /// <summary>
        /// This POST overload of Index receives the search form, while the GET one above shows
        /// every row unfiltered.
        /// </summary>
        [HttpPost]

        public ActionResult Index(string term, string class_name, string work_id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // A filter is skipped when its box is left empty, and filled boxes are combined with
            // AND as substring matches; e.g. term "spring" with the other boxes empty returns
            // every row whose term contains spring, whatever its class or work id. The query runs
            // only when ToList is called.
            var all = db.T_ArrangeCourse.Where(c => (string.IsNullOrEmpty(term) || c.term.Contains(term)) && (string.IsNullOrEmpty(class_name) || c.class_name.Contains(class_name)) && (string.IsNullOrEmpty(work_id) || c.work_id.Contains(work_id)));
            return View(all.ToList());
        }

        // GET: Admin/ArrangeCourse/Details/5
        public ActionResult Details(int? id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // A missing id gives 400 Bad Request, and an id with no matching row gives 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_ArrangeCourse t_ArrangeCourse = db.T_ArrangeCourse.Find(id);
            if (t_ArrangeCourse == null)
            {
                return HttpNotFound();
            }
            return View(t_ArrangeCourse);
        }

        // GET: Admin/ArrangeCourse/Create
        public ActionResult Create()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View();
        }

        // POST: Admin/ArrangeCourse/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "id,term,class_name,work_id")] T_ArrangeCourse t_ArrangeCourse)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // Bind limits the posted fields to id, term, class_name and work_id, and a failed
            // validation shows the same form again with the entered values.
            if (ModelState.IsValid)
            {
                db.T_ArrangeCourse.Add(t_ArrangeCourse);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(t_ArrangeCourse);
        }

        // GET: Admin/ArrangeCourse/Edit/5
        public ActionResult Edit(int? id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_ArrangeCourse t_ArrangeCourse = db.T_ArrangeCourse.Find(id);
            if (t_ArrangeCourse == null)
            {
                return HttpNotFound();
            }
            return View(t_ArrangeCourse);
        }

        // POST: Admin/ArrangeCourse/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "id,term,class_name,work_id")] T_ArrangeCourse t_ArrangeCourse)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (ModelState.IsValid)
            {
                // Marking the detached, posted entity Modified makes SaveChanges issue an UPDATE
                // for the row matching its key without loading that row first.
                db.Entry(t_ArrangeCourse).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(t_ArrangeCourse);
        }

        // GET: Admin/ArrangeCourse/Delete/5
        public ActionResult Delete(int? id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_ArrangeCourse t_ArrangeCourse = db.T_ArrangeCourse.Find(id);
            if (t_ArrangeCourse == null)
            {
                return HttpNotFound();
            }
            return View(t_ArrangeCourse);
        }

        // POST: Admin/ArrangeCourse/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // The POST looks the row up again by id instead of relying on the confirmation page,
            // returning 404 if it was removed in between.
            T_ArrangeCourse t_ArrangeCourse = db.T_ArrangeCourse.Find(id);
            if (t_ArrangeCourse == null)
            {
                return HttpNotFound();
            }
            db.T_ArrangeCourse.Remove(t_ArrangeCourse);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Releases the context when MVC disposes the controller after the request.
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
