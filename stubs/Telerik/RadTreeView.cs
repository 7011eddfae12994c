// Stands in for Telerik's RadTreeView, not the real control: it renders the nodes as nested lists of
// links; a node with children is an HTML details element, open until CollapseAllNodes() is called.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Telerik.Web.UI
{
    public class RadTreeNodeCollection : List<RadTreeNode> { }

    public class RadTreeNode
    {
        /// <summary>
        /// The value argument is dropped and this stub has no Value property, whereas Telerik's
        /// RadTreeNode keeps the value as its Value.
        /// </summary>
        public RadTreeNode(string text, string value) { Text = text; }

        public string Text { get; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public RadTreeNodeCollection Nodes { get; } = new RadTreeNodeCollection();
    }

    public class RadTreeView : Control
    {
        bool collapsed;

        public RadTreeNodeCollection Nodes { get; } = new RadTreeNodeCollection();

        public void CollapseAllNodes() { collapsed = true; }

        protected override void Render(HtmlTextWriter writer) { Render(writer, Nodes); }

        void Render(HtmlTextWriter writer, RadTreeNodeCollection nodes)
        {
            writer.Write("<ul>");
            foreach (RadTreeNode node in nodes)
            {
                string link = string.Format("<a href=\"{0}\" target=\"{1}\">{2}</a>", HttpUtility.HtmlAttributeEncode(node.NavigateUrl),
                    HttpUtility.HtmlAttributeEncode(node.Target), HttpUtility.HtmlEncode(node.Text));
                if (node.Nodes.Count == 0)
                {
                    writer.Write("<li>" + link + "</li>");
                    continue;
                }
                writer.Write("<li><details{0}><summary>{1}</summary>", collapsed ? "" : " open", link);
                Render(writer, node.Nodes);
                writer.Write("</details></li>");
            }
            writer.Write("</ul>");
        }
    }
}
