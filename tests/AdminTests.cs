/*
 * These tests drive the admin area of the running site over HTTP and check both page text and
 * database rows. LoggedIn signs in with the admin/admin account that the site's configuration has
 * to hold. Each test makes fresh ids with Site.NewId, so its rows can be told apart from rows that
 * other tests and earlier runs leave in the shared database.
 */
using System.Text;
using Xunit;

public class AdminTests
{
    /// <summary>
    /// Only a status below 400 is checked here, and a failed login also returns a 200 page, so a
    /// wrong account would surface later as a redirect to the login page.
    /// </summary>
    public static Site LoggedIn()
    {
        var site = new Site();
        site.Post("/Admin/Home/AdminLogin", "/Admin/Home/AdminLogin", new() { ["name"] = "admin", ["psw"] = "admin" });
        return site;
    }

    [Fact]
    public void LoginChecksTheAccountInWebConfig()
    {
        var site = new Site();
        var wrong = site.Post("/Admin/Home/AdminLogin", "/Admin/Home/AdminLogin", new() { ["name"] = "admin", ["psw"] = "wrong" });
        Assert.Contains("用户名或密码错误", Site.Text(wrong));
        // The failed attempt must leave no session, so the course list still redirects to the
        // login page.
        Assert.Equal("/Admin/Home/AdminLogin", site.Send("/Admin/Course").Headers.Location.OriginalString);
        var right = site.Post("/Admin/Home/AdminLogin", "/Admin/Home/AdminLogin", new() { ["name"] = "admin", ["psw"] = "admin" });
        // The test expects Course/Index to be generated as just /Admin, which relies on the Admin
        // area route having Course and Index as its defaults.
        Assert.Equal("/Admin", right.Headers.Location.OriginalString);
        Assert.Contains("添加课程", site.Get("/Admin/Course"));
    }

    [Fact]
    public void CourseCreateEditDeleteKeepsOneOutlineFile()
    {
        var site = LoggedIn();
        var id = Site.NewId();
        var outline = Path.Combine(Site.Root, "Uploads", "c_outline");
        var fields = new Dictionary<string, string> { ["c_id"] = id, ["c_name"] = "数据结构", ["c_characteristic"] = "特色", ["c_team"] = "团队", ["c_book"] = "教材" };
        // This is a multipart post with the outline file in field c_outline named <id>-1.txt;
        // afterwards both the course list and the Uploads/c_outline folder must show that name.
        site.Post("/Admin/Course/Create", "/Admin/Course/Create", fields, new() { ["c_outline"] = (id + "-1.txt", Encoding.UTF8.GetBytes("大纲一")) });
        Assert.Contains(id + "-1.txt", site.Get("/Admin/Course"));
        Assert.True(File.Exists(Path.Combine(outline, id + "-1.txt")));

        fields["c_name"] = "算法设计";
        // Editing with a new file must delete the previous outline and save the new one, so only
        // <id>-2.txt remains on disk.
        site.Post("/Admin/Course/Edit/" + id, "/Admin/Course/Edit", fields, new() { ["c_outline"] = (id + "-2.txt", Encoding.UTF8.GetBytes("大纲二")) });
        Assert.False(File.Exists(Path.Combine(outline, id + "-1.txt")));
        Assert.True(File.Exists(Path.Combine(outline, id + "-2.txt")));
        Assert.Contains("算法设计", site.Get("/Admin/Course/Details/" + id));

        // The token comes from the delete confirmation page, which is also the action address.
        site.Post("/Admin/Course/Delete/" + id, "/Admin/Course/Delete/" + id, new());
        Assert.DoesNotContain(id, site.Get("/Admin/Course"));
    }

    [Fact]
    public void CourseCreateWithAnEmptyFileSavesNothing()
    {
        var site = LoggedIn();
        var id = Site.NewId();
        // A zero-byte outline must make Create show its form again and insert no course row;
        // count(*) comes back as the string "0".
        var res = site.Post("/Admin/Course/Create", "/Admin/Course/Create", new() { ["c_id"] = id, ["c_name"] = "空" }, new() { ["c_outline"] = ("empty.txt", new byte[0]) });
        Assert.Contains("添加课程", Site.Text(res));
        Assert.Equal("0", Site.Sql("select count(*) from T_Course where c_id = $0", id));
    }

