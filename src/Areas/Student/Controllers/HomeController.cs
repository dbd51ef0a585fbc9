/*
 * Signs students in against T_Student. The POST action succeeds only if one row matches both
 * stu_id and psw; it then stores the id in Session["login_stu_id"] and redirects to Check/Course.
 * Otherwise the form comes back with an error.
 */
using System.Linq;
using System.Web.Mvc;
using xxx课程教学网站.Models;

namespace xxx课程教学网站.Areas.Student.Controllers
{
    public class HomeController : Controller
    {
        private teachingEntities db = new teachingEntities();

        //学生登录, 账号由教师添加或导入
        [HttpGet]
        public ActionResult StudentLogin(string login_result)
        {
            // A login_result argument takes precedence, and the msg query value appears only when
            // that argument is null.
            ViewBag.login_result = login_result ?? Request.QueryString["msg"];
            return View();
        }

        [HttpPost]
        public ActionResult StudentLogin(string stu_id, string psw)
        {
            if (db.T_Student.Any(c => c.stu_id == stu_id && c.psw == psw))
            {
                Session["login_stu_id"] = stu_id;
                return RedirectToAction("Course", "Check");
            }
            ViewBag.login_result = "学号或密码错误";
            return View();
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
