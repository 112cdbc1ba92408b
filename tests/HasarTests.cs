/*
 * Drives the service with TipoFiscal H and checks the printer library calls it makes, which are
 * written one per line to fiscalnew.log. The constructor cancels any open document and empties
 * that file, so Log and Llamadas see only the current test's calls. Llamadas turns the log into an
 * ordered list of method names, and Texto builds the quoted, padded form of generic text
 * arguments. Conectada opens a second connection so a test can set up or read printer state apart
 * from the service.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using hfl.argentina;
using Xunit;
using static Tests.Servicio;

namespace Tests
{
    /// <summary>
    /// Commands through the service with TipoFiscal=H, checked in the printer stand-in's log.
    /// </summary>
    [Collection("Servicio")]
    public class HasarTests
    {
        const string Registro = @"C:\TSSQL\fiscalnew.log";

        public HasarTests()
        {
            Ini("H");
            // The cancel comes before the file is emptied, so its own calls never appear in a
            // test's log.
            Conectada().Cancelar();
            File.WriteAllText(Registro, "");
        }

        /// <summary>Another instance on the printer, connected as the service connects its own.</summary>
        static HasarImpresoraFiscalRG3561 Conectada()
        {
            var impresora = new HasarImpresoraFiscalRG3561();
            impresora.conectar("127.0.0.1");
            return impresora;
        }

        static string Log()
        {
            return File.ReadAllText(Registro);
        }

        static string[] Llamadas()
        {
            // Lines of 20 characters or fewer are skipped. Every other line must hold a '(' after
            // column 20, because the name is the text between column 20 and that bracket;
            // otherwise Substring throws.
            return Log().Split('\n').Where(l => l.Length > 20).Select(l => l.Substring(20, l.IndexOf('(') - 20)).ToArray();
        }

        static string Texto(string texto)
        {
            // Text arguments appear padded to 100 characters; a text already 100 characters long
            // gets no padding.
            return "\"" + texto.PadRight(100) + "\"";
        }

        [Fact]
        public void TicketBEnVariosCamposCmd()
        {
            string xml = Comprobante(Cabecera("F", "B", extra: "<importedescuento>-5</importedescuento><porcentajedescuento>2</porcentajedescuento><importerecargo>3</importerecargo><porcentajerecargo>1</porcentajerecargo>"),
                Item("Arroz", "1", "121", extra: "<obser>Nota del item</obser>"),
                Item("Devolucion", "-2", "10"),
                Item("Perc IIBB", "0", "0", "0", "4", "Percepcion IIBB"),
                Item("x", "0", "0", "0", "250,5", "Efectivo"));
            string cuerpo = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>" + xml + "</com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
            // The body is split at 300 and 600 characters into CMD, CMD2 and CMD3, so it must be
            // at least 600 characters long. An Ok reply shows the service rejoins the three
            // fields.
            string respuesta = Post("CMD=" + WebUtility.UrlEncode(cuerpo.Substring(0, 300)) + "&CMD2=" + WebUtility.UrlEncode(cuerpo.Substring(300, 300)) + "&CMD3=" + WebUtility.UrlEncode(cuerpo.Substring(600)));

            Assert.Equal(Respuesta(Ok), respuesta);
            // The item note prints before its item. The returned item and both general adjustments
            // each take one ImprimirAjuste, the perception one ImprimirOtrosTributos, and the
            // Efectivo row one ImprimirPago.
            Assert.Equal(new[] { "conectar", "CargarDatosCliente", "AbrirDocumento", "ImprimirTextoGenerico", "ImprimirItem", "ImprimirAjuste", "ImprimirAjuste", "ImprimirAjuste", "ImprimirOtrosTributos", "ImprimirPago", "CerrarDocumento" }, Llamadas());
            string log = Log();
            Assert.Contains("CargarDatosCliente(\"ANA GOMEZ\", \"12345678\", CONSUMIDOR_FINAL, DNI, \"SAN MARTIN 10\", \"\", \"\", \"\")", log);
            Assert.Contains("AbrirDocumento(TIQUE_FACTURA_B)", log);
            Assert.Contains("ImprimirTextoGenerico(" + Texto("NOTA DEL ITEM") + ")", log);
            Assert.Contains("ImprimirItem(" + Texto("ARROZ") + ", 1, 121, GRAVADO, 21, MONTO_FINAL, IMP_EN_MONTO, 0, DISPLAY_NORMAL, AJUSTAR_NETO, \"1\")", log);
            // Quantity -2 at 10 becomes a discount of 20 labelled with the quantity. The general
            // discount -5 and surcharge 3 are sent as positive amounts labelled with their
            // percentages.
            Assert.Contains("ImprimirAjuste(\"DEVOLUCION x -2\", 20, DISPLAY_NORMAL, AJUSTAR_NETO, \"7790001001030\", BONIFICACION)", log);
            Assert.Contains("ImprimirAjuste(\"Dto. Gral. 2\", 5, DISPLAY_NORMAL, AJUSTAR_NETO, \"7790001001030\", BONIFICACION)", log);
            Assert.Contains("ImprimirAjuste(\"Rec. Gral. 1\", 3, DISPLAY_NORMAL, AJUSTAR_NETO, \"7790001001139\", RECARGO)", log);
            Assert.Contains("ImprimirPago(\"EFECTIVO\", 250.5, CERRAR_PAGO)", log);
            Assert.Contains("CerrarDocumento(2, \"\")", log);
        }

        [Fact]
        public void PercepcionesSobreLaBaseNeta()
        {
            // A and Q add the price as it is; other letters take the VAT out of it. A perception
            // row with IMPORT 0 is neither an item nor a tribute.
            var items = new[] { Item("Uno", "1", "121"), Item("Dos", "1", "110,5", "10,5"), Item("Sin importe", "0", "0", "0", "0", "Percepcion IIBB"),
                Item("Perc", "0", "0", "0", "15", "Percepcion IVA"), Item("Perc TEM", "0", "0", "0", "2", "Percepcion TEM"), Item("Perc PyP", "0", "0", "0", "1", "Percepcion PyP") };
            // Under letter A the perception base is the sum of the prices as given: 121 + 110,5 =
            // 231.5.
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "A", "20123456789", "I"), items)));
            string log = Log();
            Assert.Contains("ImprimirItem(" + Texto("UNO") + ", 1, 121, GRAVADO, 21, MONTO_FINAL, IMP_EN_MONTO, 0, DISPLAY_NORMAL, AJUSTAR_IVA, \"1\")", log);
            Assert.Contains("ImprimirOtrosTributos(PERCEPCION_IVA, \"PERCEPCION IVA\", 231.5, 15)", log);
            Assert.Contains("ImprimirOtrosTributos(TMP_TMV_TMA_TMT, \"PERC TEM\", 231.5, 2)", log);
            Assert.Contains("ImprimirOtrosTributos(TMP_TMV_TMA_TMT, \"PERC PYP\", 231.5, 1)", log);
            // The IIBB row with amount 0 produces no call at all.
            Assert.DoesNotContain("SIN IMPORTE", log);

            File.WriteAllText(Registro, "");
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "B"), items)));
            // Under letter B each price loses its VAT first: 121 / 1.21 = 100 and 110,5 / 1.105 =
            // 100, so the base is 200.
            Assert.Contains("ImprimirOtrosTributos(PERCEPCION_IVA, \"PERCEPCION IVA\", 200, 15)", Log());
        }

        [Fact]
        public void TablaDeComprobantesTF()
        {
            // Letter T turns document C into a credit-note B ticket, and Q turns D and F into
            // letter-A tickets whose items are sent with AJUSTAR_IVA.
            Comando(Comprobante(Cabecera("C", "T"), Item("Uno", "1", "121")));
            Comando(Comprobante(Cabecera("D", "Q", "20123456789", "I"), Item("Uno", "1", "100")));
            Comando(Comprobante(Cabecera("F", "Q", "20123456789", "I"), Item("Uno", "1", "100")));
            string log = Log();
            Assert.Contains("AbrirDocumento(TIQUE_NOTA_CREDITO_B)", log);
            Assert.Contains("AbrirDocumento(TIQUE_NOTA_DEBITO_A)", log);
            Assert.Contains("AbrirDocumento(TIQUE_FACTURA_A)", log);
            Assert.Contains("AJUSTAR_IVA", log);

            // Letter C has no id under TF: nothing is opened or printed, and the reply is the error.
            File.WriteAllText(Registro, "");
            // Here the reply is ErrorEnvio, not the Error that a refused open gives in
            // RespuestasDeError.
            Assert.Equal(Respuesta(ErrorEnvio), Comando(Comprobante(Cabecera("F", "C"), Item("Uno", "1", "100"))));
            Assert.DoesNotContain("AbrirDocumento", Log());
            Assert.DoesNotContain("ImprimirItem", Log());
        }

        [Fact]
        public void DatosDelClienteSegunResponsabilidadYDocumento()
        {
            // The code is matched regardless of case and surrounding space, as ' e' shows. An
            // exempt customer's 0 becomes eleven zeros, while a final consumer keeps 0 with no
            // document qualifier.
            Comando(Comprobante(Cabecera("F", "B", "20123456789", "M"), Item("Uno", "1", "1")));
            Comando(Comprobante(Cabecera("F", "B", "0", " e"), Item("Uno", "1", "1")));
            Comando(Comprobante(Cabecera("F", "A", "20123456789", "I"), Item("Uno", "1", "1")));
            Comando(Comprobante(Cabecera("F", "B", "0", "C"), Item("Uno", "1", "1")));
            string log = Log();
            Assert.Contains("\"20123456789\", MONOTRIBUTISTA, CUIT,", log);
            Assert.Contains("\"00000000000\", EXENTO, CUIT,", log);
            Assert.Contains("\"20123456789\", RESPONSABLE_INSCRIPTO, CUIT,", log);
            Assert.Contains("\"0\", CONSUMIDOR_FINAL, SIN_CALIFICADOR,", log);
        }

        [Fact]
        public void RemitoConTransportistaYNotasSubeLaNumeracion()
        {
            // The NUMERACION calls before and after the remito each add conectar and
            // ConsultarEstado to the call list, framing the remito's own calls.
            string antes = Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>RT</tipoComprobante><letra>B</letra>");
            long numero = long.Parse(Regex.Match(antes, "NUMEROREMITO&gt;(\\d+)").Groups[1].Value);
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("R", "B", extra: "<texto1>Entregar de tarde</texto1><texto2></texto2><texto3>Fragil</texto3>"), Item("Caja", "3", "100"))));
            Assert.Contains("NUMEROREMITO&gt;" + (numero + 1) + "&lt;", Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>RT</tipoComprobante><letra>B</letra>"));
            // The remito loads the carrier before the customer and prints four fiscal text lines
            // before its item.
            Assert.Equal(new[] { "conectar", "ConsultarEstado", "conectar", "CargarTransportista", "CargarDatosCliente", "AbrirDocumento", "ImprimirTextoFiscal", "ImprimirTextoFiscal", "ImprimirTextoFiscal", "ImprimirTextoFiscal", "ImprimirItem", "CerrarDocumento", "conectar", "ConsultarEstado" }, Llamadas());
            Assert.Contains("AbrirDocumento(REMITO)", Log());
            Assert.Contains("ImprimirTextoFiscal(\"FRAGIL\")", Log());

            File.WriteAllText(Registro, "");
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("S", "B"), Item("Caja", "3", "100"))));
            Assert.Contains("AbrirDocumento(DOC_NO_FISCAL)", Log());
            // Document S opens a non-fiscal document and prints none of the header texts.
            Assert.DoesNotContain("ImprimirTextoFiscal", Log());
        }

        [Fact]
        public void Cotizacion()
        {
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("P", "A", "20123456789", "I", "<importedescuento>-5</importedescuento><porcentajedescuento>2</porcentajedescuento>"), Item("Uno", "2", "100"), Item("Pago", "0", "0", "0", "200", "Efectivo"))));
            // In a quotation the Efectivo row leads to no ImprimirPago, while the general discount
            // still becomes one adjustment.
            Assert.Equal(new[] { "conectar", "CargarDatosCliente", "AbrirDocumento", "ImprimirItem", "ImprimirAjuste", "CerrarDocumento" }, Llamadas());
            Assert.Contains("AbrirDocumento(COTIZACION)", Log());
            Assert.Contains("AJUSTAR_IVA", Log());
        }

        [Fact]
        public void ReciboConTotalYObservaciones()
        {
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("Z", "B"), Item("a", "0", "0", extra: "<obser3>Pago factura 12</obser3>"))));
            string log = Log();
            Assert.Contains("AbrirDocumento(DOC_NO_FISCAL)", log);
            // The receipt's total line must come before the observation; both strings are searched
            // in their padded form.
            Assert.True(log.IndexOf(Texto("Total Recibo: $250,5")) < log.IndexOf(Texto("PAGO FACTURA 12")));
        }

        [Fact]
        public void DocumentoNoFiscalSinCliente()
        {
            string larga = new string('L', 120);
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("W", "B"), Item(larga, "0", "0"), Item("Mesa 2", "0", "0"))));
            // Document W loads no customer, and each row becomes one generic text line.
            Assert.Equal(new[] { "conectar", "AbrirDocumento", "ImprimirTextoGenerico", "ImprimirTextoGenerico", "CerrarDocumento" }, Llamadas());
            Assert.Contains(Texto("MESA 2"), Log());
            // The 120-character description is cut to 100 characters, so it appears without
            // padding.
            Assert.Contains("ImprimirTextoGenerico(\"" + larga.Substring(0, 100) + "\")", Log());
        }

        [Fact]
        public void NumeracionLlenaSoloElCampoPedido()
        {
            // The ticket and debit-note counters are those of the documents the tickets open.
            string ticketA = Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>TK</tipoComprobante><letra>A</letra>");
            long numero = long.Parse(Regex.Match(ticketA, "NUMEROTICKETA&gt;(\\d+)").Groups[1].Value);
            // Only the field for the requested letter is filled; the other ticket field stays 0.
            Assert.Contains("NUMEROTICKETB&gt;0&lt;", ticketA);
            Comando(Comprobante(Cabecera("F", "A", "20123456789", "I"), Item("Uno", "1", "100")));
            Assert.Contains("NUMEROTICKETA&gt;" + (numero + 1) + "&lt;", Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>TK</tipoComprobante><letra>A</letra>"));
            File.WriteAllText(Registro, "");
            // The ND B reply fills both of its fields with the same value.
            Assert.Contains("NUMERONCF&gt;1&lt;", Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>NC</tipoComprobante><letra>M</letra>"));
            string debitoB = Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>ND</tipoComprobante><letra>B</letra>");
            Assert.Contains("NUMERONDBA&gt;1&lt;/NUMERONDBA&gt;&lt;NUMERONDB&gt;1&lt;", debitoB);
            // The non-fiscal counter is read through the second connection. For the unknown type
            // XX, the service must answer that counter plus one.
            long noFiscal = Conectada().ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL).getNumeroUltimoComprobante();
            Assert.Contains("NUMERODOCNF&gt;" + (noFiscal + 1) + "&lt;", Comando("<cmdName>NUMERACION</cmdName><tipoComprobante>XX</tipoComprobante><letra>B</letra>"));
            // After the clear, the first two logged calls are the NC query's own connect and
            // status query.
            Assert.Equal(new[] { "conectar", "ConsultarEstado" }, Llamadas().Take(2));
            Assert.Contains("ConsultarEstado(TIQUE_NOTA_DEBITO_B)", Log());
        }

        [Fact]
        public void CierreX()
        {
            Assert.Equal(Respuesta("<response>OK: CierreX</response><result>success</result>"), Comando("<cmdName>CIERREX</cmdName>"));
            // Each closing maps to CerrarJornadaFiscal with the matching report.
            Assert.Contains("CerrarJornadaFiscal(REPORTE_X)", Log());
        }

        [Fact]
        public void CierreZ()
        {
            Assert.Equal(Respuesta("<response>OK: CierreZ</response><result>success</result>"), Comando("<cmdName>CIERREZ</cmdName>"));
            Assert.Contains("CerrarJornadaFiscal(REPORTE_Z)", Log());
        }

        [Fact]
        public void Version()
        {
            Assert.Equal(Respuesta("<response>1.11</response><result>success</result>"), Comando("<cmdName>VERSION</cmdName>"));
        }

        [Fact]
        public void RespuestasDeError()
        {
            Assert.Equal(Respuesta(""), Comando("<cmdName>IMPRIMIR</cmdName>"));
            Assert.Equal(Respuesta(ErrorEnvio), Comando("<cmdName>PING</cmdName><letra>"));
            // Only a PING with well-formed XML gets the OK reply.
            Assert.Equal(Respuesta("<response>OK: Ping</response><result>success</result>"), Comando("<cmdName>PING</cmdName>"));

            // A document left open on the printer: opening another is refused and the open one is cancelled.
            Conectada().AbrirDocumento(HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL);
            File.WriteAllText(Registro, "");
            Assert.Equal(Respuesta(Error), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "1", "121"))));
            // The service opens the document and then cancels when the printer refuses it; the
            // following ticket prints normally.
            Assert.Equal(new[] { "conectar", "CargarDatosCliente", "AbrirDocumento", "Cancelar" }, Llamadas());
            Assert.Equal(Respuesta(Ok), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "1", "121"))));

            // An item the printer refuses cancels the ticket instead of closing it.
            File.WriteAllText(Registro, "");
            Assert.Equal(Respuesta(Error), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "0", "121"), Item("x", "0", "0", "0", "121", "Efectivo"))));
            // The item with quantity 0 is refused, so the payment is never sent and the ticket is
            // cancelled.
            Assert.Equal(new[] { "conectar", "CargarDatosCliente", "AbrirDocumento", "ImprimirItem", "Cancelar" }, Llamadas());
        }

        [Fact]
        public void SinIpNadaSeImprime()
        {
            // With an empty IP in the ini file, the service calls conectar with an empty address,
            // prints nothing and replies Error.
            File.WriteAllText(@"C:\TSSQL\InterfazDispositivo.ini", "IP=\nTipoFiscal=H\n");
            Assert.Equal(Respuesta(Error), Comando(Comprobante(Cabecera("F", "B"), Item("Uno", "1", "121"), Item("x", "0", "0", "0", "121", "Efectivo"))));
            Assert.Contains("conectar(\"\")", Log());
            Assert.DoesNotContain("ImprimirItem", Log());
        }

        [Fact]
        public void CadaPedidoQuedaRegistradoYElLogGrandeSeMueve()
        {
            // The log is filled with 2,001,000 characters and the backup folder is emptied, so one
            // PING shows the oversized log being moved away.
            File.WriteAllText(Registro, new string('x', 2001 * 1000));
            foreach (var viejo in Directory.GetFiles(Path.Combine("C:", "TSSQL", "backup-logs")))
            {
                File.Delete(viejo);
            }
            Comando("<cmdName>PING</cmdName>");
            // The request is stored upper-cased, and the raw URL-encoded body goes to the single
            // message log under logsNancy.
            Assert.Equal("<FISCALCMDDTO><CMDNAME>PING</CMDNAME></FISCALCMDDTO>", File.ReadAllText(@"C:\TSSQL\CFiscal_request.xml"));
            string mensajes = Directory.GetFiles("logsNancy", "*mensajeLog.log").Single();
            Assert.Contains("CMD=%3Ccom.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO%3E%3CcmdName%3EPING", File.ReadAllText(mensajes));
            // The single backup file has the old log's full size, and the new log holds only the
            // PING's connect.
            Assert.Equal(2001 * 1000, new FileInfo(Directory.GetFiles(Path.Combine("C:", "TSSQL", "backup-logs")).Single()).Length);
            Assert.Equal(new[] { "conectar" }, Llamadas());
        }
    }
}
