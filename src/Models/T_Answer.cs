/*
 * An answer row: Q_id holds the answered question's id, and Uploader holds the poster's login id.
 */
using System;

namespace xxx课程教学网站.Models
{
    public class T_Answer
    {
        public int id { get; set; }
        public Nullable<int> Q_id { get; set; }
        public string A_Content { get; set; }
        public string Uploader { get; set; }
        public Nullable<DateTime> Up_Time { get; set; }
    }
}
