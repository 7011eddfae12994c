/*
 * These tests write the farm XML to a temporary file and start the SharePointHost under mono on a
 * free loopback port as one login. They then download the web part's page and check which links it
 * holds. Page waits for the host's first console line before requesting the page and always kills
 * the host when done.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class SiteTreeTests
{
    /// <summary>
    /// Login a may view Sub and Deep but only Open OpenOnly and has no right on Hid. Login b may
    /// view collections One and Two but none of their webs. Login c may view Home and X.
    /// </summary>
    const string Farm = @"<farm>
<site url='http://t.test' title='Home'><allow login='a' rights='ViewPages'/><allow login='c' rights='ViewPages'/></site>
<site url='http://t.test/sites/one' title='One'><allow login='a' rights='ViewPages'/><allow login='b' rights='ViewPages'/>
  <web url='http://t.test/sites/one/sub' title='Sub'><allow login='a' rights='ViewPages'/>
    <web url='http://t.test/sites/one/sub/deep' title='Deep'><allow login='a' rights='ViewPages'/></web>
    <web url='http://t.test/sites/one/sub/open' title='OpenOnly'><allow login='a' rights='Open'/></web>
  </web>
  <web url='http://t.test/sites/one/hid' title='Hid'/>
</site>
<site url='http://t.test/sites/two' title='Two'><allow login='b' rights='ViewPages'/>
  <web url='http://t.test/sites/two/x' title='X'><allow login='a' rights='ViewPages'/><allow login='c' rights='ViewPages'/></web>
</site>
</farm>";
    const string NoSites = "no sites that you can view";

    /// <summary>Starts the host on the farm above as the login and returns the web part's page.</summary>
    static string Page(string login)
    {
        string farm = Path.GetTempFileName();
        File.WriteAllText(farm, Farm);
        // Port 0 lets the system choose a free port, and stopping the listener releases it so the
        // host can bind it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SharePointHost/web/bin/SharePointHost.exe");
        // The login and port are passed unquoted, so they must not contain spaces.
        var start = new ProcessStartInfo("mono", $"\"{exe}\" \"{farm}\" {login} {port}") { RedirectStandardOutput = true, UseShellExecute = false };
        using (Process host = Process.Start(start))
        {
            try
            {
                // The host prints its "Serving" line only after its listener has started, so this
                // read blocks until requests can be accepted.
                host.StandardOutput.ReadLine();
                return new WebClient().DownloadString($"http://127.0.0.1:{port}/");
            }
            finally { host.Kill(); }
        }
    }

    [Fact]
    public void TreeLinksTheSitesThatTheLoginMayView()
    {
        string page = Page("a");
        Assert.Contains("href=\"http://t.test/sites/one\" target=\"_blank\"", page);
        // Webs below a collection link by server-relative path, while the collection itself links
        // by its full URL.
        Assert.Contains("href=\"/sites/one/sub\" target=\"_blank\"", page);
        Assert.Contains("href=\"/sites/one/sub/deep\" target=\"_blank\"", page);
        Assert.DoesNotContain("href=\"http://t.test\"", page);
        Assert.DoesNotContain("/sites/one/sub/open", page);
        Assert.DoesNotContain("/sites/one/hid", page);
        Assert.DoesNotContain("/sites/two", page);
        // No details element is open, so the tree was rendered after CollapseAllNodes.
        Assert.DoesNotContain("<details open", page);
    }

    [Fact]
    public void NoSitesShowsOnlyWhenTheTreeHoldsNoNode()
    {
        string collectionsOnly = Page("b");
        Assert.Contains("href=\"http://t.test/sites/two\" target=\"_blank\"", collectionsOnly);
        Assert.DoesNotContain(NoSites, collectionsOnly);
        string none = Page("c");
        Assert.Contains(NoSites, none);
        Assert.DoesNotContain("WPpnl", none);
    }
}
