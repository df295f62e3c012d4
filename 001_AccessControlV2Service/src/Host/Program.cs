/*
 * Hosts Ac_AccessControlService with WCF from the App.config settings, then serves a single page
 * over HttpListener on the GetRequestUrl prefix, running GetRequest inside this process. The main
 * thread accepts requests forever and hands each one to the thread pool. There ServePage wraps the
 * request in a System.Web HttpContext that writes into a string, then replies with that text or
 * with a 500 carrying the exception.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Web;

namespace AccessControl_V2_Service
{
    /// <summary>
    /// Start program in place of IIS: opens the service on net.tcp (duplex) from App.config, serves the
    /// GetRequest page over HTTP in the same process (so the page reaches the connected sessions) and keeps running.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(Ac_AccessControlService));
            // Added before Open because the host reads its description when it opens.
            host.Description.Behaviors.Add(new RemoteEndpointBehavior());
            host.Open();
            string pageUrl = ConfigurationManager.AppSettings["GetRequestUrl"];
            HttpListener listener = new HttpListener();
            // HttpListener requires the prefix to end with "/"; a missing or malformed setting
            // throws here, after the service host is already open.
            listener.Prefixes.Add(pageUrl);
            listener.Start();
            Console.WriteLine("GetRequest page on " + pageUrl);
            foreach (var endpoint in host.Description.Endpoints)
                Console.WriteLine("Ac_AccessControlService listening on " + endpoint.Address);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // The pool thread lets the loop return to GetContext at once, so a slow page does
                // not hold up the next request.
                ThreadPool.QueueUserWorkItem(_ => ServePage(context));
            }
        }

        private static void ServePage(HttpListenerContext context)
        {
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    Uri url = context.Request.Url;
                    HttpContext page = new HttpContext(new HttpRequest("GetRequest.aspx", url.ToString(), url.Query.TrimStart('?')), new HttpResponse(writer));
                    new GetRequest().ProcessRequest(page);
                    Reply(context, 200, writer.ToString());
                }
            }
            catch (Exception ex)
            {
                // If even the error reply fails, for instance because the response was already
                // closed, the connection is aborted.
                try { Reply(context, 500, ex.ToString()); }
                catch (Exception) { context.Response.Abort(); }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
