/*
 * Starts the example site once for the whole test class and waits for it to answer. The tests then
 * check over HTTP that pages and panels follow each user's permissions. Each request signs in on a
 * client of its own, so users never share a cookie. The site process is stopped when the fixture
 * is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Serves the example site the way the README starts it, and stops it when the tests end.
public class Site : IDisposable
{
    readonly Process run = Process.Start(new ProcessStartInfo("bash",
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/run")) { UseShellExecute = false });

    public Site()
    {
        // Polls the login page once a second for up to about two minutes, and gives up early if
        // the script has exited.
        for (int i = 0; Get(null, "Login.aspx").StatusCode != HttpStatusCode.OK; i++)
        {
            if (i == 120 || run.HasExited) throw new Exception("the example site did not start");
            Thread.Sleep(1000);
        }
    }

    // Signs in the name given, if any, on a client of its own, then asks for the page.
    public HttpResponseMessage Get(string name, string page)
    {
        // Redirects are not followed, so tests see the 302 to the login page. The handler keeps
        // the sign-in cookie for the GET that follows.
        var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        try
        {
            if (name != null)
                client.PostAsync("Login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { { "name", name } })).Wait();
            return client.GetAsync(page).Result;
        }
        catch (AggregateException)
        {
            // A refused connection while the site is still starting ends up here, and the 503
            // keeps the start-up loop waiting.
            return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
        }
    }

    public string Text(string name, string page)
    {
        return Get(name, page).Content.ReadAsStringAsync().Result;
    }

    public void Dispose()
    {
        // Sends SIGTERM to the script's process, then waits for it to end.
        Process.Start("kill", "-TERM " + run.Id).WaitForExit();
        run.WaitForExit();
    }
}

public class SiteTests : IClassFixture<Site>
{
    readonly Site site;

    public SiteTests(Site site)
    {
        this.site = site;
    }

    [Fact]
    public async Task PageGuardLetsInOnlyUsersWithThePagePermission()
    {
        foreach (string name in new[] { null, "carol" })
        {
            HttpResponseMessage response = site.Get(name, "Reports.aspx");
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Contains("/Login.aspx", response.Headers.Location.ToString());
        }
        HttpResponseMessage alice = site.Get("alice", "Reports.aspx");
        Assert.Equal(HttpStatusCode.OK, alice.StatusCode);
        Assert.Contains("Reports for alice", await alice.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.Forbidden, site.Get("bob", "Reports.aspx").StatusCode);
    }

    [Fact]
    public void PermitPanelHidesOrDisablesContentsWithoutThePermission()
    {
        Assert.Contains("Reports panel", site.Text("alice", "Default.aspx"));
        string bob = site.Text("bob", "Default.aspx");
        Assert.DoesNotContain("Reports panel", bob);
        // Bob still gets the Audit button in an enabled state, while carol's is rendered disabled.
        Assert.Contains("value=\"Audit\" />", bob);
        Assert.Contains("value=\"Audit\" disabled=\"disabled\" />", site.Text("carol", "Default.aspx"));
    }
}