    [Fact]
    public void CourseOutlineIsSavedByItsFileNameAndKeptWhenEditHasNoFile()
    {
        var site = LoggedIn();
        var id = Site.NewId();
        var outline = Path.Combine(Site.Root, "Uploads", "c_outline");
        var fields = new Dictionary<string, string> { ["c_id"] = id, ["c_name"] = "数据结构" };
        // The uploaded name carries a docs/ folder, but only its last part, <id>-1.txt, may be
        // used, both as the saved file name and as c_outlineaddr.
        site.Post("/Admin/Course/Create", "/Admin/Course/Create", fields, new() { ["c_outline"] = ("docs/" + id + "-1.txt", Encoding.UTF8.GetBytes("大纲一")) });
        Assert.True(File.Exists(Path.Combine(outline, id + "-1.txt")));
        Assert.Equal(id + "-1.txt", Site.Sql("select c_outlineaddr from T_Course where c_id = $0", id));

        // On Edit, a zero-byte file counts as no file, so the existing outline file and
        // c_outlineaddr must stay.
        site.Post("/Admin/Course/Edit/" + id, "/Admin/Course/Edit", fields, new() { ["c_outline"] = ("empty.txt", new byte[0]) });
        Assert.True(File.Exists(Path.Combine(outline, id + "-1.txt")));
        Assert.Equal(id + "-1.txt", Site.Sql("select c_outlineaddr from T_Course where c_id = $0", id));

        // 别的页面上的表单 (没有防伪标记) 不能修改课程
        var forged = site.Post("/Admin/Course", "/Admin/Course/Edit", new() { ["c_id"] = id, ["c_name"] = "改名" }, new() { ["c_outline"] = (id + "-3.txt", new byte[] { 1 }) }, ok: false);
        // Setting ok to false lets the rejected status reach this check, and the name must still
        // be the value set at Create.
        Assert.True((int)forged.StatusCode >= 400);
        Assert.Equal("数据结构", Site.Sql("select c_name from T_Course where c_id = $0", id));

        // A later edit with a real file still replaces the kept outline: <id>-1.txt is deleted and
        // c_outlineaddr becomes <id>-2.txt.
        site.Post("/Admin/Course/Edit/" + id, "/Admin/Course/Edit", fields, new() { ["c_outline"] = ("docs/" + id + "-2.txt", Encoding.UTF8.GetBytes("大纲二")) });
        Assert.False(File.Exists(Path.Combine(outline, id + "-1.txt")));
        Assert.Equal(id + "-2.txt", Site.Sql("select c_outlineaddr from T_Course where c_id = $0", id));
    }

