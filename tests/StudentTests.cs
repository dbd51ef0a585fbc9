/*
 * These tests cover the student area. Each LoggedIn call inserts a new student with password pw
 * straight into T_Student and signs in through the form, so every test has its own account. They
 * check login and account edits, outline and resource downloads, videos, notices, and that
 * questions and answers can be changed only by the student who posted them.
 */
using System.Text;
using Xunit;

public class StudentTests
{
    public static Site LoggedIn(out string stuId)
    {
        stuId = Site.NewId();
        Site.Sql("insert into T_Student (stu_id, stu_name, psw) values ($0, '李同学', 'pw')", stuId);
        var site = new Site();
        Login(site, stuId, "pw");
        return site;
    }

    /// <summary>
    /// Returns the raw response: a redirect to /Student/Check/Course on success, or the login page
    /// with an error message otherwise.
    /// </summary>
    public static HttpResponseMessage Login(Site site, string stuId, string psw) =>
        site.Post("/Student/Home/StudentLogin", "/Student/Home/StudentLogin", new() { ["stu_id"] = stuId, ["psw"] = psw });

    /// <summary>
    /// Creates the folder if needed and writes the text only when the file is missing. It then
    /// returns what the file actually holds, so checks compare against the real contents even if an
    /// earlier run left a different file.
    /// </summary>
    static string Write(string folder, string name, string text)
    {
        Directory.CreateDirectory(Path.Combine(Site.Root, "Uploads", folder));
        var path = Path.Combine(Site.Root, "Uploads", folder, name);
        if (!File.Exists(path)) File.WriteAllText(path, text);
        return File.ReadAllText(path);
    }

    [Fact]
    public void LoginChecksStuIdAndPasswordAndChangedPasswordWorks()
    {
        var site = LoggedIn(out var stuId);
        // A new Site has no cookies, so this wrong-password attempt is independent of the
        // signed-in session.
        var wrong = Login(new Site(), stuId, "wrong");
        Assert.Contains("学号或密码错误", Site.Text(wrong));

        // The edit page belongs to the signed-in student, so that student's id appears on it.
        Assert.Contains(stuId, site.Get("/Student/Check/EditStudent"));
        // 别的页面上的表单 (没有防伪标记) 不能修改账号
        Assert.True((int)site.Post("/Student/Notice", "/Student/Check/EditStudent", new() { ["stu_name"] = "x", ["psw"] = "x" }, ok: false).StatusCode >= 400);
        Assert.Equal("pw", Site.Sql("select psw from T_Student where stu_id = $0", stuId));
        site.Post("/Student/Check/EditStudent", "/Student/Check/EditStudent", new() { ["stu_name"] = "周同学", ["psw"] = "new" });
        Assert.Equal("周同学", Site.Sql("select stu_name from T_Student where stu_id = $0", stuId));
        // The new password is proven by a fresh login that redirects to the course page, and the
        // old pw must still be the stored value before the valid post.
        Assert.Equal("/Student/Check/Course", Login(new Site(), stuId, "new").Headers.Location.OriginalString);
    }

    [Fact]
    public void CourseOverviewLinksItsOutlineForDownload()
    {
        var site = LoggedIn(out _);
        // Makes sure at least one course exists, then uses whichever course row comes first; Write
        // creates its outline file under Uploads/c_outline if it is missing.
        if (Site.Sql("select count(*) from T_Course") == "0")
            Site.Sql("insert into T_Course (c_id, c_name, c_outlineaddr) values ($0, '数据结构', 'outline.txt')", Site.NewId());
        var outline = Site.Sql("select c_outlineaddr from T_Course limit 1");
        var text = Write("c_outline", outline, "课程大纲");

        // The course page must link to DownFileByOutline with the file name URL-escaped, and that
        // link must return the file's text.
        Assert.Contains("/Student/Check/DownFileByOutline?file_name=" + Uri.EscapeDataString(outline), site.Get("/Student/Check/Course"));
        Assert.Equal(text, Site.Text(site.Send("/Student/Check/DownFileByOutline?file_name=" + Uri.EscapeDataString(outline))));
    }

