/*
 * A teacher account keyed by work_id; login must match work_id and psw together.
 */
using System.ComponentModel.DataAnnotations;

namespace xxx课程教学网站.Models
{
    public class T_Teacher
    {
        [Key]
        public string work_id { get; set; }
        public string t_name { get; set; }
        public string psw { get; set; }
    }
}
