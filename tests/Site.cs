/*
 * These helpers drive the running site over HTTP and read or seed its SQLite database directly.
 * Redirects are not followed automatically, so tests can check Location headers; Get follows them
 * itself. Post first loads the page holding the form to pick up its anti-forgery token.
 */
using Microsoft.Data.Sqlite;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 一个用户的浏览器: 带 cookie 的 HttpClient, 对 test.sh 启动的站点发请求
public class Site
{
    public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    /// <summary>
    /// Without SITE_ROOT, the path is src found four folders above the current directory.
    /// </summary>
    public static readonly string Root = Environment.GetEnvironmentVariable("SITE_ROOT") ?? Path.GetFullPath("../../../../src");
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };

    /// <summary>
    /// Returns the first 8 hex digits of a new GUID; tests use it for ids and headlines so their
    /// rows differ from those of earlier runs.
    /// </summary>
    public static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 8);

    // ok: 要求成功 (状态码小于 400)
    public HttpResponseMessage Send(string path, HttpContent form = null, bool ok = true)
    {
        var res = http.SendAsync(new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, path) { Content = form }).Result;
        // With ok set to false, any status passes, so tests can check 4xx responses; a failure
        // message includes the response body.
        Assert.True(!ok || (int)res.StatusCode < 400, path + ": " + (int)res.StatusCode + " " + Text(res));
        return res;
    }

    public static string Text(HttpResponseMessage res) => res.Content.ReadAsStringAsync().Result;

    // 打开一页, 跟随重定向, 返回最后一页的 HTML
    public string Get(string path)
    {
        var res = Send(path);
        // Recurses on each Location header, and each hop is a GET checked by Send; only the last
        // page's HTML is decoded, so entities compare as plain text.
        return res.Headers.Location != null ? Get(res.Headers.Location.OriginalString) : WebUtility.HtmlDecode(Text(res));
    }

    // 打开表单所在的页, 取它的防伪标记, 把字段提交到 action (文件字段: 名字 -> (文件名, 内容))
    public HttpResponseMessage Post(string page, string action, Dictionary<string, string> fields, Dictionary<string, (string, byte[])> files = null, bool ok = true)
    {
        // The token is added to the caller's dictionary. If the page has no matching hidden input,
        // the fields are sent without a token.
        var token = Regex.Match(Get(page), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
        if (token.Success) fields["__RequestVerificationToken"] = token.Groups[1].Value;
        if (files == null) return Send(action, new FormUrlEncodedContent(fields), ok);
        var form = new MultipartFormDataContent();
        foreach (var f in fields) form.Add(new StringContent(f.Value), f.Key);
        foreach (var f in files) form.Add(new ByteArrayContent(f.Value.Item2), f.Key, f.Value.Item1);
        return Send(action, form, ok);
    }

    // 直接执行 SQL (测试数据), 值作为参数 $0, $1...; 返回第一行第一列
    public static string Sql(string sql, params object[] values)
    {
        using var db = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data", "teaching.db"));
        db.Open();
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        // Values bind by position as $0, $1 and so on. ExecuteScalar's null for no rows, or a
        // DBNull, becomes an empty string through Convert.ToString.
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$" + i, values[i]);
        return Convert.ToString(cmd.ExecuteScalar());
    }
}
