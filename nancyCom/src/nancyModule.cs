/*
 * Hosts a small HTTP interface. POST /InterfazDispositivos reads the raw body, logs it and
 * upper-cases it. It then passes it to ProcesaComando.escuchaComando under a shared lock and
 * returns that method's string as the response. GET /Version returns a fixed version string and
 * GET / returns a status HTML page. Every response from these routes gets permissive CORS headers.
 */
using FiscalesDTO;
using Nancy;
using System;
using System.Text;
using System.Xml.Serialization;


namespace nancyCom
{
    public class nancyModule : NancyModule
    {
        // Los pedidos comparten C:\TSSQL\CFiscal_request.xml y la impresora: se procesan de a uno.
        private static readonly object comandoEnCurso = new object();

        public nancyModule() : base()
        {
            Post["/InterfazDispositivos"] = _ =>
            {
                Console.WriteLine("POST a InterfazDispositivos");
                RequestStream body = this.Request.Body;
                int length = (int)body.Length;

                byte[] buffer = new byte[length];
                body.Read(buffer, 0, length);

                // Encoding.Default decodes the bytes with the platform's default code page.
                string data = Encoding.Default.GetString(buffer);

                // Each request is logged as its text followed by a separator line in the same
                // daily file, and a false return from WriteLog is ignored.
                WriteLogFile.WriteLog("mensajeLog.log", data.ToString());
                WriteLogFile.WriteLog("mensajeLog.log", "----------------");
                ProcesaComando procesarComando = new ProcesaComando();
                string resultado = "";
                // The lock object is static, so it is shared by every instance of the module.
                lock (comandoEnCurso)
                {
                    resultado = procesarComando.escuchaComando(data.ToUpper());
                }
                
                Console.WriteLine(resultado);

                return resultado;
            };

            Get["/Version"] = _ =>
            {
                Console.WriteLine("GET a Version");
                return "2.1.0";
            };

            Get["/"] = _ =>
            {
                Console.WriteLine("GET a Raiz");
                string resultado = "<html>" +
                    "<title> Interfaz Disposivos Zeus -Hasar Generacion 2</title> <body> <center>" +
                    "<h2> Interfaz de Dispositivos funcionando correctamente... </h1> </center>" +
                    "<center> <img src = \"https://img.example/landing/img/3iso-zeus.svg \">" +
                    " </center></body > </html > ";
                return resultado;
            };

            // Placed at the end of the After pipeline, these headers are added to the responses of
            // all three routes.
            this.After.AddItemToEndOfPipeline(ctx => ctx.Response.WithHeader("Access-Control-Allow-Origin", "*")
            .WithHeader("Access-Control-Allow-Methods", "POST,GET")
            .WithHeader("Access-Control-Allow-Headers", "Accept, Origin, Content-type"));

        }
    }



}
