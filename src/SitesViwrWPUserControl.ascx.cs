/*
 * Shows a tree of the site collections and subsites in the current web application that the
 * current user may view. Page_Load builds it once per first request through BuildSiteTree, which
 * walks every site collection under elevated privileges and hands each child web to the recursive
 * AddNodes. UserHasPerm and AddNodes both test the ViewPages right against the login name of the
 * user in the current context. When no top-level node is added, the tree panel is hidden and the
 * error label shows instead.
 */
using System;
using System.Resources;
using System.Security.Principal;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint.Administration;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace TreeSitesViwr.SitesViwrWP
{
    public partial class SitesViwrWPUserControl : UserControl
    {
        public SitesViwrWP WebPart { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Nodes are built only on the first request, so postbacks do not walk the farm again.
            if (!IsPostBack)
            {
                BuildSiteTree();
            }
            // Runs on every load, so each request shows the tree collapsed.
            SiteTV.CollapseAllNodes();
        }
        private void BuildSiteTree()
        {
            // CountSites only serves to skip the first site collection enumerated; CountNodes
            // counts top-level nodes added.
            int CountSites = 0;
            int CountNodes = 0;
            SPWebApplication TSWebApp = SPContext.Current.Web.Site.WebApplication;

            SPSiteCollection TScoll = TSWebApp.Sites;

            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                try
                {
                    foreach (SPSite TSite in TScoll)
                    {
                        try
                        {
                            // The first site collection enumerated gets no node, and none of its
                            // webs are listed.
                            if (CountSites != 0)
                            {
                                UserHasPerm(TSite.Url);
                                // The node's value and link are the site URL; "_blank" opens it in
                                // a new window.
                                RadTreeNode Pnode = new RadTreeNode(TSite.RootWeb.Title,TSite.Url);
                                Pnode.NavigateUrl = TSite.Url;
                                Pnode.Target = "_blank";

                                // Subsites are attached to Pnode even when it is not added here,
                                // so they show only under a root the user may view.
                                if (UserHasPerm(TSite.Url))
                                {
                                    SiteTV.Nodes.Add(Pnode);
                                    CountNodes++;
                                }

                                // OpenWeb on the site gives its root web, whose Webs are the first
                                // level of subsites.
                                using (SPWeb web = TSite.OpenWeb())
                                {
                                    try
                                    {
                                        foreach (SPWeb childWeb in web.Webs)
                                        {
                                            
                                            if(UserHasPerm(childWeb.Url))
                                            {
                                                try
                                                {
                                                    // Each visible child web is disposed after its whole
                                                    // subtree is built; hidden ones are disposed at once
                                                    // below.
                                                    using (childWeb)
                                                    {
                                                        AddNodes(childWeb, Pnode.Nodes);
                                                    }
                                                }
                                                catch
                                                {
                                                    throw;
                                                }
                                            }
                                            else
                                            {
                                                childWeb.Dispose();
                                            }


                                        }
                                    }
                                    catch
                                    {
                                        // A failure while listing subsites moves on to the next
                                        // site collection; the finally block still disposes TSite.
                                        continue;
                                    }
                                }
                                
                                
                   
                               
                            }
                            CountSites++;

                        }
                        catch { }
                        finally { TSite.Dispose(); }

                    }

                    // A tree with no node hides the tree panel and shows the localized "NoSites"
                    // resource text instead.
                    if (CountNodes == 0)
                    {
                        WPpnl.Visible = false;
                        lblError.Visible = true;
                        lblError.Text = HttpContext.GetGlobalResourceObject("SitesViwrRes", "NoSites").ToString();
                    }

                }
                catch
                {
                    throw;
                }
            }); 
        }

        /// <summary>
        /// Opens its own SPSite and web from the URL and disposes both before returning the
        /// ViewPages result.
        /// </summary>
        private bool UserHasPerm(string SiteUrl)
        {
            using (SPSite TargetSite = new SPSite(SiteUrl))
            using (SPWeb TargetWeb = TargetSite.OpenWeb())
            {
                return TargetWeb.DoesUserHavePermissions(SPContext.Current.Web.CurrentUser.LoginName,SPBasePermissions.ViewPages);
            }
                
        }

        /// <summary>
        /// Depth first: adds a node for web, then recurses into each child the user may view,
        /// nesting it under that node.
        /// </summary>
        private void AddNodes(SPWeb web, RadTreeNodeCollection nodes)
        {
            // Unlike top-level nodes, value and link here are server-relative URLs.
            RadTreeNode LowerNode = new RadTreeNode(web.Title, web.ServerRelativeUrl);
            LowerNode.NavigateUrl = web.ServerRelativeUrl;
            LowerNode.Target = "_blank";
            nodes.Add(LowerNode);

            foreach (SPWeb childWeb in web.Webs)
            {

                if (childWeb.DoesUserHavePermissions(SPContext.Current.Web.CurrentUser.LoginName, SPBasePermissions.ViewPages))
                {
                    try
                    {
                        using (childWeb)
                        {
                            AddNodes(childWeb, LowerNode.Nodes);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    childWeb.Dispose();
                }

            }
        }
    }
}
