namespace TreeSitesViwr.SitesViwrWP
{
    public partial class SitesViwrWPUserControl
    {
        protected global::System.Web.UI.UpdatePanel MainUpdatePnl;

        protected global::System.Web.UI.WebControls.Panel WPpnl;

        protected global::System.Web.UI.WebControls.Label Title;

        protected global::Telerik.Web.UI.RadTreeView SiteTV;

        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
