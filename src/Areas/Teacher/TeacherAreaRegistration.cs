/*
 * Registers the Teacher area's single route. With its defaults, /Teacher alone reaches
 * Notice/Index, and links to that action are generated as /Teacher.
 */
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Teacher
{
    public class TeacherAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Teacher";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Teacher_default",
                "Teacher/{controller}/{action}/{id}",
                new { controller = "Notice", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
