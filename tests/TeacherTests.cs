/*
 * These tests cover the teacher area. Each LoggedIn call inserts a teacher with password pw and
 * signs in through the form, giving a new work_id per call. They check notices and questions,
 * whose Uploader must be the session's work_id whatever the form sends. They also check student
 * management, including import from tests/data/students.xlsx, and that posts without a teacher
 * session change nothing.
 */
using Xunit;

public class TeacherTests
{
    public static Site LoggedIn(out string workId)
    {
        workId = Site.NewId();
        Site.Sql("insert into T_Teacher (work_id, t_name, psw) values ($0, '张老师', 'pw')", workId);
        var site = new Site();
        site.Post("/Teacher/Home/TeacherLogin", "/Teacher/Home/TeacherLogin", new() { ["work_id"] = workId, ["psw"] = "pw" });
        return site;
    }

    [Fact]
    public void LoginChecksWorkIdAndPasswordAgainstTeachers()
    {
        // Only the inserted account is needed here; both the wrong and the right attempt run on a
        // new Site.
        LoggedIn(out var workId);
        var site = new Site();
        var wrong = site.Post("/Teacher/Home/TeacherLogin", "/Teacher/Home/TeacherLogin", new() { ["work_id"] = workId, ["psw"] = "wrong" });
        Assert.Contains("工号或密码错误", Site.Text(wrong));
        var right = site.Post("/Teacher/Home/TeacherLogin", "/Teacher/Home/TeacherLogin", new() { ["work_id"] = workId, ["psw"] = "pw" });
        // /Teacher is Notice/Index with the area route's defaults left out.
        Assert.Equal("/Teacher", right.Headers.Location.OriginalString);
        Assert.Contains("发布通知", site.Get("/Teacher/Notice"));
    }

    [Fact]
    public void NoticePublishShowsInBothListsThenDelete()
    {
        var site = LoggedIn(out var workId);
        var headline = Site.NewId();
        site.Post("/Teacher/Notice/Create", "/Teacher/Notice/Create", new() { ["Headline"] = headline, ["N_Content"] = "下周停课" });
        Assert.Contains(headline, site.Get("/Teacher/Notice"));
        Assert.Contains(headline, site.Get("/Teacher/Notice/MyNotice"));
        // Uploader was not posted, so it must equal the signed-in teacher's work_id.
        Assert.Equal(workId, Site.Sql("select Uploader from T_Notice where Headline = $0", headline));

        var id = Site.Sql("select id from T_Notice where Headline = $0", headline);
        var other = LoggedIn(out _);
        // A second teacher's delete must get a 404 and leave the notice in place; the owner's
        // delete then removes it.
        Assert.Equal(404, (int)other.Post("/Teacher/Notice/Delete/" + id, "/Teacher/Notice/Delete/" + id, new(), ok: false).StatusCode);
        Assert.Contains(headline, site.Get("/Teacher/Notice/MyNotice"));
        site.Post("/Teacher/Notice/Delete/" + id, "/Teacher/Notice/Delete/" + id, new());
        Assert.DoesNotContain(headline, site.Get("/Teacher/Notice/MyNotice"));
    }

    [Fact]
    public void QuestionCreateEditDelete()
    {
        var site = LoggedIn(out var workId);
        var headline = Site.NewId();
        // The form's Uploader value s01 must be ignored, so the row gets the teacher's work_id;
        // the same holds after an edit that sends s02.
        site.Post("/Teacher/Question/Create", "/Teacher/Question/Create", new() { ["Headline"] = headline, ["Q_Content"] = "什么是栈?", ["Uploader"] = "s01" });
        var id = Site.Sql("select id from T_Question where Headline = $0", headline);
        Assert.Contains(headline, site.Get("/Teacher/Question"));
        Assert.Equal(workId, Site.Sql("select Uploader from T_Question where id = $0", id));

        site.Post("/Teacher/Question/Edit/" + id, "/Teacher/Question/Edit/" + id, new() { ["id"] = id, ["Headline"] = headline, ["Q_Content"] = "什么是队列?", ["Uploader"] = "s02" });
        Assert.Contains("什么是队列?", site.Get("/Teacher/Question/Details/" + id));
        Assert.Equal(workId, Site.Sql("select Uploader from T_Question where id = $0", id));

        site.Post("/Teacher/Question/Delete/" + id, "/Teacher/Question/Delete/" + id, new());
        Assert.DoesNotContain(headline, site.Get("/Teacher/Question"));
    }

