/*
 * Lets a logged-in administrator list, search, view, create, edit and delete teacher accounts,
 * keyed by a string id and holding work_id, t_name and psw. Each action checks Session["Admin"]
 * and otherwise redirects to the AdminLogin page. The GET pages that take an id return 400 when it
 * is missing and 404 when no teacher matches. Create and Edit bind only work_id, t_name and psw,
 * and both POSTs redirect to Index on success.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using xxx课程教学网站.Models;

namespace xxx课程教学网站.Areas.Admin.Controllers
{
    public class TeacherController : Controller
    {
        private teachingEntities db = new teachingEntities();

        // GET: Admin/Teacher
        [HttpGet]
        public ActionResult Index()
        {
            // Only the presence of the Admin session key is checked.
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View(db.T_Teacher.ToList());
        }
        /// <summary>
        /// In the search form an empty box is ignored and filled boxes must both match as
        /// substrings; e.g. t_name "an" alone lists every teacher whose name contains an.
        /// </summary>
        [HttpPost]


        public ActionResult Index(string work_id, string t_name)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // The filter is built as an IQueryable and sent to the database only by ToList below.
            var result = db.T_Teacher.Where(c => (string.IsNullOrEmpty(work_id) || c.work_id.Contains(work_id)) && (string.IsNullOrEmpty(t_name) || c.t_name.Contains(t_name)));
            return View(result.ToList());
        }

        // GET: Admin/Teacher/Details/5
        public ActionResult Details(string id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find looks the teacher up by primary key, using the string id taken from the route.
            T_Teacher t_Teacher = db.T_Teacher.Find(id);
            if (t_Teacher == null)
            {
                return HttpNotFound();
            }
            return View(t_Teacher);
        }

        // GET: Admin/Teacher/Create
        public ActionResult Create()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View();
        }

        // POST: Admin/Teacher/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "work_id,t_name,psw")] T_Teacher t_Teacher)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // A failed validation shows the form again with the posted values, psw included.
            if (ModelState.IsValid)
            {
                db.T_Teacher.Add(t_Teacher);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(t_Teacher);
        }

        // GET: Admin/Teacher/Edit/5
        public ActionResult Edit(string id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Teacher t_Teacher = db.T_Teacher.Find(id);
            if (t_Teacher == null)
            {
                return HttpNotFound();
            }
            return View(t_Teacher);
        }

        // POST: Admin/Teacher/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "work_id,t_name,psw")] T_Teacher t_Teacher)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (ModelState.IsValid)
            {
                // The posted entity is attached as Modified without loading the row, so
                // SaveChanges overwrites the row with the posted key; when no row has that key,
                // SaveChanges fails with a concurrency exception rather than giving a 404.
                db.Entry(t_Teacher).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(t_Teacher);
        }

        // GET: Admin/Teacher/Delete/5
        public ActionResult Delete(string id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Teacher t_Teacher = db.T_Teacher.Find(id);
            if (t_Teacher == null)
            {
                return HttpNotFound();
            }
            return View(t_Teacher);
        }

        // POST: Admin/Teacher/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(string id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // The confirmed delete looks the teacher up again and returns 404 if the teacher is
            // already gone.
            T_Teacher t_Teacher = db.T_Teacher.Find(id);
            if (t_Teacher == null)
            {
                return HttpNotFound();
            }
            db.T_Teacher.Remove(t_Teacher);
            db.SaveChanges();
            return RedirectToAction("Index");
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
