/*
 * Tests how permission lists are cached in the session. Each test hooks in a counting handler and
 * asks twice in a fresh request. The result and the call count show whether the second ask reached
 * the handler.
 */
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using Utils.UIPermission;
using Xunit;

public class PermissionRuleTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the count and the answer start over every
    /// time.
    /// </summary>
    int calls;
    string[] answer = { "Reports" };

    string[] Query()
    {
        calls++;
        return answer;
    }

    // Signs the user in (an empty name is signed out) with an empty session, then asks twice.
    string[] GetTwiceAs(string name)
    {
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
        HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(name), null);
        SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("id",
            new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        UIPermissions.QueryPermissions += Query;
        try
        {
            // The first ask may fill the session, and the second shows whether the list was kept.
            UIPermissions.GetPermissions();
            return UIPermissions.GetPermissions();
        }
        finally
        {
            // The event is static, so the handler is removed even when an ask throws.
            UIPermissions.QueryPermissions -= Query;
        }
    }

    [Fact]
    public void SignedOutUserGetsNullWithoutAskingTheHandler()
    {
        Assert.Null(GetTwiceAs(""));
        Assert.Equal(0, calls);
    }

    [Fact]
    public void ListFromTheHandlerIsKeptInTheSession()
    {
        Assert.Equal(answer, GetTwiceAs("alice"));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void NullFromTheHandlerIsNotKept()
    {
        answer = null;
        Assert.Null(GetTwiceAs("alice"));
        Assert.Equal(2, calls);
    }
}
