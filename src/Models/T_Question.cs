/*
 * A question row; Uploader holds the poster's login id, and answers refer to it through Q_id.
 */
using System;

namespace xxx课程教学网站.Models
{
    public class T_Question
    {
        public int id { get; set; }
        public string Headline { get; set; }
        public string Q_Content { get; set; }
        public string Uploader { get; set; }
        public Nullable<DateTime> Up_Time { get; set; }
    }
}
