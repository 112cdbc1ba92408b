/*
 * Drives the service with TipoFiscal E and checks each command both by the service's reply and by
 * what the driver writes to the day's fiscal log. The constructor gives every test a fresh logs
 * folder, so Log returns only that test's lines. Numero reads a counter through a NUMERACION
 * command so tests can compare it before and after printing. Two tests call the driver class
 * directly instead of going through the service.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Servicio;

namespace Tests
{
    /// <summary>
    /// Commands through the service with TipoFiscal=E, checked in logs/…fiscalEpson.log.
    /// </summary>
    [Collection("Servicio")]
    public class EpsonTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the logs folder is removed before every
        /// test and Log sees only that test's lines.
        /// </summary>
        public EpsonTests()
        {
            Ini("E");
            if (Directory.Exists("logs"))
            {
                Directory.Delete("logs", true);
            }
        }

        internal static string Log()
        {
            // The name joins year, month and day without zero padding, so month 3 and day 5 give a
            // name ending in 35 before the fixed suffix. File.ReadAllText throws if nothing has
            // been logged that day.
            return File.ReadAllText(Path.Combine("logs", DateTime.Now.Year.ToString() + DateTime.Now.Month + DateTime.Now.Day + "fiscalEpson.log"));
        }

        static long Numero(string tipo, string letra, string campo)
        {
            // The reply carries the counters as escaped XML, hence the &gt; and &lt; in the
            // pattern. If the field is absent the group is empty and long.Parse throws
            // FormatException.
            string respuesta = Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>" + tipo + "</tipoComprobante><letra>" + letra + "</letra>");
            return long.Parse(Regex.Match(respuesta, campo + "&gt;(\\d+)&lt;").Groups[1].Value);
        }

        [Fact]
        public void TicketBConPrecioNetoAjustesPercepcionYPago()
        {
            // Under letter B the price 121 is logged without VAT as 100. The returned item,
            // quantity -2 at 10, becomes a discount of -20, and the general discount and surcharge
            // are logged as given.
            string xml = Comprobante(Cabecera("F", "B", extra: "<importedescuento>-5</importedescuento><porcentajedescuento>2</porcentajedescuento><importerecargo>3,5</importerecargo><porcentajerecargo>1</porcentajerecargo>"),
                Item("Arroz", "1,5", "121"), Item("Devolucion", "-2", "10"), Item("Perc", "0", "0", "0", "4", "Percepcion IIBB"), Item("x", "0", "0", "0", "250,5", "Efectivo"));
            Assert.Equal(Respuesta(Ok), Comando(xml));
            string log = Log();
            Assert.Contains("cantidad: 1.5 \n    precio: 100 \n    id_tasa_iva: 5", log);
            Assert.Contains("Descuento por: -20", log);
            Assert.Contains("Descuento por: -5", log);
            Assert.Contains("Recargo por: 3,5", log);
            // The IIBB perception goes out as an amount with type 7, and the Efectivo row gives
            // the total of 250.5.
            Assert.Contains("Importe: 4 \n   Tipo: 7", log);
            Assert.Contains("Total: 250.5", log);
            Assert.Contains("Se cierra correctamente el comprobante.", log);
        }

        [Fact]
        public void CodigosDePercepcionConLetraA()
        {
            // Under letter A each perception kind is logged with its own type, TEM and PyP both as
            // 8, and the row with amount 0 is not sent.
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "A", "20123456789", "I"), Item("Uno", "1", "100"),
                Item("Perc", "0", "0", "0", "1", "Percepcion IVA"), Item("Perc", "0", "0", "0", "2", "Percepcion IIBB"), Item("Perc", "0", "0", "0", "3", "Percepcion TEM"),
                Item("Perc", "0", "0", "0", "4", "Percepcion PyP"), Item("Perc", "0", "0", "0", "0", "Percepcion IVA"))));
            string log = Log();
            Assert.Contains("precio: 100 \n", log);
            Assert.Contains("Importe: 1 \n   Tipo: 6", log);
            Assert.Contains("Importe: 2 \n   Tipo: 7", log);
            Assert.Contains("Importe: 3 \n   Tipo: 8", log);
            Assert.Contains("Importe: 4 \n   Tipo: 8", log);
            // Exactly one Item cargado line shows that perception rows never load as items.
            Assert.Single(System.Linq.Enumerable.Cast<Match>(Regex.Matches(log, "Item cargado")));
        }

        [Fact]
        public void CondicionesDeIva()
        {
            // The rate-to-id mapping is tested on the driver object without the service; 27 yields
            // 0.
            var fiscal = new ClassLibraryEpson.fiscalComandos(9600, "0");
            Assert.Equal(1, fiscal.tiposDeCondicionesIVA(0));
            Assert.Equal(4, fiscal.tiposDeCondicionesIVA(10.5));
            Assert.Equal(5, fiscal.tiposDeCondicionesIVA(21));
            Assert.Equal(0, fiscal.tiposDeCondicionesIVA(27));
        }

        [Fact]
        public void CodigosDeCompradorYDocumento()
        {
            Comando(Comprobante(Cabecera("P", "B", "20123456789", "m"), Item("Uno", "1", "1")));
            Comando(Comprobante(Cabecera("P", "B", "", "E"), Item("Uno", "1", "1")));
            Comando(Comprobante(Cabecera("P", "A", "20123456789", "I"), Item("Uno", "1", "1")));
            // With the address removed, Domicilio 1 is logged blank, and number 0 with C stays 0
            // with responsibility 5.
            Comando(Comprobante(Cabecera("P", "B", "0", "C").Replace("San Martin 10", ""), Item("Uno", "1", "1")));
            string log = Log();
            Assert.Contains("Tipo de documento (ID): 1 \n    Numero de documento: 20123456789 \n    Responsabilidad ante el IVA (ID): 4.", log);
            Assert.Contains("Tipo de documento (ID): 1 \n    Numero de documento: 00000000000 \n    Responsabilidad ante el IVA (ID): 6.", log);
            Assert.Contains("Tipo de documento (ID): 3 \n    Numero de documento: 20123456789 \n    Responsabilidad ante el IVA (ID): 1.", log);
            Assert.Contains("Domicilio 1:   \n", log);
            Assert.Contains("Tipo de documento (ID): 1 \n    Numero de documento: 0 \n    Responsabilidad ante el IVA (ID): 5.", log);
        }

        [Fact]
        public void TablaDeComprobantesYNumeracion()
        {
            // Counters are read first so the checks depend only on increments: Q prints against
            // ticket A, C with letter T against credit note B, and D with A against debit note A.
            long ticketA = Numero("TK", "A", "NUMEROTICKETA"), creditoB = Numero("NC", "B", "NUMERONCB"), debitoA = Numero("ND", "A", "NUMERONDA");
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "Q", "20123456789", "I"), Item("Uno", "1", "100"))));
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("C", "T"), Item("Uno", "1", "121"))));
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("D", "A", "20123456789", "I"), Item("Uno", "1", "100"))));
            Assert.Equal(ticketA + 1, Numero("TK", "A", "NUMEROTICKETA"));
            Assert.Equal(creditoB + 1, Numero("NC", "B", "NUMERONCB"));
            Assert.Equal(debitoA + 1, Numero("ND", "A", "NUMERONDA"));
            // Letter C has no fiscal code: the driver refuses the open and the reply is the error.
            Assert.Equal(Respuesta(Error), Comando(Comprobante(Cabecera("F", "C"), Item("Uno", "1", "100"))));
        }

        [Fact]
        public void ConsultasDeNumeracion()
        {
            // Each printer query logs one tipo de comprobante line. The seven queries give six
            // entries, because NC with letter X answers NUMERONCA as 0 and leaves no entry.
            Numero("TK", "X", "NUMEROTICKETB");
            Numero("NC", "C", "NUMERONCC");
            Numero("NC", "M", "NUMERONCF");
            // Both debit-note B fields carry the same counter, and the two Numero calls log the
            // same type twice in a row.
            Assert.Equal(Numero("ND", "B", "NUMERONDB"), Numero("ND", "B", "NUMERONDBA"));
            Numero("OT", "B", "NUMERODOCNF");
            Assert.Contains("&lt;NUMERONCA&gt;0&lt;", Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>NC</tipoComprobante><letra>X</letra>"));
            Assert.Equal(new[] { "82", "114", "119", "116", "116", "910" }, Array.ConvertAll(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<Match>(Regex.Matches(Log(), "tipo de comprobante: (\\d+)"))), m => m.Groups[1].Value));
        }

        [Fact]
        public void RemitoSubeLaNumeracion()
        {
            long remito = Numero("RT", "B", "NUMEROREMITO");
            // A remito accepts a perception row and still advances the remito counter by one.
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("R", "B"), Item("Caja", "3", "121"), Item("Perc", "0", "0", "0", "1", "Percepcion IVA"))));
            Assert.Equal(remito + 1, Numero("RT", "B", "NUMEROREMITO"));
            Assert.Contains("tipo de comprobante: 91", Log());
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("S", "B"), Item("Caja", "3", "121"))));
        }

        [Fact]
        public void CotizacionReciboYDocumentoNoFiscal()
        {
            // A quotation carries the header surcharge. The receipt prints a total line and the
            // observation in upper case, and document W prints its item description in upper case.
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("P", "B", extra: "<importerecargo>2</importerecargo>"), Item("Uno", "2", "121"))));
            Assert.Contains("Recargo por: 2", Log());
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("Z", "B"), Item("a", "0", "0", extra: "<obser3>Pago factura 12</obser3>"))));
            Assert.Contains("Texto a imprimir: Total Recibo: $250,5", Log());
            Assert.Contains("Texto a imprimir: PAGO FACTURA 12", Log());
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("W", "B"), Item("Mesa 2", "0", "0"))));
            Assert.Contains("Texto a imprimir: MESA 2", Log());
        }

        [Fact]
        public void CierresYVersion()
        {
            // Closings answer with fixed OK texts and VERSION answers 1.11; only the Z closing is
            // checked in the log.
            Assert.Equal(Respuesta("<response>OK: CierreX</response><result>success</result>"), Comando("<cmdName>CIERREX</cmdName>"));
            Assert.Equal(Respuesta("<response>OK: CierreZ</response><result>success</result>"), Comando("<cmdName>CIERREZ</cmdName>"));
            Assert.Equal(Respuesta("<response>1.11</response><result>success</result>"), Comando("<cmdName>VERSION</cmdName>"));
            Assert.Contains("Imprime correctamente Cierre Z", Log());
        }

        [Fact]
        public void RechazoDelControladorCancelaElComprobante()
        {
            // 0.00001 is written 1E-05, a number the driver refuses.
            Assert.Equal(Respuesta(Error), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "1", "0,00001"))));
            Assert.Contains("Error al cargar item. Error: Importe o cantidad invalido.", Log());
            Assert.Contains("Se cancela correctamente el comprobante", Log());
            // After the cancel the next ticket prints. A PING with an unclosed letra tag gets
            // ErrorEnvio, and IMPRIMIR gets an empty response.
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "1", "121"))));
            Assert.Equal(Respuesta(ErrorEnvio), Comando("<cmdName>PING</cmdName><letra>"));
            Assert.Equal(Respuesta(""), Comando("<cmdName>IMPRIMIR</cmdName>"));
        }

        [Fact]
        public void FechaYHoraDelControlador()
        {
            DateTime fecha = new ClassLibraryEpson.fiscalComandos(9600, "0").ConsultarFechayHoraFiscal();
            // The printer clock may be up to a second ahead of the machine clock or five seconds
            // behind it.
            Assert.InRange((DateTime.Now - fecha).TotalSeconds, -1, 5);

            // The printer answers day first, also on a machine whose culture puts the month first.
            var cultura = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                fecha = new ClassLibraryEpson.fiscalComandos(9600, "0").ConsultarFechayHoraFiscal();
            }
            finally
            {
                // Restoring the culture in finally keeps en-US from leaking into later tests on
                // this thread, even when the query throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = cultura;
            }
            Assert.InRange((DateTime.Now - fecha).TotalSeconds, -1, 5);
        }
    }
}
