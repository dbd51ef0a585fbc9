/*
 * A resource row; file_type names the Uploads/course_resource subfolder that holds file_name.
 */
namespace xxx课程教学网站.Models
{
    public class T_CourseResource
    {
        public int id { get; set; }
        public string chapter { get; set; }
        public string file_type { get; set; }
        public string file_name { get; set; }
    }
}
