/*
 * A student account keyed by stu_id; login compares psw with the submitted text.
 */
using System.ComponentModel.DataAnnotations;

namespace xxx课程教学网站.Models
{
    public class T_Student
    {
        [Key]
        public string stu_id { get; set; }
        public string stu_name { get; set; }
        public string psw { get; set; }
    }
}
