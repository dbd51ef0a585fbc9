/*
 * Handles admin sign-in. The GET action shows the form with an optional message. The POST action
 * compares the submitted name and password with the AdminName and AdminPsw app settings; on a
 * match it stores the name in Session["Admin"] and opens the course list.
 */
using System.Web.Configuration;
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Admin.Controllers
{
    public class HomeController : Controller
    {
        //管理员登录, 账号在 Web.config 的 appSettings
        [HttpGet]
        public ActionResult AdminLogin(string login_result)
        {
            ViewBag.login_result = login_result;
            return View();
        }

        [HttpPost]
        public ActionResult AdminLogin(string name, string psw)
        {
            if (name == WebConfigurationManager.AppSettings["AdminName"] && psw == WebConfigurationManager.AppSettings["AdminPsw"])
            {
                Session["Admin"] = name;
                return RedirectToAction("Index", "Course");
            }
            ViewBag.login_result = "用户名或密码错误";
            return View();
        }
    }
}