    [Fact]
    public void ResourcesOfATypeSearchByChapterAndDownload()
    {
        var site = LoggedIn(out _);
        var id = Site.NewId();
        // Two material resources go into chapters that include the id, so the chapter search can
        // tell them apart; only the first gets a file on disk, for the download check.
        Site.Sql("insert into T_CourseResource (chapter, file_type, file_name) values ($0, 'material', $1), ($2, 'material', $3)", "第1章" + id, id + "a.txt", "第2章" + id, id + "b.txt");
        Write("course_resource/material", id + "a.txt", "第一章资料");

        // A GET by file_type lists both resources. Posting a chapter narrows the list to the
        // first, and an empty chapter lists both again.
        var list = site.Get("/Student/Check/Search?file_type=material");
        Assert.Contains(id + "a.txt", list);
        Assert.Contains(id + "b.txt", list);
        var found = Site.Text(site.Post("/Student/Check/Search?file_type=material", "/Student/Check/Search", new() { ["chapter"] = "第1章" + id }));
        Assert.Contains(id + "a.txt", found);
        Assert.DoesNotContain(id + "b.txt", found);
        Assert.Contains(id + "b.txt", Site.Text(site.Post("/Student/Check/Search?file_type=material", "/Student/Check/Search", new() { ["chapter"] = "" })));
        // DownFile receives only the file name, and the body must equal the text Write stored.
        Assert.Equal("第一章资料", Site.Text(site.Send("/Student/Check/DownFile?file_name=" + id + "a.txt")));
    }

    [Fact]
    public void VideosLinkToThePlayerWhichPlaysTheFile()
    {
        var site = LoggedIn(out _);
        // The .mp4 file holds plain text, which is enough because only the links and a static file
        // read are checked.
        var name = Site.NewId() + ".mp4";
        Site.Sql("insert into T_CourseResource (chapter, file_type, file_name) values ('第1章', 'video', $0)", name);
        Write("course_resource/video", name, "视频");

        // The video list must link to Player with the file name, Player must embed it under
        // /Uploads/course_resource/video, and that path must be served as a static file.
        Assert.Contains("/Student/Check/Player?videoname=" + name, site.Get("/Student/Check/Videos"));
        Assert.Contains("src=\"/Uploads/course_resource/video/" + name + "\"", site.Get("/Student/Check/Player?videoname=" + name));
        Assert.Equal("视频", Site.Text(site.Send("/Uploads/course_resource/video/" + name)));
    }

    [Fact]
    public void NoticesAreListed()
    {
        var site = LoggedIn(out _);
        var headline = Site.NewId();
        // The notice is inserted straight into T_Notice with a teacher id as Uploader, and the
        // student notice list must show it.
        Site.Sql("insert into T_Notice (Headline, N_Content, Uploader, Up_Time) values ($0, '停课', 't01', '2026-01-01 08:00:00')", headline);
        Assert.Contains(headline, site.Get("/Student/Notice"));
    }

    [Fact]
    public void QuestionAskEditDeleteInMyQuestion()
    {
        var site = LoggedIn(out var stuId);
        var headline = Site.NewId();
        // Uploader is not posted, so the server must fill it with the session's student id.
        site.Post("/Student/Question/Create", "/Student/Question/Create", new() { ["Headline"] = headline, ["Q_Content"] = "什么是栈?" });
        var id = Site.Sql("select id from T_Question where Headline = $0", headline);
        Assert.Equal(stuId, Site.Sql("select Uploader from T_Question where id = $0", id));
        // The question list must link each question to its answers by Q_id.
        Assert.Contains("/Student/Answer?Q_id=" + id, site.Get("/Student/Question"));

        // The edit sends every form field, including Uploader, and MyQuestion must show the
        // changed headline afterwards.
        site.Post("/Student/Question/Edit/" + id, "/Student/Question/Edit/" + id, new() { ["id"] = id, ["Headline"] = headline + "改", ["Q_Content"] = "什么是队列?", ["Uploader"] = stuId });
        Assert.Contains(headline + "改", site.Get("/Student/Question/MyQuestion"));

        site.Post("/Student/Question/Delete/" + id, "/Student/Question/Delete/" + id, new());
        Assert.DoesNotContain(headline, site.Get("/Student/Question/MyQuestion"));
    }

