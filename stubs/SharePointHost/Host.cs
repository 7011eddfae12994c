// A stand-in for SharePoint's web front end, not SharePoint: it serves the page that holds the SitesViwrWP
// web part at http://127.0.0.1:<port>/, as one login, with the site collections of a farm file.
// Usage: mono SharePointHost.exe <farm file> <login> <port>
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;
using Microsoft.SharePoint;

namespace SharePointHost
{
    public class Host : MarshalByRefObject
    {
        static void Main(string[] args)
        {
            string webRoot = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Host).Assembly.Location));
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", webRoot);
            host.Serve(Path.GetFullPath(args[0]), args[1], args[2]);
        }

        public override object InitializeLifetimeService() => null;

        /// <summary>Runs in the web root's application domain, where the page runs.</summary>
        public void Serve(string farmFile, string login, string port)
        {
            SPContext.Start(farmFile, login);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving http://127.0.0.1:{0}/ as {1}", port, login);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string page = context.Request.Url.AbsolutePath.Substring(1);
                using (var writer = new StreamWriter(context.Response.OutputStream))
                    HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page == "" ? "default.aspx" : page, context.Request.Url.Query.TrimStart('?'), writer));
            }
        }
    }
}
