// Stand-in for the Nancy web framework and its self host (Nancy, Nancy.Hosting.Self), which the
// package registry here does not serve. It holds only what nancyCom uses: modules with GET and
// POST routes, the request body, the After pipeline and response headers, served over
// System.Net.HttpListener. A route's string is a 200 text/html reply, an unknown route a 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Nancy
{
    public class RequestStream : MemoryStream
    {
        public RequestStream(byte[] contents) : base(contents) { }
    }

    public class Request
    {
        public RequestStream Body { get; internal set; }
    }

    public class Response
    {
        public int StatusCode = 200;
        public string Contents = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public Response WithHeader(string header, string value)
        {
            Headers[header] = value;
            return this;
        }
    }

    public class NancyContext
    {
        public Request Request;
        public Response Response;
    }

    public class AfterPipeline
    {
        internal readonly List<Action<NancyContext>> Items = new List<Action<NancyContext>>();

        public void AddItemToEndOfPipeline(Action<NancyContext> item)
        {
            Items.Add(item);
        }
    }

    public class RouteBuilder
    {
        internal readonly Dictionary<string, Func<object, object>> Routes = new Dictionary<string, Func<object, object>>(StringComparer.OrdinalIgnoreCase);

        public Func<object, object> this[string path]
        {
            set { Routes[path] = value; }
        }
    }

    public abstract class NancyModule
    {
        public RouteBuilder Get = new RouteBuilder();
        public RouteBuilder Post = new RouteBuilder();
        public AfterPipeline After = new AfterPipeline();
        public Request Request { get; internal set; }
    }

    /// <summary>
    /// Finds the NancyModule classes in the loaded assemblies that reference Nancy.
    /// </summary>
    public class DefaultNancyBootstrapper
    {
        internal Type[] ModuleTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Nancy"))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsSubclassOf(typeof(NancyModule)) && !t.IsAbstract)
                .ToArray();
        }

        /// <summary>
        /// Runs one request: a new instance of each module, the matching route (a trailing slash
        /// is ignored), then every module's After items.
        /// </summary>
        internal NancyContext Handle(Type[] moduleTypes, string method, string path, byte[] body)
        {
            var context = new NancyContext { Request = new Request { Body = new RequestStream(body) }, Response = new Response { StatusCode = 404 } };
            if (path.Length > 1)
            {
                path = path.TrimEnd('/');
            }
            var modules = moduleTypes.Select(t => (NancyModule)Activator.CreateInstance(t)).ToList();
            foreach (var module in modules)
            {
                Func<object, object> route;
                var routes = method == "POST" ? module.Post : method == "GET" ? module.Get : new RouteBuilder();
                if (routes.Routes.TryGetValue(path, out route))
                {
                    module.Request = context.Request;
                    // Nancy passes a route a dynamic dictionary of captured path parameters, but
                    // this stub passes a bare object and matches only exact paths, so a template
                    // such as {id} is never filled.
                    context.Response = new Response { Contents = Convert.ToString(route(new object())) };
                    break;
                }
            }
            // Every module's After items run here, even on a 404 or when another module answered;
            // in Nancy a module's After hook runs only for requests handled by that module's own
            // routes.
            foreach (var item in modules.SelectMany(m => m.After.Items))
            {
                item(context);
            }
            return context;
        }
    }
}

namespace Nancy.Hosting.Self
{
    public class UrlReservations
    {
        /// <summary>Kept for the caller; HttpListener here needs no URL reservation.</summary>
        public bool CreateAutomatically { get; set; }
    }

    public class HostConfiguration
    {
        public UrlReservations UrlReservations { get; set; }
    }

    public class NancyHost
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly DefaultNancyBootstrapper bootstrapper;
        private Type[] moduleTypes;

        public NancyHost(Uri baseUri, DefaultNancyBootstrapper bootstrapper, HostConfiguration configuration)
        {
            this.bootstrapper = bootstrapper;
            listener.Prefixes.Add(baseUri.GetLeftPart(UriPartial.Authority) + "/");
        }

        public void Start()
        {
            moduleTypes = bootstrapper.ModuleTypes();
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Reply(context));
            }
        }

        private void Reply(HttpListenerContext http)
        {
            var body = new MemoryStream();
            http.Request.InputStream.CopyTo(body);
            NancyContext context;
            try
            {
                context = bootstrapper.Handle(moduleTypes, http.Request.HttpMethod, http.Request.Url.AbsolutePath, body.ToArray());
            }
            catch (Exception e)
            {
                context = new NancyContext { Response = new Response { StatusCode = 500, Contents = e.Message } };
            }
            byte[] contents = Encoding.UTF8.GetBytes(context.Response.Contents);
            http.Response.StatusCode = context.Response.StatusCode;
            http.Response.ContentType = "text/html";
            foreach (var header in context.Response.Headers)
            {
                http.Response.AddHeader(header.Key, header.Value);
            }
            http.Response.ContentLength64 = contents.Length;
            http.Response.OutputStream.Write(contents, 0, contents.Length);
            http.Response.Close();
        }
    }
}
