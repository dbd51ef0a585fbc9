/*
 * An anonymous request to each area's main page must get a 302 whose Location begins with that
 * area's login path.
 */
using Xunit;

public class RoutingTests
{
    [Theory]
    [InlineData("/Admin/Course", "/Admin/Home/AdminLogin")]
    [InlineData("/Teacher/Notice", "/Teacher/Home/TeacherLogin")]
    [InlineData("/Student/Notice", "/Student/Home/StudentLogin")]
    public void WithoutSessionEachAreaRedirectsToItsLogin(string page, string login)
    {
        var res = new Site().Send(page);
        Assert.Equal(302, (int)res.StatusCode);
        Assert.StartsWith(login, res.Headers.Location.OriginalString);
    }
}
