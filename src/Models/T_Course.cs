/*
 * A course row keyed by the string c_id; c_outlineaddr holds the outline's bare file name inside
 * Uploads/c_outline.
 */
using System.ComponentModel.DataAnnotations;

namespace xxx课程教学网站.Models
{
    public class T_Course
    {
        [Key]
        public string c_id { get; set; }
        public string c_name { get; set; }
        public string c_characteristic { get; set; }
        public string c_team { get; set; }
        public string c_book { get; set; }
        public string c_outlineaddr { get; set; }
    }
}