    [Fact]
    public void AnswerCreateEditDeleteEndOnTheQuestionAndShowInReply()
    {
        var site = LoggedIn(out var stuId);
        var headline = Site.NewId();
        // The question is seeded with a teacher id as Uploader, so answering works on a question
        // this student doesn't own.
        Site.Sql("insert into T_Question (Headline, Q_Content, Uploader) values ($0, '什么是栈?', 't01')", headline);
        var qid = Site.Sql("select id from T_Question where Headline = $0", headline);
        var answers = "/Student/Answer?Q_id=" + qid;

        Assert.Contains(headline, site.Get(answers));
        // Create, Edit and Delete must each redirect back to the question's answer list,
        // /Student/Answer?Q_id=<qid>.
        Assert.Equal(answers, site.Post(answers, "/Student/Answer/Create", new() { ["A_Content"] = "后进先出" }).Headers.Location.OriginalString);
        // Only A_Content was posted, yet the row must be found by the question id and this
        // student's id, so the server has to set both.
        var id = Site.Sql("select id from T_Answer where Q_id = $0 and Uploader = $1", qid, stuId);
        // Check/Reply must include the new answer, and after the delete it must no longer show the
        // edited text.
        Assert.Contains("后进先出", site.Get("/Student/Check/Reply"));

        var form = new Dictionary<string, string> { ["id"] = id, ["Q_id"] = qid, ["A_Content"] = "先进后出", ["Uploader"] = stuId };
        Assert.Equal(answers, site.Post("/Student/Answer/Edit/" + id, "/Student/Answer/Edit/" + id, form).Headers.Location.OriginalString);
        Assert.Contains("先进后出", site.Get(answers));

        Assert.Equal(answers, site.Post("/Student/Answer/Delete/" + id, "/Student/Answer/Delete/" + id, new()).Headers.Location.OriginalString);
        Assert.DoesNotContain("先进后出", site.Get("/Student/Check/Reply"));
    }

    [Fact]
    public void AnotherStudentCannotEditOrDeleteMyQuestionOrAnswer()
    {
        // The first Site is not kept; only its student id is needed, as the owner of the seeded
        // rows.
        LoggedIn(out var stuId);
        var other = LoggedIn(out _);
        var headline = Site.NewId();
        Site.Sql("insert into T_Question (Headline, Q_Content, Uploader) values ($0, '什么是栈?', $1)", headline, stuId);
        var qid = Site.Sql("select id from T_Question where Headline = $0", headline);
        Site.Sql("insert into T_Answer (Q_id, A_Content, Uploader) values ($0, '后进先出', $1)", qid, stuId);
        var aid = Site.Sql("select id from T_Answer where Q_id = $0", qid);

        // Each edit or delete by another student must get a 404 and leave the rows unchanged, even
        // though the edit forms send the real owner's id as Uploader.
        Assert.Equal(404, (int)other.Post("/Student/Question/Edit/" + qid, "/Student/Question/Edit/" + qid, new() { ["id"] = qid, ["Headline"] = "改", ["Uploader"] = stuId }, ok: false).StatusCode);
        Assert.Equal(404, (int)other.Post("/Student/Answer/Edit/" + aid, "/Student/Answer/Edit/" + aid, new() { ["id"] = aid, ["Q_id"] = qid, ["A_Content"] = "改", ["Uploader"] = stuId }, ok: false).StatusCode);
        Assert.Equal(404, (int)other.Post("/Student/Answer/Delete/" + aid, "/Student/Answer/Delete/" + aid, new(), ok: false).StatusCode);
        Assert.Equal(404, (int)other.Post("/Student/Question/Delete/" + qid, "/Student/Question/Delete/" + qid, new(), ok: false).StatusCode);
        // With no session at all, the delete redirects to the student login instead of returning
        // 404.
        Assert.StartsWith("/Student/Home/StudentLogin", new Site().Post("/Student/Answer/Delete/" + aid, "/Student/Answer/Delete/" + aid, new()).Headers.Location.OriginalString);

        // The || concatenation checks the headline and the owner in one query, for example
        // "<headline>|<stuId>".
        Assert.Equal(headline + "|" + stuId, Site.Sql("select Headline || '|' || Uploader from T_Question where id = $0", qid));
        Assert.Equal("后进先出|" + stuId, Site.Sql("select A_Content || '|' || Uploader from T_Answer where id = $0", aid));
    }
}
