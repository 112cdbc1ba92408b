/*
 * Runs the service in-process for the tests and gives them helpers to reach it. xUnit creates one
 * Servicio for the whole "Servicio" collection. The constructor writes the ini before starting the
 * program, and Dispose stops the program after the collection's last test. Comando wraps a command
 * in the FiscalCmdDTO envelope and posts it, while Respuesta builds the envelope the service sends
 * back, so tests can compare whole replies. Cabecera, Item and Comprobante build the XML of a
 * COMPROBANTE command piece by piece. Test parallelization is off for the assembly, so collections
 * never use the port or the ini at the same time.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the service as the program does (nancyCom.Program.start) for the tests of the
    /// "Servicio" collection, with C:\TSSQL where the program looks for it.
    /// </summary>
    public class Servicio : IDisposable
    {
        public const string Url = "https://127.0.0.1:8998";
        /// <summary>
        /// Prefix put before the envelope and item element names, so every tag carries the full
        /// type name.
        /// </summary>
        const string Dto = "com.midetia.zeus.web.ui.vaadin.dto.";
        readonly nancyCom.Program programa = new nancyCom.Program();

        public Servicio()
        {
            ServicePointManager.ServerCertificateValidationCallback = (a, b, c, d) => true;
            // The ini has to exist before start, because the program reads it from C:\TSSQL.
            Ini("H");
            programa.start();
        }

        public void Dispose()
        {
            programa.stop();
        }

        /// <summary>Writes the ini in C:\TSSQL, with the folders the program writes to.</summary>
        public static void Ini(string tipoFiscal)
        {
            // CreateDirectory makes every missing folder on the path and does nothing if they
            // already exist.
            Directory.CreateDirectory(Path.Combine("C:", "TSSQL", "backup-logs"));
            // Written with \n line endings and a trailing newline.
            File.WriteAllText(@"C:\TSSQL\InterfazDispositivo.ini", "IP=127.0.0.1\nTipoFiscal=" + tipoFiscal + "\n");
        }

        public static string Get(string ruta, WebHeaderCollection cabeceras = null)
        {
            using (var respuesta = WebRequest.Create(Url + ruta).GetResponse())
            using (var lector = new StreamReader(respuesta.GetResponseStream()))
            {
                // Copies the response headers into the caller's collection when one is given; with
                // null they are dropped.
                cabeceras?.Add(respuesta.Headers);
                return lector.ReadToEnd();
            }
        }

        /// <summary>Posts a form body as the web client does.</summary>
        public static string Post(string cuerpo)
        {
            using (var cliente = new WebClient())
            {
                cliente.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return cliente.UploadString(Url + "/InterfazDispositivos", cuerpo);
            }
        }

        /// <summary>Posts a command: its XML wrapped in FiscalCmdDTO, URL-encoded into CMD=.</summary>
        public static string Comando(string xml)
        {
            // The XML sits in a form field, so characters such as '&', '=' and spaces must be
            // URL-encoded or they would be read as form syntax.
            return Post("CMD=" + WebUtility.UrlEncode("<" + Dto + "FiscalCmdDTO>" + xml + "</" + Dto + "FiscalCmdDTO>"));
        }

        public static string Respuesta(string cuerpo)
        {
            // Same envelope around the body, followed by a fixed timeout element; Respuesta(Ok) is
            // the OK response and result, then <timeout>10000</timeout>.
            return "<" + Dto + "FiscalCmdDTO>" + cuerpo + "<timeout>10000</timeout></" + Dto + "FiscalCmdDTO>";
        }

        public const string Ok = "<response>OK: Comprobante</response><result>success</result>";
        public const string Error = "<response>Error</response><result>error</result>";
        public const string ErrorEnvio = "<response>error al enviar comando.</response><result>error</result>";

        /// <summary>
        /// Opens &lt;parameters&gt; and writes a complete &lt;cabecera&gt;, with extra placed just
        /// before its closing tag; Cabecera("W", "B") gives tipdoc1 W, letra B, nrodoc 12345678 and
        /// tipiva C.
        /// </summary>
        public static string Cabecera(string tipdoc1, string letra, string nrodoc = "12345678", string tipiva = "C", string extra = "")
        {
            return "<cmdName>COMPROBANTE</cmdName><parameters><cabecera><tipdoc1>" + tipdoc1 + "</tipdoc1><letra>" + letra + "</letra><nombre>Ana Gomez</nombre><nrodoc>" + nrodoc
                + "</nrodoc><dominilio>San Martin 10</dominilio><tipiva>" + tipiva + "</tipiva><copias>2</copias><importetotal>250,5</importetotal>" + extra + "</cabecera>";
        }

        /// <summary>
        /// One DFiscalDTO line of the detail; impint is always 0 and extra goes after nota, inside
        /// the element.
        /// </summary>
        public static string Item(string descri, string cantid, string precio, string ivari = "21", string import = "0", string nota = "", string extra = "")
        {
            return "<" + Dto + "DFiscalDTO><descri>" + descri + "</descri><cantid>" + cantid + "</cantid><precio>" + precio + "</precio><ivari>" + ivari
                + "</ivari><impint>0</impint><import>" + import + "</import><nota>" + nota + "</nota>" + extra + "</" + Dto + "DFiscalDTO>";
        }

        /// <summary>
        /// Closes the &lt;parameters&gt; that Cabecera opened, so the first argument must be a
        /// Cabecera result; items are joined with no separator, and passing none gives an empty
        /// &lt;detalle&gt;.
        /// </summary>
        public static string Comprobante(string cabecera, params string[] items)
        {
            return cabecera + "<detalle>" + string.Concat(items) + "</detalle></parameters>";
        }
    }

    /// <summary>
    /// Binds the name used by [Collection("Servicio")] to the fixture, so those tests share one
    /// running service.
    /// </summary>
    [CollectionDefinition("Servicio")]
    public class ServicioColeccion : ICollectionFixture<Servicio> { }
}
