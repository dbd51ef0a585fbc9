/*
 * Registers the Admin area and its one route, so a URL such as Admin/Teacher/Edit/5 reaches that
 * controller, action and optional id.
 */
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Admin
{
    public class AdminAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Admin";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // With no segments after Admin/, the defaults send the request to Course's Index.
            context.MapRoute(
                "Admin_default",
                "Admin/{controller}/{action}/{id}",
                new { controller="Course", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
