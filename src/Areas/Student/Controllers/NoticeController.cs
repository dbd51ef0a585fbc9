/*
 * Shows every notice, newest Up_Time first, to a student whose login_stu_id is in the session, and
 * otherwise redirects to StudentLogin on the Home controller.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using xxx课程教学网站.Models;

namespace xxx课程教学网站.Areas.Student.Controllers
{
    public class NoticeController : Controller
    {
        private teachingEntities db = new teachingEntities();
        // GET: Student/Notice
        public ActionResult Index()
        {
            if (Session["login_stu_id"] == null)
            {
                return RedirectToAction("StudentLogin", "Home", new { login_result = "" });
            }
            else
            {
                return View(db.T_Notice.OrderByDescending(c => c.Up_Time).ToList());
            }
        }
    }
}