    [Fact]
    public void StudentCreateEditSearchResetPasswordDelete()
    {
        var site = LoggedIn(out _);
        var id = Site.NewId();
        site.Post("/Teacher/T_Student/Create", "/Teacher/T_Student/Create", new() { ["stu_id"] = id, ["stu_name"] = "李同学", ["psw"] = "p1" });
        site.Post("/Teacher/T_Student/Edit/" + id, "/Teacher/T_Student/Edit/" + id, new() { ["stu_id"] = id, ["stu_name"] = "王同学", ["psw"] = "p2" });
        Assert.Contains("王同学", site.Get("/Teacher/T_Student/Details/" + id));
        // The Import page also serves as the student search, and the id and name filters combine.
        // A fragment of the edited name matches, a fragment found only in the old name doesn't,
        // and an empty name matches.
        Assert.Contains(id, Site.Text(site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/Import", new() { ["stu_id"] = id, ["stu_name"] = "王" })));
        Assert.DoesNotContain(id, Site.Text(site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/Import", new() { ["stu_id"] = id, ["stu_name"] = "李" })));
        Assert.Contains(id, Site.Text(site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/Import", new() { ["stu_id"] = id, ["stu_name"] = "" })));

        Assert.Equal("p2", Site.Sql("select psw from T_Student where stu_id = $0", id));
        // ResetPSW must set the password to the student id itself, so id a1b2c3d4 gets psw
        // a1b2c3d4.
        site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/ResetPSW", new() { ["stu_id"] = id });
        Assert.Equal(id, Site.Sql("select psw from T_Student where stu_id = $0", id));

        site.Post("/Teacher/T_Student/Delete/" + id, "/Teacher/T_Student/Delete/" + id, new());
        Assert.DoesNotContain(id, site.Get("/Teacher/T_Student"));
    }

    [Fact]
    public void ImportStuWithAnEmptyFileShowsItsPage()
    {
        var site = LoggedIn(out _);
        // A zero-byte workbook must return the import page with its no-file message instead of
        // reading anything.
        var res = site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/ImportStu", new(), new() { ["file_addr"] = ("empty.xlsx", new byte[0]) });
        Assert.Contains("没有选择文件或文件为空", Site.Text(res));
    }

    [Fact]
    public void ImportStuReadsSheet1OfTheWorkbookWithItsHeaderRow()
    {
        // The workbook holds fixed student ids, so rows from earlier runs are deleted first and
        // the import starts without those keys.
        Site.Sql("delete from T_Student where stu_id in ('2026001', '2026002')");
        var site = LoggedIn(out _);
        var workbook = File.ReadAllBytes(Path.Combine(Site.Root, "..", "tests", "data", "students.xlsx"));
        site.Post("/Teacher/T_Student/Import", "/Teacher/T_Student/ImportStu", new(), new() { ["file_addr"] = ("students.xlsx", workbook) });

        var list = site.Get("/Teacher/T_Student/Import");
        Assert.Contains("赵一", list);
        Assert.Contains("钱二", list);
        // The first row must become column headers rather than a student whose id is the header
        // text 学号.
        Assert.Equal("0", Site.Sql("select count(*) from T_Student where stu_id = '学号'"));
        foreach (var id in new[] { "2026001", "2026002" })
            Assert.Equal("/Student/Check/Course", StudentTests.Login(new Site(), id, id).Headers.Location.OriginalString);
    }

    [Fact]
    public void PostsWithoutATeacherSessionChangeNothing()
    {
        // Removing the workbook's ids first means the final count of 0 shows that the import post
        // had no effect.
        Site.Sql("delete from T_Student where stu_id in ('2026001', '2026002')");
        // A student session supplies the form token, and each post must still redirect to the
        // teacher login.
        var site = StudentTests.LoggedIn(out _);
        var headline = Site.NewId();
        Site.Sql("insert into T_Question (Headline, Q_Content, Uploader) values ($0, '什么是栈?', 's01')", headline);
        var id = Site.Sql("select id from T_Question where Headline = $0", headline);
        var workbook = File.ReadAllBytes(Path.Combine(Site.Root, "..", "tests", "data", "students.xlsx"));
        var login = "/Teacher/Home/TeacherLogin";
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Teacher/T_Student/ImportStu", new(), new() { ["file_addr"] = ("students.xlsx", workbook) }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Teacher/Question/Create", new() { ["Headline"] = headline + "新", ["Uploader"] = "t01" }).Headers.Location.OriginalString);
        Assert.Equal(login, site.Post("/Student/Question/Create", "/Teacher/Question/Edit/" + id, new() { ["id"] = id, ["Headline"] = headline + "改", ["Uploader"] = "t01" }).Headers.Location.OriginalString);

        Assert.Equal("0", Site.Sql("select count(*) from T_Student where stu_id in ('2026001', '2026002')"));
        // The pattern headline% matches both the seeded row and any row created with the 新 or 改
        // headline. The result must be exactly "<headline>|s01", meaning one row, unchanged.
        Assert.Equal(headline + "|s01", Site.Sql("select group_concat(Headline || '|' || Uploader) from T_Question where Headline like $0", headline + "%"));
    }
}
