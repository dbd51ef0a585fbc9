/*
 * Lets a logged-in teacher manage student accounts: listing, searching, creating, editing,
 * deleting, resetting passwords and bulk-importing from an Excel sheet. A GET to Import stores the
 * requested file_type in Session["file_type"], and ImportStu later uses it to pick the upload
 * subfolder under Uploads\course_resource, so the Import page should be loaded before an import is
 * posted. ImportStu saves the workbook and reads each row of sheet1 through the ACE OLE DB
 * provider. It adds one student per row, using the first column as both the id and the password.
 * Create, DeleteConfirmed, ResetPSW and ImportStu all return to the Import page.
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
    public class T_StudentController : Controller
    {
        /// <summary>
        /// Shared by all actions and released in Dispose.
        /// </summary>
        private teachingEntities db = new teachingEntities();

        // GET: Teacher/T_Student
        public ActionResult Index()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            return View(db.T_Student.ToList());
        }

        // GET: Teacher/T_Student/Details/5
        public ActionResult Details(string id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Student t_Student = db.T_Student.Find(id);
            if (t_Student == null)
            {
                return HttpNotFound();
            }
            return View(t_Student);
        }

        // GET: Teacher/T_Student/Create
        public ActionResult Create()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            return View();
        }

        //注册
        // POST: Teacher/T_Student/Create
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "stu_id,stu_name,psw")] T_Student t_Student)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (ModelState.IsValid)
            {
                // The password posted in the form is stored exactly as given.
                db.T_Student.Add(t_Student);
                db.SaveChanges();
                return RedirectToAction("Import");
            }

            return View(t_Student);
        }

        // GET: Teacher/T_Student/Edit/5
        public ActionResult Edit(string id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Student t_Student = db.T_Student.Find(id);
            if (t_Student == null)
            {
                return HttpNotFound();
            }
            return View(t_Student);
        }

        // POST: Teacher/T_Student/Edit/5
        // 为了防止“过多发布”攻击，请启用要绑定到的特定属性，有关 
        // 更多详细信息，请参阅 https://go.microsoft.com/fwlink/?LinkId=317598。
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "stu_id,stu_name,psw")] T_Student t_Student)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (ModelState.IsValid)
            {
                // All three bound fields, psw included, overwrite the stored row with the form
                // values.
                db.Entry(t_Student).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(t_Student);
        }

        // GET: Teacher/T_Student/Delete/5
        public ActionResult Delete(string id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            T_Student t_Student = db.T_Student.Find(id);
            if (t_Student == null)
            {
                return HttpNotFound();
            }
            return View(t_Student);
        }

        // POST: Teacher/T_Student/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(string id)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            T_Student t_Student = db.T_Student.Find(id);
            if (t_Student == null)
            {
                return HttpNotFound();
            }
            db.T_Student.Remove(t_Student);
            db.SaveChanges();
            return RedirectToAction("Import");
        }

        public ActionResult Import(string file_type)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            // Remembered for ImportStu; a GET without file_type stores null, which string.Format
            // later turns into an empty folder name.
            Session["file_type"] = file_type;
            return View(db.T_Student.ToList());
        }

        [HttpPost]
        //搜索
        public ActionResult Import(string stu_id,string stu_name)
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            var result = db.T_Student.Where(c=>(string.IsNullOrEmpty(stu_id) || c.stu_id.Contains(stu_id)) && (string.IsNullOrEmpty(stu_name) || c.stu_name.Contains(stu_name)));
            return View(result.ToList());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ImportStu()
        {
            if (Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            //判断文件数量是否为0
            if (Request.Files.Count == 0)
            {
                return Content("<script>alert('上传失败')</script>");
            }
            //检查文件的大小是否为0，如果为0表示没有上传文件
            HttpPostedFileBase file = Request.Files[0];
            // An empty first file shows the ImportStu view again without importing anything.
            if (file.ContentLength == 0)
            {
                return View();
            }
            //获取上传的文件
            file = Request.Files["file_addr"];

            //指定文件存储的目录
            string dir = Server.MapPath("/") + string.Format("Uploads\\course_resource\\{0}\\", Session["file_type"]);
            //获取上传的文件名
            string filename = System.IO.Path.GetFileName(file.FileName);
            //合并路径
            string path = System.IO.Path.GetFullPath(dir + filename);
            // The saved path must stay under Uploads\course_resource; appending one separator to
            // the trimmed root keeps a sibling folder with the same prefix from passing.
            string baseDir = System.IO.Path.GetFullPath(Server.MapPath("/") + "Uploads\\course_resource\\").TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                return Content("<script>alert('上传失败')</script>");
            }
            //保存文件
            file.SaveAs(path);

            //读取Excel文件
            string strCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 12.0;HDR=yes;IMEX=1;\"";
            System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection(strCon);
            objConn.Open();
            // Only the worksheet named sheet1 is read.
            string strCom = "select * from [sheet1$]";
            // This adapter is built from the connection string rather than from objConn, so it
            // opens and closes its own connection.
            System.Data.OleDb.OleDbDataAdapter ada = new System.Data.OleDb.OleDbDataAdapter(strCom, strCon);
            System.Data.DataSet ds = new System.Data.DataSet();
            ada.Fill(ds, "table1");
            objConn.Dispose();

            // Fill created a single table named table1, so this outer loop runs once.
            foreach (System.Data.DataTable dt in ds.Tables)
            {
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // The id comes from the first cell: ‘2021001 becomes " 2021001" after Replace
                    // and 2021001 after Trim. The same value becomes the initial password, and the
                    // second cell gives the name.
                    db.T_Student.Add(new T_Student()
                    {
                        stu_id = dr[0].ToString().Replace('‘', ' ').Trim(),
                        stu_name = dr[1].ToString(),
                        psw = dr[0].ToString().Replace('‘', ' ').Trim()
                    }        
                        );

                }

               
            }
            // All rows go through one SaveChanges, so a row whose id already exists makes the
            // whole save fail.
            db.SaveChanges();

        
            // Written to the response ahead of the Content result, so the alert runs first and the
            // script below then navigates back to Import with the same file_type.
            Response.Write("<script>alert('学生信息导入成功')</script>");
            return Content("<script>location.href='" + Url.Action("Import", new { file_type = Session["file_type"] }) + "'</script>");
        }

        //管理员重置密码
        [HttpPost]
        public ActionResult ResetPSW(string stu_id)
        {
           if(Session["login_teacher_workid"] == null)
            {
                return RedirectToAction("TeacherLogin", "Home", new { msg = "" });
            }
            T_Student t_Student = db.T_Student.Find(stu_id);
            if (t_Student == null)
            {
                return HttpNotFound();
            }
            // The password is reset to the student id, the same default that ImportStu gives.
            t_Student.psw = t_Student.stu_id;
            db.SaveChanges();
            Response.Write("<script>alert('重置密码成功！')</script>");
            return RedirectToAction("Import");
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