    [Fact]
    public void PostsWithoutAnAdminSessionChangeNothing()
    {
        // Signed in as a student, not an admin. The token is taken from a student page, so each
        // post carries a form token, and the expected result is a redirect to the admin login
        // rather than an error.
        var site = StudentTests.LoggedIn(out _);
        var id = Site.NewId();
        // This seeds an arrangement whose term is the new id, so the edit and delete posts below
        // have a real row to target.
        Site.Sql("insert into T_ArrangeCourse (term, class_name, work_id) values ($0, '计科1班', 't01')", id);
        var arrangeId = Site.Sql("select id from T_ArrangeCourse where term = $0", id);
        var login = "/Admin/Home/AdminLogin";
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/Course/Create", new() { ["c_id"] = id, ["c_name"] = "x" }, new() { ["c_outline"] = (id + ".txt", new byte[] { 1 }) }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/Teacher/Create", new() { ["work_id"] = id, ["t_name"] = "x", ["psw"] = "x" }).Headers.Location.OriginalString);
        // Even the search posts to the teacher and arrangement lists must redirect to the login
        // page.
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/Teacher", new() { ["work_id"] = "", ["t_name"] = "" }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/ArrangeCourse", new() { ["term"] = id }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/ArrangeCourse/Create", new() { ["term"] = id, ["class_name"] = "x" }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/ArrangeCourse/Edit/" + arrangeId, new() { ["id"] = arrangeId, ["term"] = id, ["class_name"] = "x" }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Admin/ArrangeCourse/Delete/" + arrangeId, new()).Headers.Location.OriginalString);

        // No course or teacher with the id may exist. group_concat returns exactly "计科1班" only if
        // the seeded row is unchanged and no second row was created; a row added by Create would
        // give "计科1班,x".
        Assert.Equal("0", Site.Sql("select count(*) from T_Course where c_id = $0", id));
        Assert.Equal("0", Site.Sql("select count(*) from T_Teacher where work_id = $0", id));
        Assert.Equal("计科1班", Site.Sql("select group_concat(class_name) from T_ArrangeCourse where term = $0", id));
    }

    [Fact]
    public void TeacherCreateSearchEditDelete()
    {
        var site = LoggedIn();
        var id = Site.NewId();
        site.Post("/Admin/Teacher/Create", "/Admin/Teacher/Create", new() { ["work_id"] = id, ["t_name"] = "张老师", ["psw"] = "123" });
        // Search matches substrings on both fields at once. The last six characters of the id plus
        // a name fragment that occurs find the row. The full id with a name that doesn't occur
        // hides it, and an empty name filters nothing.
        Assert.Contains(id, Site.Text(site.Post("/Admin/Teacher", "/Admin/Teacher", new() { ["work_id"] = id.Substring(2), ["t_name"] = "张" })));
        Assert.DoesNotContain(id, Site.Text(site.Post("/Admin/Teacher", "/Admin/Teacher", new() { ["work_id"] = id, ["t_name"] = "李" })));
        Assert.Contains(id, Site.Text(site.Post("/Admin/Teacher", "/Admin/Teacher", new() { ["work_id"] = id, ["t_name"] = "" })));

        // The edit changes both name and password, and psw is read back from the database to
        // confirm it is now 456.
        site.Post("/Admin/Teacher/Edit/" + id, "/Admin/Teacher/Edit/" + id, new() { ["work_id"] = id, ["t_name"] = "王老师", ["psw"] = "456" });
        Assert.Contains("王老师", site.Get("/Admin/Teacher/Details/" + id));
        Assert.Equal("456", Site.Sql("select psw from T_Teacher where work_id = $0", id));

        site.Post("/Admin/Teacher/Delete/" + id, "/Admin/Teacher/Delete/" + id, new());
        Assert.DoesNotContain(id, site.Get("/Admin/Teacher"));
    }

    [Fact]
    public void ArrangeCourseCreateSearchEditDelete()
    {
        var site = LoggedIn();
        var term = Site.NewId();
        site.Post("/Admin/ArrangeCourse/Create", "/Admin/ArrangeCourse/Create", new() { ["term"] = term, ["class_name"] = "计科1班", ["work_id"] = "t01" });
        // The key is generated on insert, so the id is read back by the unique term.
        var id = Site.Sql("select id from T_ArrangeCourse where term = $0", term);
        // This works like the teacher search: 1班 and t0 are substrings of 计科1班 and t01, so the row
        // is found; 2班 hides it, and empty fields don't filter.
        Assert.Contains(term, Site.Text(site.Post("/Admin/ArrangeCourse", "/Admin/ArrangeCourse", new() { ["term"] = term, ["class_name"] = "1班", ["work_id"] = "t0" })));
        Assert.DoesNotContain(term, Site.Text(site.Post("/Admin/ArrangeCourse", "/Admin/ArrangeCourse", new() { ["term"] = term, ["class_name"] = "2班", ["work_id"] = "t0" })));
        Assert.Contains(term, Site.Text(site.Post("/Admin/ArrangeCourse", "/Admin/ArrangeCourse", new() { ["term"] = term, ["class_name"] = "", ["work_id"] = "" })));

        // The hidden id field is sent along with the edit, just as the edit form would send it.
        site.Post("/Admin/ArrangeCourse/Edit/" + id, "/Admin/ArrangeCourse/Edit/" + id, new() { ["id"] = id, ["term"] = term, ["class_name"] = "计科2班", ["work_id"] = "t02" });
        Assert.Contains("计科2班", site.Get("/Admin/ArrangeCourse/Details/" + id));

        site.Post("/Admin/ArrangeCourse/Delete/" + id, "/Admin/ArrangeCourse/Delete/" + id, new());
        Assert.DoesNotContain(term, site.Get("/Admin/ArrangeCourse"));
    }
}
