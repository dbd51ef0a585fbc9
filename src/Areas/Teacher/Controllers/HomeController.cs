/*
 * Signs teachers in against T_Teacher. A row must match both work_id and psw; the id then goes
 * into Session["login_teacher_workid"] and the browser is sent to Notice/Index. The area route's
 * defaults shorten that address to /Teacher.
 */
using System.Linq;
using System.Web.Mvc;
using xxx课程教学网站.Models;

namespace xxx课程教学网站.Areas.Teacher.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Each controller instance gets its own context, which Dispose releases.
        /// </summary>
        private teachingEntities db = new teachingEntities();

        //教师登录, 账号由管理员添加
        [HttpGet]
        public ActionResult TeacherLogin(string msg)
        {
            ViewBag.msg = msg;
            return View();
        }

        [HttpPost]
        public ActionResult TeacherLogin(string work_id, string psw)
        {
            if (db.T_Teacher.Any(c => c.work_id == work_id && c.psw == psw))
            {
                Session["login_teacher_workid"] = work_id;
                return RedirectToAction("Index", "Notice");
            }
            ViewBag.msg = "工号或密码错误";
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
