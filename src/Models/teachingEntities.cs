/*
 * This is an Entity Framework 6 context over the connection string named teachingEntities, with
 * one DbSet for each table class.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace xxx课程教学网站.Models
{
    //数据库上下文, 表由 App_Data/teaching.sql 建立
    public class teachingEntities : DbContext
    {
        static teachingEntities()
        {
            // A null initializer stops EF from creating or checking the database schema, so the
            // tables must already exist.
            Database.SetInitializer<teachingEntities>(null);
        }

        public teachingEntities() : base("name=teachingEntities") { }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this line, EF would map T_Course to a table named T_Courses; removing the
            // convention keeps each table name equal to its class name.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        public virtual DbSet<T_ArrangeCourse> T_ArrangeCourse { get; set; }
        public virtual DbSet<T_Course> T_Course { get; set; }
        public virtual DbSet<T_Teacher> T_Teacher { get; set; }
        public virtual DbSet<T_Answer> T_Answer { get; set; }
        public virtual DbSet<T_Question> T_Question { get; set; }
        public virtual DbSet<T_CourseResource> T_CourseResource { get; set; }
        public virtual DbSet<T_Student> T_Student { get; set; }
        public virtual DbSet<T_Notice> T_Notice { get; set; }
    }
}
