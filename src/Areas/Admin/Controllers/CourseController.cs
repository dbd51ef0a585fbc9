/*
 * Lets a logged-in administrator manage course records and the outline file each one points to.
 * Create and Edit both take an uploaded file from the request, save it under Uploads\c_outline in
 * the site root under its own file name, and store only that name in c_outlineaddr. Edit also
 * deletes the file named by the previous c_outlineaddr before saving the new one. The other
 * actions follow the same session check, 400/404 handling and redirect-to-Index pattern as the
 * other admin controllers, with string course ids passed to Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Data.Entity;
using xxx课程教学网站.Models;
using System.IO;

namespace xxx课程教学网站.Areas.Admin.Controllers
{
    public class CourseController : Controller
    {
        private teachingEntities db = new teachingEntities();

        // GET: Admin/Course
        public ActionResult Index()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View(db.T_Course.ToList());
        }

        // GET: Admin/Course/Details/5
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
            T_Course t_Course = db.T_Course.Find(id);
            if (t_Course == null)
            {
                return HttpNotFound();
            }
            return View(t_Course);
        }

        // GET: Admin/Course/Create
        public ActionResult Create()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            return View();
        }

        // POST: Admin/Course/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        //添加课程
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "c_id,c_characteristic,c_team,c_book,c_name")] T_Course t_Course)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }

            // The form must carry at least one file part; with none, the response is only an alert
            // script instead of a view.
            if (Request.Files.Count == 0)
            {

                return Content("<script>alert('上传失败')</script>");
            }
            // Only the first file in the request is used, and any others are ignored.
            HttpPostedFileBase file = Request.Files[0];
            // An empty file input posts a part of length zero, which returns the blank Create form
            // and drops the other posted fields.
            if (file.ContentLength == 0)

            {
                return View();
            }

            else
            {
                //保存文件
                string folder = Server.MapPath("/") + "Uploads\\c_outline\\";
                // Path.GetFileName drops any client-side directory from the uploaded name, so
                // C:\docs\outline.pdf is saved as outline.pdf.
                string outlineName = Path.GetFileName(file.FileName);
                string filePath = folder + outlineName;
                file.SaveAs(filePath);
                // The file is already written at this point and only the database insert depends
                // on validation; in both cases the Create view is shown again, with the alert
                // script written ahead of it, rather than redirecting.
                if (ModelState.IsValid)
                {
                    t_Course.c_outlineaddr = outlineName;
                    db.T_Course.Add(t_Course);
                    db.SaveChanges();

                }
                //成功后显示状态
                Response.Write("<script>alert('上传成功')</script>");
                return View(t_Course);
            }

        }

        // GET: Admin/Course/Edit/5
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
            T_Course t_Course = db.T_Course.Find(id);
            if (t_Course == null)
            {
                return HttpNotFound();
            }
            return View(t_Course);
        }

        // POST: Admin/Course/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        //修改课程
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(string c_id, string c_characteristic, string c_team, string c_book, string c_name)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // Edit binds the fields one by one and updates the tracked row loaded here, so c_id
            // selects the row and the other four values overwrite its columns.
            T_Course t_Course = db.T_Course.Find(c_id);
            if (t_Course == null)
            {
                return HttpNotFound();
            }
            //获取到数据库中旧的上传文件的路径
            String oldFile = t_Course.c_outlineaddr;
            //更新课程简介中的所有
            t_Course.c_characteristic = c_characteristic;
            t_Course.c_team = c_team;
            t_Course.c_book = c_book;
            t_Course.c_name = c_name;

            //上传文件，生成新文件
            if (Request.Files.Count == 0)
            {
                return Content("<script>alert('文件数量为0')</script>");
            }
            HttpPostedFileBase file = Request.Files[0];
            // With a zero-length file, this returns the blank Edit view before SaveChanges is
            // reached, so the field changes made above are not stored.
            if (file.ContentLength == 0)
            {
                return View();


            }

            else
            {
                // The old outline path is rebuilt from the stored name, e.g. c_outlineaddr
                // outline.pdf becomes .../Uploads/c_outline/outline.pdf, and it is deleted only
                // when it exists.
                string path = Server.MapPath("~/Uploads/c_outline/") + Path.GetFileName(oldFile);
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
                //保存文件
                string folder = Server.MapPath("/") + "Uploads\\c_outline\\";
                string outlineName = Path.GetFileName(file.FileName);
                string filePath = folder + outlineName;
                file.SaveAs(filePath);
                // c_outlineaddr is set before the validity check, so a failed check shows the view
                // with the new name even though nothing is saved.
                t_Course.c_outlineaddr = outlineName;
                if (ModelState.IsValid)
                {
                    // The entity is already tracked from Find, and setting it Modified makes
                    // SaveChanges write all of its columns, not just the changed ones.
                    db.Entry(t_Course).State = EntityState.Modified;
                    //让数据库保存新的数据
                    db.SaveChanges();
                    return RedirectToAction("Index");
                }

                return View(t_Course);
            }
        }

        // GET: Admin/Course/Delete/5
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
            T_Course t_Course = db.T_Course.Find(id);
            if (t_Course == null)
            {
                return HttpNotFound();
            }
            return View(t_Course);
        }

        // POST: Admin/Course/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(string id)
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("AdminLogin", "Home", new { login_result = "" });
            }
            // Only the course row is removed here; outline files are deleted only by Edit when an
            // outline is replaced.
            T_Course t_Course = db.T_Course.Find(id);
            if (t_Course == null)
            {
                return HttpNotFound();
            }
            db.T_Course.Remove(t_Course);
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
