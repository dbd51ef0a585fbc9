/*
 * On startup, routes come only from the areas' registrations; no top-level route is added here.
 */
using System.Web.Mvc;

namespace xxx课程教学网站
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            //所有页面都在区域 Admin、Teacher、Student 中
            AreaRegistration.RegisterAllAreas();
        }
    }
}
