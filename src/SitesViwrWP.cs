using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI.WebControls;
using System.Security.Principal;
namespace TreeSitesViwr.SitesViwrWP
{
    /// <summary>
    /// Defines the SitesViwrWP class.
    /// </summary>
    [ToolboxItem(false)]
    public class SitesViwrWP : Microsoft.SharePoint.WebPartPages.WebPart
    {
        // The visual web part control that is the substance of this web part
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/TreeSitesViwr/SitesViwrWP/SitesViwrWPUserControl.ascx";
        /// <summary>
        /// Create all your controls here for rendering.
        /// Try to avoid using the RenderWebPart() method.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Loads the tree user control from the control templates path; the tree and its notice
            // label live in that control, so this web part only hosts it.
            Control TreeControl = Page.LoadControl(_ascxPath);
            Controls.Add(TreeControl);
        }
    }
}
