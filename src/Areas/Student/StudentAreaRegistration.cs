/*
 * Registers the Student area with the route Student/{controller}/{action}/{id}, so a bare /Student
 * URL goes to Notice/Index and id may be left out.
 */
using System.Web;
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Student
{
    public class StudentAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Student";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Student_default",
                "Student/{controller}/{action}/{id}",
                new { action = "Index", controller = "Notice", id = UrlParameter.Optional }
            );
        }
    }
}
