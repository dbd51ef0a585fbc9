/*
 * A course arrangement row, linking a term and class to a teacher's work_id.
 */
namespace xxx课程教学网站.Models
{
    public class T_ArrangeCourse
    {
        public int id { get; set; }
        public string term { get; set; }
        public string class_name { get; set; }
        public string work_id { get; set; }
    }
}
