using System;
using Nancy.Hosting.Self;
using Nancy;

namespace nancyCom
{
    public class Program
    {
            NancyHost host = null;

        
        public string tipoFiscal = "H";
        
        static void Main(string[] args)
        {
            Program p = new Program();
            p.start();
            // Sirve hasta que el usuario pulse Enter; sin consola, hasta que se termine el proceso.
            while (Console.ReadLine() == null) System.Threading.Thread.Sleep(1000);
            p.stop();
        }

        public void start()
        {

            var hostConfigs = new HostConfiguration()
            {
                UrlReservations = new UrlReservations() { CreateAutomatically = true }
            };

            // Loopback only, so other machines cannot reach it; HttpListener serves https only
            // where a certificate is bound to this port.
            var uri = new Uri("https://127.0.0.1:8998");
            
            host = new NancyHost(uri, new DefaultNancyBootstrapper(), hostConfigs);
            host.Start();
         

        }

        public void stop()
        {
            host.Stop();
        }

    }
}
