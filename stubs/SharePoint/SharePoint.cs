// A stand-in for SharePoint's server object model, not the real library: it reads the web application's
// site collections, webs and rights from a farm file instead of a content database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    [Flags]
    public enum SPBasePermissions { ViewPages = 1, Open = 2 }

    public static class SPSecurity
    {
        public static void RunWithElevatedPrivileges(Action code) { code(); }
    }

    public class SPUser
    {
        public string LoginName { get; internal set; }
    }

    public class SPContext
    {
        internal static XElement Farm;
        internal static string Login;
        public static SPContext Current { get; private set; }

        /// <summary>Called by the host: the farm file to read and the login that the page runs as.</summary>
        public static void Start(string farmFile, string login)
        {
            Farm = XElement.Load(farmFile);
            Login = login;
            Current = new SPContext();
        }

        public SPWeb Web => new SPSite(Farm.Element("site")).RootWeb;
    }

    public class SPSite : IDisposable
    {
        readonly XElement site;
        readonly string url;

        internal SPSite(XElement site) { this.site = site; url = (string)site.Attribute("url"); }

        public SPSite(string url) : this(SPContext.Farm.Elements("site").Where(s => url.StartsWith((string)s.Attribute("url"))).OrderByDescending(s => ((string)s.Attribute("url")).Length).First())
        {
            this.url = url;
        }

        public string Url => (string)site.Attribute("url");
        public SPWeb RootWeb => new SPWeb(this, site);
        public SPWeb OpenWeb() => new SPWeb(this, site.DescendantsAndSelf().First(w => (string)w.Attribute("url") == url));
        public SPWebApplication WebApplication => new SPWebApplication();
        public void Dispose() { }
    }

    public class SPWeb : IDisposable
    {
        readonly XElement web;

        internal SPWeb(SPSite site, XElement web) { Site = site; this.web = web; }

        public SPSite Site { get; }
        public SPUser CurrentUser => new SPUser { LoginName = SPContext.Login };
        public IEnumerable<SPWeb> Webs => web.Elements("web").Select(w => new SPWeb(Site, w));
        public string Title => (string)web.Attribute("title");
        public string Url => (string)web.Attribute("url");
        public string ServerRelativeUrl => new Uri(Url).AbsolutePath;

        public bool DoesUserHavePermissions(string login, SPBasePermissions permissions) =>
            web.Elements("allow").Any(a => (string)a.Attribute("login") == login
                && ((SPBasePermissions)Enum.Parse(typeof(SPBasePermissions), (string)a.Attribute("rights"))).HasFlag(permissions));

        public void Dispose() { }
    }
}

namespace Microsoft.SharePoint.Administration
{
    public class SPWebApplication
    {
        public SPSiteCollection Sites => new SPSiteCollection(SPContext.Farm.Elements("site").Select(s => new SPSite(s)));
    }

    public class SPSiteCollection : List<SPSite>
    {
        internal SPSiteCollection(IEnumerable<SPSite> sites) : base(sites) { }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    /// <summary>Based on Panel: Mono's own WebPart does not render its child controls outside a zone.</summary>
    public class WebPart : System.Web.UI.WebControls.Panel { }
}

namespace Microsoft.SharePoint.WebControls
{
    // Both of the web part's files import this namespace; they use nothing from it.
    internal class Imported { }
}
