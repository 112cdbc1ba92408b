/*
 * Drives a fiscal printer through the library's RG3561 printer class. A caller sets Comprobante to
 * a command DTO and calls procesaComando, which connects to the address read from the ini file at
 * construction, dispatches on the command name and wraps the answer in an XML envelope. A document
 * command runs one cmd* method, which opens the document (after loading customer data in four of
 * the five), sends its lines in a fixed order and closes it, cancelling on a printer error. The
 * helpers log library errors to the console and rethrow them so the cmd* method can cancel, and
 * the single printer object _p carries the open document between these calls.
 */
using FiscalesDTO;
using hfl.argentina;
using hfl.argentina.Hasar_Funcs;
using System;
using System.Collections.Generic;
using System.IO;

namespace ClassLibreryHasar
{
    /// <summary>
    /// Holds one printer session and one pending command. Its public methods are steps that follow
    /// the document order the cmd* methods use: customer data, then opening, then lines, then
    /// closing or cancelling last.
    /// </summary>
    public class fiscalComandos
    {
        /// <summary>
        /// Selects the branch of tipoDeComprobante: "FC" gives invoice ids, "TF" ticket ids and
        /// "TQ" only the C ticket. Nothing in this class reassigns it, so the "TF" ticket ids are
        /// the ones opened.
        /// </summary>
        private string gTipoCompFiscal = "TF";

        /// <summary>
        /// Used only when the ini file has no line containing "IP="; procesaComando connects to
        /// this value on every call.
        /// </summary>
        private string _ip = "192.168.1.1";

        /// <summary>
        /// The one printer object every method writes to. Its open document carries across calls,
        /// which is why the cmd* methods cancel a document that fails midway.
        /// </summary>
        private HasarImpresoraFiscalRG3561 _p = new HasarImpresoraFiscalRG3561();

        /// <summary>
        /// Set through Comprobante before procesaComando runs. The cmd* methods and
        /// leeNumeracionFiscal read its header and rows directly with no null check of their own,
        /// relying on the check in procesaComando.
        /// </summary>
        private FiscalCmdDTO _comprobante = null;

        /// <summary>
        /// The ini file is read first, so a missing file throws from the constructor before the log
        /// path is set. No connection is opened here; procesaComando does that on every command.
        /// </summary>
        public fiscalComandos() {
            leeParametrosIni();
            _p.archivoRegistro("C:\\TSSQL\\fiscalnew.log");
        }

        // GET - SET

        public FiscalCmdDTO Comprobante
        {
            get { return _comprobante; }
            set { _comprobante = value; }
        }


        // METODOS

        public short abrirConexion(string ip)
        {
            // Returns 1 once conectar succeeds and 0 when it throws a HasarException, which is
            // logged and not rethrown.
            Console.Out.WriteLine("Abrir conexion fiscal HASAR");
            short res = 0;
            try {
                _p.conectar(ip);
                res = 1;
            }
            catch (HasarException e) {
                Console.Out.WriteLine(e.getMessage());
            }
            return res;
        }

        public void cancelarComp()
        {
            // Called from the catch blocks of the cmd* methods. It swallows its own HasarException
            // so that a failed cancel doesn't replace the error fragment those methods return.
            try {
                _p.Cancelar();
            }
            catch (HasarException e) {
                Console.Out.WriteLine(e.getMessage());
            }
        }

        public void cerrarComprobanteFiscalH(short copias, string emailFactura)
        {
            // Closes the open document and prints copias copies. The rethrow lets the calling cmd*
            // method cancel and report an error. Every cmd* method passes an empty email.
            try {
                _p.CerrarDocumento(copias, emailFactura);
            }
            catch (HasarException e) {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void datosCliente(string nombre, string nroDoc, string domicilio, string tipoIva)
        {
            try 
            {
                // Responsibility and document type start as consumer final and CUIT, and the
                // branches below only change them. Codes "M" and "E" are matched after trimming
                // and ignoring case, so " m " counts as "M". A null tipoIva throws a
                // NullReferenceException, which the HasarException catch does not handle.
                HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente tiposRespCliente = HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.CONSUMIDOR_FINAL;
                HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente tiposDocCliente = HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.CUIT;
                if (tipoIva.Trim().Equals("M", StringComparison.InvariantCultureIgnoreCase))
                {
                    tiposRespCliente = HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.MONOTRIBUTISTA;
                }
                else if (tipoIva.Trim().Equals("E", StringComparison.InvariantCultureIgnoreCase))
                {
                    // An exempt customer with no number, empty or "0", is sent eleven zeros and
                    // keeps the CUIT document type.
                    if (nroDoc.Equals("") || nroDoc.Equals("0"))
                    {
                        nroDoc = "00000000000";
                    }
                    tiposRespCliente = HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.EXENTO;
                }
                else
                {
                    // Any other tax code is decided by the number's length. Exactly 11 characters
                    // makes a registered taxpayer with CUIT. Any other length makes a consumer
                    // final: an 8-digit number is sent as DNI, and "0" as a document without
                    // qualifier. An empty number also falls to DNI, since only "0" is checked.
                    if (nroDoc.Length.Equals(11))
                    {
                        tiposRespCliente = HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.RESPONSABLE_INSCRIPTO;
                    }
                    else
                    {
                        tiposRespCliente = HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.CONSUMIDOR_FINAL;
                        if (nroDoc == "0")
                        {
                            tiposDocCliente = HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.SIN_CALIFICADOR;
                        }
                        else
                        {
                            tiposDocCliente = HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.DNI;
                        }
                    }
                }
                // The last three strings are sent empty.
                _p.CargarDatosCliente(nombre, nroDoc, tiposRespCliente, tiposDocCliente, domicilio, "", "", "");
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void datosTransportista()
        {
            try
            {
                // Sends fixed placeholder carrier data. Only cmdRemitoFiscal calls this, before
                // the customer data.
                _p.CargarTransportista("..........", "12345678903", "DOMICILIO: ..........", "..........", HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.SIN_CALIFICADOR, "........", "..........");
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void abrirComprobanteFiscales(string tipoComp, string letra)
        {
            // Example: tipoComp "F" with letra "Q" is normalized to FC and A, and with the global
            // type "TF" yields TIQUE_FACTURA_A. Letra "C" under "TF" yields 0.
            short comp = tipoDeComprobante(tipoComp, letra);
            // Nothing is sent to the printer when the id is 0, and the command ends in error before
            // any item is sent.
            if (comp != 0)
            {
                // tipoDeComprobante gives the library enum's value as a short.
                HasarImpresoraFiscalRG3561.RespuestaAbrirDocumento respAbrirComprobante = _p.AbrirDocumento((HasarImpresoraFiscalRG3561.TiposComprobante)comp);
                // The document number is only logged, not returned.
                Console.Out.WriteLine("Comprobante: " + respAbrirComprobante.getNumeroComprobante());
            }
            else
            {
                // This is a plain Exception, not a HasarException. The catch in
                // cmdComprobanteFiscal passes it on, and procesaComando turns it into the generic
                // error envelope without a cancel.
                throw new Exception("Error al abrir comprobante. No se pudo determinar el Id.");
            }
        }

        public void abrirComprobanteNOFiscal(string tipoComp)
        {
            HasarImpresoraFiscalRG3561.TiposComprobante comprobante;
            // The code is upper-cased first, so "rt" works too. "OS", "NF" and any unknown code
            // all open a non-fiscal document. There is no catch here, so a HasarException from
            // AbrirDocumento reaches the calling cmd* method directly.
            switch (tipoComp.ToUpper())
            {
                case "RT":
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.REMITO;
                    break;
                case "OS":
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL;
                    break;
                case "NF":
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL;
                    break;
                case "RB":
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.RECIBO_B;
                    break;
                case "CT":
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.COTIZACION;
                    break;
                default:
                    comprobante = HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL;
                    break;
            }
            HasarImpresoraFiscalRG3561.RespuestaAbrirDocumento respAbrirComprobante = _p.AbrirDocumento(comprobante);
            Console.Out.WriteLine("Comprobante: " + respAbrirComprobante.getNumeroComprobante());
        }

        public void imprimirItemFiscal(string descripcion, double cantidad, double monto, double iva, double impInt, string tipoTotal)
        {
            // The description is padded or cut to exactly 100 characters, and blank text becomes
            // "item".
            string descItem = cTextoFiscal(descripcion, 100);
            // Any iva other than exactly 0 counts as taxed.
            short tipoCondIva = tiposDeCondicionesIVA(iva);
            HasarImpresoraFiscalRG3561.ModosDeMonto tipoMonto;
            // A positive amount is sent as a final amount. Zero and negative amounts are sent as
            // base amounts.
            if (monto > 0)
            {
                tipoMonto = HasarImpresoraFiscalRG3561.ModosDeMonto.MONTO_FINAL;
            }
            else
            {
                tipoMonto = HasarImpresoraFiscalRG3561.ModosDeMonto.MONTO_BASE;
            }
            try
            {
                // tipoTotal "B", which callers set for letters A and Q, sends the price in
                // AJUSTAR_IVA mode; any other value uses AJUSTAR_NETO. The two calls differ only
                // in that argument.
                if (tipoTotal == "B")
                {
                    _p.ImprimirItem(descItem, cantidad, monto, (HasarImpresoraFiscalRG3561.CondicionesIVA)tipoCondIva, iva, tipoMonto, HasarImpresoraFiscalRG3561.ModosDeImpuestosInternos.IMP_EN_MONTO, impInt, HasarImpresoraFiscalRG3561.ModosDeDisplay.DISPLAY_NORMAL, HasarImpresoraFiscalRG3561.ModosDePrecio.AJUSTAR_IVA, "1");
                }
                else
                {
                    _p.ImprimirItem(descItem, cantidad, monto, (HasarImpresoraFiscalRG3561.CondicionesIVA)tipoCondIva, iva, tipoMonto, HasarImpresoraFiscalRG3561.ModosDeImpuestosInternos.IMP_EN_MONTO, impInt, HasarImpresoraFiscalRG3561.ModosDeDisplay.DISPLAY_NORMAL, HasarImpresoraFiscalRG3561.ModosDePrecio.AJUSTAR_NETO, "1");
                }
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public string cierreZFiscal()
        {
            try
            {
                // Closes the fiscal day with a Z report and logs its date and number. Both the Z
                // and X closes report failure through the returned fragment and never rethrow,
                // unlike the line helpers.
                HasarImpresoraFiscalRG3561.RespuestaCerrarJornadaFiscal respCierre = _p.CerrarJornadaFiscal(HasarImpresoraFiscalRG3561.TipoReporte.REPORTE_Z);
                Console.Out.WriteLine("Fecha:                     " + respCierre.Z.getFecha());
                Console.Out.WriteLine("Informe nro.:              " + respCierre.Z.getNumero());
                return "<response>OK: CierreZ</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                return "<response>Error</response><result>error</result>";
            }
        }

        public string cierreXFiscal()
        {
            try
            {
                // The X report's response is not read.
                _p.CerrarJornadaFiscal(HasarImpresoraFiscalRG3561.TipoReporte.REPORTE_X);
                return "<response>OK: CierreX</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                return "<response>Error</response><result>error</result>";
            }
        }

        public string version()
        {
            // A fixed version string, answered to the VERSION command without sending anything to
            // the printer.
            string ver = "1.11";
            return "<response>" + ver + "</response><result>success</result>";
        }

        public void imprimerMediodePago(string descripcion, double monto)
        {
            try
            {
                // Each payment is sent with the CERRAR_PAGO mode.
                _p.ImprimirPago(descripcion, monto, HasarImpresoraFiscalRG3561.ModosDePago.CERRAR_PAGO);
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void imprimirPercepcionGlobal(string descripcion, double neto, double monto, string tipo)
        {
            try
            {
                HasarImpresoraFiscalRG3561.TiposTributos tipoTributo;
                // Maps the short code chosen in cmdComprobanteFiscal. "PB" gives IIBB and "PI"
                // gives IVA perception. "TT" and "PP" both give TMP_TMV_TMA_TMT. Any other code
                // gives OTRO_PERCEPCION. The match is case-sensitive.
                switch (tipo)
                {
                    case "PB":
                        tipoTributo = HasarImpresoraFiscalRG3561.TiposTributos.IIBB;
                        break;
                    case "PI":
                        tipoTributo = HasarImpresoraFiscalRG3561.TiposTributos.PERCEPCION_IVA;
                        break;
                    case "TT":
                        tipoTributo = HasarImpresoraFiscalRG3561.TiposTributos.TMP_TMV_TMA_TMT;
                        break;
                    case "PP":
                        tipoTributo = HasarImpresoraFiscalRG3561.TiposTributos.TMP_TMV_TMA_TMT;
                        break;
                    default:
                        tipoTributo = HasarImpresoraFiscalRG3561.TiposTributos.OTRO_PERCEPCION;
                        break;
                }
                // neto is the base that the caller summed over the document's items, and monto is
                // the tax amount itself.
                _p.ImprimirOtrosTributos(tipoTributo, descripcion, neto, monto);
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void imprimirTextoFiscal(string descripcion)
        {
            // All three text attributes are switched off, giving plain text. The text is sent as
            // given, without the padding or cutting that imprimirTextoNOFiscal applies.
            AtributosDeTexto formatoTextoFiscal = new AtributosDeTexto();
            formatoTextoFiscal.setNegrita(false);
            formatoTextoFiscal.setDobleAncho(false);
            formatoTextoFiscal.setCentrado(false);
            try
            {
                _p.ImprimirTextoFiscal(formatoTextoFiscal, descripcion);
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void imprimirTextoNOFiscal(string descripcion)
        {
            AtributosDeTexto formatoTextoFiscal = new AtributosDeTexto();
            formatoTextoFiscal.setNegrita(false);
            formatoTextoFiscal.setDobleAncho(false);
            formatoTextoFiscal.setCentrado(false);
            // Padding to 100 characters also turns "%24" into "$" and blank text into "item".
            // cmdComprobanteFiscal skips empty observations before calling; cmdReciboFiscal does
            // not.
            descripcion = cTextoFiscal(descripcion, 100);
            try
            {
                _p.ImprimirTextoGenerico(formatoTextoFiscal, descripcion);
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                throw;
            }
        }

        public void setDescuentoRecargoGeneral(string descripcion, double monto, string letra)
        {
            // Two fixed item codes are used: this one for discounts, and the one assigned below
            // for surcharges.
            string numeroItem = "7790001001030";
            HasarImpresoraFiscalRG3561.ModosDePrecio tipoPrecio = HasarImpresoraFiscalRG3561.ModosDePrecio.AJUSTAR_NETO;
            // Letters A and Q send the adjustment in AJUSTAR_IVA mode, matching items with
            // tipoTotal "B"; other letters use AJUSTAR_NETO. A null letra throws a
            // NullReferenceException, which the catch below does not handle.
            if (letra.ToUpper() == "A" || letra.ToUpper() == "Q") {
                tipoPrecio = HasarImpresoraFiscalRG3561.ModosDePrecio.AJUSTAR_IVA;
            }
            try
            {
                // The sign picks the kind: zero or positive is a surcharge, and negative is a
                // discount sent as its absolute value. Example: monto -150 prints a 150 discount.
                // A zero amount would print a zero surcharge, but callers skip zero general
                // adjustments.
                if (monto >= 0)
                {
                    numeroItem = "7790001001139";
                    _p.ImprimirAjuste(descripcion, monto, HasarImpresoraFiscalRG3561.ModosDeDisplay.DISPLAY_NORMAL, tipoPrecio, numeroItem, HasarImpresoraFiscalRG3561.TiposDeAjustes.RECARGO);
                }
                else
                {
                    _p.ImprimirAjuste(descripcion, monto * -1, HasarImpresoraFiscalRG3561.ModosDeDisplay.DISPLAY_NORMAL, tipoPrecio, numeroItem, HasarImpresoraFiscalRG3561.TiposDeAjustes.BONIFICACION);
                }
            }
            catch (HasarException e)
            {
                Console.WriteLine(e.getMessage());
                throw;
            }
        }

        public NumerosDTO leeNumeracionFiscal()
        {
            // This placeholder is overwritten by every branch that queries the printer.
            HasarImpresoraFiscalRG3561.RespuestaConsultarEstado estado = new HasarImpresoraFiscalRG3561.RespuestaConsultarEstado();
            var res = new NumerosDTO();
            var tipoComprobante = _comprobante.tipoComprobante;
            var letraComprobante = _comprobante.letra;
            // Only the field that matches the current document's type and letter is filled, with
            // the printer's last number plus one: a last B ticket of 41 gives NumeroTicketB 42.
            // Every other field keeps whatever NumerosDTO starts with. TK, NC and ND with an
            // unlisted letter make no query at all. Any other type queries the non-fiscal document
            // count.
            switch (tipoComprobante)
            {
                case "TK":
                    switch (letraComprobante)
                    {
                        case "A":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_A);
                            res.NumeroTicketA = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "B":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_B);
                            res.NumeroTicketB = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "C":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_C);
                            res.NumeroTicketC = estado.getNumeroUltimoComprobante() + 1;
                            break;
                    }
                    break;
                case "NC":
                    switch (letraComprobante)
                    {
                        case "A":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_A);
                            res.NumeroNCA = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "B":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_B);
                            res.NumeroNCB = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "C":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_C);
                            res.NumeroNCC = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "M":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_M);
                            // Letter M is stored in NumeroNCF.
                            res.NumeroNCF = estado.getNumeroUltimoComprobante() + 1;
                            break;
                    }
                    break;
                case "ND":
                    switch (letraComprobante)
                    {
                        case "A":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_DEBITO_A);
                            res.NumeroNDA = estado.getNumeroUltimoComprobante() + 1;
                            break;
                        case "B":
                            estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_DEBITO_B);
                            res.NumeroNDB = estado.getNumeroUltimoComprobante() + 1;
                            // Debit note B fills NumeroNDB and NumeroNDBA with the same value.
                            res.NumeroNDBA = estado.getNumeroUltimoComprobante() + 1;
                            break;
                    }
                    break;
                case "RT":
                    estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.REMITO);
                    res.NumeroRemito = estado.getNumeroUltimoComprobante() + 1;
                    break;
                default:
                    estado = _p.ConsultarEstado(HasarImpresoraFiscalRG3561.TiposComprobante.DOC_NO_FISCAL);
                    res.NumeroDocNF = estado.getNumeroUltimoComprobante() + 1;
                    break;
            }
            return res;
        }

        public string procesaComando()
        {
            // The root element opens here and is closed only after a command runs. The null and
            // exception paths overwrite salida with a complete error envelope instead.
            string salida = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
            string resp = "";
            try
            {
                /* Abre la conexión con la impresora */
                abrirConexion(_ip);
                // The connection is opened on every call before this null check, and its 0/1
                // result is not read. With no Comprobante set, no command runs and an error
                // envelope is returned.
                if (_comprobante != null)
                {
                    switch (_comprobante.cmdName)
                    {
                        case "COMPROBANTE":
                            // Any tipdoc1 other than R, S, P, Z and W, including F, C and D, is
                            // treated as a fiscal ticket and later mapped by tipoDeComprobante.
                            switch (_comprobante.parameters.cabecera.tipdoc1.ToString())
                            {
                                case "R": /* Remito */
                                    resp = cmdRemitoFiscal("RT");
                                    break;
                                case "S": /* Remito K */
                                    resp = cmdRemitoFiscal("OS");
                                    break;
                                case "P": /* Cotización */
                                    resp = cmdCotizacionFiscal();
                                    break;
                                case "Z": /* Recibo B */
                                    resp = cmdReciboFiscal();
                                    break;
                                case "W": /* Pedido/Ticket No Fiscal */
                                    resp = cmdDocNoFiscal();
                                    break;
                                default: /* Ticket Fiscal */
                                    resp = cmdComprobanteFiscal();
                                    break;
                            }
                            break;
                        case "VERSION":    resp = version();                 break;
                        case "NUMERACION": resp = cmdLeeNumeracionFiscal();  break;
                        case "CIERREX":    resp = cierreXFiscal();           break;
                        case "PING":       resp = "<response>OK: Ping</response><result>success</result>"; break;
                        case "CIERREZ":    resp = cierreZFiscal();           break;
                        // An unknown command name leaves resp empty, so the envelope below carries
                        // only the timeout, with no response or result element.
                        default:           Console.WriteLine("Error, no se definio correctamente el nombre del comando a enviar."); break;
                    }
                    // Example: PING yields the root element holding the "OK: Ping" response, the
                    // success result and a 10000 timeout.
                    salida = salida + resp + "<timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                }
                else
                {
                    salida = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO><response>error al enviar comando.</response><result>error</result><timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                    Console.WriteLine("Error, no se creo el comprobante al llamar al metodo");
                }
            }
            catch (Exception e)
            {
                // Any exception that escapes a command, including the plain Exception from
                // abrirComprobanteFiscales, replaces the output with the error envelope.
                salida = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO><response>error al enviar comando.</response><result>error</result><timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                Console.WriteLine(e.Message.ToString());
            }
            return salida;
        }


        // METODOS SECUNDARIOS

        public string cmdComprobanteFiscal()
        {
            string salida = "";
            // Stays "T" unless the letter is A or Q. In that case the first pass switches it to
            // "B" before printing its first item.
            string tipoTotal = "T"; // "T"... ó, "B".
            // Summed in the first pass and passed as the base of every perception in the third
            // pass, so perceptions can only be sent after all the items.
            double sumaNetoPercepcion = 0; // Se utiliza para la percepción global...
            var comp = _comprobante.parameters.cabecera;
            List<DFiscalDTO> items = _comprobante.parameters.detalle;
            try
            {
                datosCliente(comp.nombre.ToString(), comp.nrodoc.ToString(), comp.dominilio.ToString(), comp.tipiva.ToString());
                abrirComprobanteFiscales(comp.tipdoc1.ToString(), comp.letra.ToString());
                // First pass: zero-import rows are goods. Perception rows are skipped here because
                // the third pass handles them.
                foreach (DFiscalDTO item in items)
                {
                    // Si el Importe es CERO, el item se trata como Item Fiscal normal. De lo contrario se trata o bien como Pago; o bien, como Ajuste.
                    if (item.import == 0)
                    {
                        // nota is compared with upper-case literals, so only an exact upper-case
                        // note such as "PERCEPCION IVA" counts as a perception. A perception row
                        // with import 0 is skipped here, and the third pass ignores it as well.
                        if (item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper() || item.nota == "Percepcion PyP".ToUpper())
                        {
                            continue;
                        }

                        // Net base: for letters A and Q, precio is added as is. Other letters
                        // remove VAT, so precio 121 with ivari 21 adds 121 / 1.21 = 100. Each row
                        // adds precio once whatever its quantity, and rows with a negative
                        // quantity are added too.
                        if (comp.letra.ToUpper() == "A" || comp.letra.ToUpper() == "Q") {
                            tipoTotal = "B";
                            sumaNetoPercepcion = sumaNetoPercepcion + item.precio;
                        }
                        else {
                            sumaNetoPercepcion = sumaNetoPercepcion + (item.precio / (1 + (item.ivari / 100)));
                        }

                        // Observation lines print before their item, only for non-negative
                        // quantities and only for non-empty text.
                        if (item.cantid >= 0) {
                            if (item.obser != "") {
                                imprimirTextoNOFiscal(item.obser.ToString());
                            }
                            if (item.obser2 != "") {
                                imprimirTextoNOFiscal(item.obser2.ToString());
                            }
                            if (item.obser3 != "") {
                                imprimirTextoNOFiscal(item.obser3.ToString());
                            }
                        }

                        // Negative quantities are not printed as items here; the second pass
                        // prints them as adjustments.
                        if (item.cantid >= 0) {
                            imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, tipoTotal);
                        }
                    }
                }

                // Imprimo los descuentos, en ítem fiscales...
                foreach (DFiscalDTO item in items)
                {
                    if (item.cantid < 0)
                    {
                        // Example: precio 50 and cantid -2 give monto -100, so a discount of 100
                        // is printed, described as the description followed by " x -2".
                        setDescuentoRecargoGeneral(item.descri.ToString() + " x " + item.cantid.ToString(), item.precio * item.cantid, comp.letra.ToString());
                    }
                }

                // Imprimo  los ajustes...
                if (comp.importedescuento != 0) {
                    // The general discount is passed with its own sign, so a negative
                    // importedescuento prints as a discount and a positive one as a surcharge.
                    // importerecargo below follows the same rule.
                    setDescuentoRecargoGeneral("Dto. Gral. " + comp.porcentajedescuento.ToString(), comp.importedescuento, comp.letra.ToString());
                }
                if (comp.importerecargo != 0) {
                    setDescuentoRecargoGeneral("Rec. Gral. " + comp.porcentajerecargo.ToString(), comp.importerecargo, comp.letra.ToString());
                }

                // Imprimo  los tributos percepciones...
                foreach (DFiscalDTO item in items)
                {
                    if (item.import != 0) // Imprimo sólo si el importe de ítem fiscal es distinto de 0.
                    {
                        // Third pass: a row with a non-zero import is a perception when its note
                        // matches and a payment otherwise, and these are sent in row order. The
                        // IVA perception uses the note as its description; the other three use
                        // descri.
                        if (item.nota == "Percepcion IVA".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.nota, sumaNetoPercepcion, item.import, "PI");
                        }
                        else if (item.nota == "Percepcion IIBB".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, sumaNetoPercepcion, item.import, "PB");
                        }
                        else if (item.nota == "Percepcion TEM".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, sumaNetoPercepcion, item.import, "TT");
                        }
                        else if (item.nota == "Percepcion PyP".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, sumaNetoPercepcion, item.import, "PP");
                        }
                        else
                        {
                            imprimerMediodePago(item.nota, item.import); // Vuelvo a usar descripción y monto del ítem fiscal.
                        }
                    }
                }

                // Cierre del documento fiscal: envia el comando fiscal e imprime la cantidad de copias.
                cerrarComprobanteFiscalH(comp.copias, "");
                salida = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                salida = "<response>Error</response><result>error</result>";
                // Cancelling after a printer error leaves no document open for the next command.
                // Non-Hasar exceptions skip this step and reach procesaComando.
                cancelarComp();
            }
            return salida;
        }
        public string cmdRemitoFiscal(string tipo)
        {
            string salida = "";
            string tipoTotal = "T";
            var comp = _comprobante.parameters.cabecera;
            List<DFiscalDTO> items = _comprobante.parameters.detalle;
            try
            {
                // The carrier data is loaded before the customer data and before the document is
                // opened.
                datosTransportista();
                datosCliente(comp.nombre.ToString(), comp.nrodoc.ToString(), comp.dominilio.ToString(), comp.tipiva.ToString());
                abrirComprobanteNOFiscal(tipo);
                // Letters A and Q switch every item to the AJUSTAR_IVA price mode.
                if (comp.letra.ToUpper() == "A" || comp.letra.ToUpper() == "Q") {
                    tipoTotal = "B";
                }

                // A header line and a footer line frame the notes only when at least one of the
                // three texts is non-empty. Empty texts are skipped.
                if (comp.texto1 != "" || comp.texto2 != "" || comp.texto3 != "") { imprimirTextoFiscal("------NOTAS DEL COMPROBANTE------"); }
                if (comp.texto1 != "") { imprimirTextoFiscal(comp.texto1.ToString()); }
                if (comp.texto2 != "") { imprimirTextoFiscal(comp.texto2.ToString()); }
                if (comp.texto3 != "") { imprimirTextoFiscal(comp.texto3.ToString()); }
                if (comp.texto1 != "" || comp.texto2 != "" || comp.texto3 != "") { imprimirTextoFiscal("-----------------"); }

                foreach (DFiscalDTO item in items)
                {
                    // Si el Importe es 0, el item se trata como Item Fiscal normal. De lo contrario se trata o bien como Pago o bien como Ajuste.
                    if (item.import == 0)
                    {
                        if (item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper() || item.nota == "Percepcion PyP".ToUpper())
                        {
                            continue;
                        }
                        // Every zero-import row that isn't a perception prints as an item here,
                        // including negative quantities. No observations, adjustments, perceptions
                        // or payments are sent.
                        imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, tipoTotal);
                    }
                }
                cerrarComprobanteFiscalH(comp.copias, "");
                salida = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                salida = "<response>Error</response><result>error</result>";
                cancelarComp();
            }
            return salida;
        }
        public string cmdReciboFiscal()
        {
            // Recibo B NO Fiscal
            string salida = "";
            var comp = _comprobante.parameters.cabecera;
            List<DFiscalDTO> items = _comprobante.parameters.detalle;
            try
            {
                datosCliente(comp.nombre.ToString(), comp.nrodoc.ToString(), comp.dominilio.ToString(), comp.tipiva.ToString());
                // Opened with the "NF" code, which gives a non-fiscal document.
                abrirComprobanteNOFiscal("NF");
                // The total, then each row's obser3, are printed as non-fiscal text padded to 100
                // characters. An empty obser3 prints as "item".
                imprimirTextoNOFiscal("Total Recibo: $" + comp.importetotal.ToString());
                foreach (DFiscalDTO item in items)
                {
                    imprimirTextoNOFiscal(item.obser3.ToString());
                }
                cerrarComprobanteFiscalH(comp.copias, "");
                salida = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                salida = "<response>Error</response><result>error</result>";
                cancelarComp();
            }
            return salida;
        }
        public string cmdCotizacionFiscal()
        {
            string salida = "";
            string tipoTotal = "T";
            var comp = _comprobante.parameters.cabecera;
            List<DFiscalDTO> items = _comprobante.parameters.detalle;
            try
            {
                datosCliente(comp.nombre.ToString(), comp.nrodoc.ToString(), comp.dominilio.ToString(), comp.tipiva.ToString());
                abrirComprobanteNOFiscal("CT");

                // Letters A and Q switch every item to the AJUSTAR_IVA price mode.
                if (comp.letra.ToUpper() == "A" || comp.letra.ToUpper() == "Q") {
                    tipoTotal = "B";
                }

                // Items and general adjustments print as in cmdComprobanteFiscal. No observations,
                // perceptions or payments are sent, and negative quantities print as ordinary
                // items.
                foreach (DFiscalDTO item in items)
                {
                    // Si el Importe es 0, el item se trata como Item Fiscal normal. De lo contrario se trata o bien como Pago o bien como Ajuste.
                    if (item.import == 0)
                    {
                        if (item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper() || item.nota == "Percepcion PyP".ToUpper())
                        {
                            continue;
                        }
                        imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, tipoTotal);
                    }
                }

                if (comp.importedescuento != 0) {
                    setDescuentoRecargoGeneral("Dto. Gral. " + comp.porcentajedescuento.ToString(), comp.importedescuento, comp.letra.ToString());
                }

                if (comp.importerecargo != 0) {
                    setDescuentoRecargoGeneral("Rec. Gral. " + comp.porcentajerecargo.ToString(), comp.importerecargo, comp.letra.ToString());
                }

                cerrarComprobanteFiscalH(comp.copias, "");
                salida = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                salida = "<response>Error</response><result>error</result>";
                cancelarComp();
            }
            return salida;
        }
        public string cmdDocNoFiscal()
        {
            // Documento (Nota de Pedido/Rebajo/Cobro) NO Fiscal
            string salida = "";
            var comp = _comprobante.parameters.cabecera;
            List<DFiscalDTO> items = _comprobante.parameters.detalle;
            try
            {
                // No customer data is loaded; each row's descri becomes one padded text line.
                abrirComprobanteNOFiscal("NF");
                foreach (DFiscalDTO item in items)
                {
                    imprimirTextoNOFiscal(item.descri.ToString());
                }
                cerrarComprobanteFiscalH(comp.copias, "");
                salida = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                salida = "<response>Error</response><result>error</result>";
                cancelarComp();
            }
            return salida;
        }

        public string cmdLeeNumeracionFiscal()
        {
            try
            {
                // A HasarException from the state query becomes the error fragment. Otherwise the
                // numbers are wrapped in the success fragment.
                return "<response>" + convertDtoToXML(leeNumeracionFiscal()) + "</response><result>success</result>";
            }
            catch (HasarException e)
            {
                Console.Out.WriteLine(e.getMessage());
                return "<response>Error</response><result>error</result>";
            }
        }


        // METODOS PRIVADOS

        private short tiposDeCondicionesIVA(double iva)
        {
            short tipoIVA;
            // Only an iva of exactly 0 gives EXENTO. The value goes back as a short, and
            // imprimirItemFiscal casts it back to the enum.
            if (iva == 0) {
                tipoIVA = (short)HasarImpresoraFiscalRG3561.CondicionesIVA.EXENTO;
            }
            else {
                tipoIVA = (short)HasarImpresoraFiscalRG3561.CondicionesIVA.GRAVADO;
            }
            return tipoIVA;
        }

        private short tipoDeComprobante(string tipoComp, string letra)
        {
            short tdc = 0;
            // Letters T and Q are first mapped to B and A; other letters pass unchanged.
            switch (letra) {
                case "T":
                    letra = "B";
                    break;
                case "Q":
                    letra = "A";
                    break;
                default:
                    break;
            }
            // The one-letter codes F, C and D become FC, NC and ND. Two-letter codes pass through,
            // so "NC" works as well as "C".
            switch (tipoComp) {
                case "F":
                    tipoComp = "FC";
                    break;
                case "C":
                    tipoComp = "NC";
                    break;
                case "D":
                    tipoComp = "ND";
                    break;
                default:
                    break;
            }
            // Under "FC" and "TF", only letters A and B map to an id. Letter C, or a document code
            // other than FC, NC and ND, leaves 0, which abrirComprobanteFiscales rejects.
            switch (gTipoCompFiscal)
            {
                case "FC":
                    switch (tipoComp)
                    {
                        case "FC":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.FACTURA_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.FACTURA_B;
                                    break;
                            }
                            break;
                        case "NC":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_CREDITO_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_CREDITO_B;
                                    break;
                            }
                            break;
                        case "ND":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_DEBITO_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.NOTA_DEBITO_B;
                                    break;
                            }
                            break;
                    }
                    break;
                case "TF":
                    switch (tipoComp) {
                        case "FC":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_B;
                                    break;

                            }
                            break;
                        case "NC":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_CREDITO_B;
                                    break;
                            }
                            break;
                        case "ND":
                            switch (letra)
                            {
                                case "A":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_DEBITO_A;
                                    break;
                                case "B":
                                    tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_NOTA_DEBITO_B;
                                    break;
                            }
                            break;
                    }
                    break;
                case "TQ":
                    // This branch ignores the document code and maps both B and C to
                    // TIQUE_FACTURA_C.
                    switch (letra) {
                        case "B":
                            tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_C;
                            break;
                        case "C":
                            tdc = (short)HasarImpresoraFiscalRG3561.TiposComprobante.TIQUE_FACTURA_C;
                            break;
                        default:
                            Console.Out.WriteLine("Sólo pueden emitirse tickets a Consumidores Finales.");
                            break;
                    }
                    break;
                default:
                    Console.Out.WriteLine("Error en el tipo global de Comprobante.");
                    break;
            }
            return tdc;
        }

        /// <summary>
        /// Shapes text for the printer. "%24" is turned back into "$". Blank text becomes "item".
        /// Text of largo characters or more is cut to largo. Shorter text is padded with spaces
        /// to largo, so "abc" with 100 becomes 100 characters long.
        /// </summary>
        private string cTextoFiscal(string cadena, int largo)
        {
            string res = "";
            cadena = cadena.Replace("%24", "$");
            // Whitespace-only text counts as blank. With a largo under 4, "item" keeps its full
            // four characters because the loop doesn't run. The "%24" replacement happens first,
            // so each one counts as one character toward largo.
            if (cadena.Trim() == "")
            {
                res = "item";
                for (int i = res.Length; i < largo; i++)
                {
                    res += " ";
                }
            }
            else
            {
                if (cadena.Length >= largo)
                {
                    res = cadena.Substring(0, largo);
                }
                else
                {
                    res = cadena;
                    for (int i = res.Length; i < largo; i++)
                    {
                        res += " ";
                    }
                }
            }
            return res;
        }

        private string convertDtoToXML(NumerosDTO num)
        {
            string xml = "";
            // The tags are written entity-escaped, so the numbers arrive as text inside the
            // response element rather than as child elements. NUMERONDBA comes before NUMERONDB.
            xml = "&lt;group&gt;&lt;data&gt;";
            xml = xml + "&lt;NUMEROTICKETA&gt;" + num.NumeroTicketA.ToString() + "&lt;/NUMEROTICKETA&gt;" + "&lt;NUMEROTICKETB&gt;" + num.NumeroTicketB.ToString() + "&lt;/NUMEROTICKETB&gt;" + "&lt;NUMEROTICKETC&gt;" + num.NumeroTicketC.ToString() + "&lt;/NUMEROTICKETC&gt;" + "&lt;NUMERONCA&gt;" + num.NumeroNCA.ToString() + "&lt;/NUMERONCA&gt;" + "&lt;NUMERONCB&gt;" + num.NumeroNCB.ToString() + "&lt;/NUMERONCB&gt;" + "&lt;NUMERONCC&gt;" + num.NumeroNCC.ToString() + "&lt;/NUMERONCC&gt;" + "&lt;NUMERONCF&gt;" + num.NumeroNCF.ToString() + "&lt;/NUMERONCF&gt;" + "&lt;NUMERONDA&gt;" + num.NumeroNDA.ToString() + "&lt;/NUMERONDA&gt;" + "&lt;NUMERONDBA&gt;" + num.NumeroNDBA.ToString() + "&lt;/NUMERONDBA&gt;"+ "&lt;NUMERONDB&gt;" + num.NumeroNDB.ToString()+ "&lt;/NUMERONDB&gt;" + "&lt;NUMEROREMITO&gt;" + num.NumeroRemito.ToString() + "&lt;/NUMEROREMITO&gt;"+ "&lt;NUMERODOCNF&gt;" + num.NumeroDocNF.ToString() + "&lt;/NUMERODOCNF&gt;";
            xml += "&lt;/data&gt;&lt;/group&gt;";
            return xml;
        }
        
        private void leeParametrosIni()
        {
            // Read once, from the constructor; a missing file throws there.
            string[] lines = File.ReadAllLines("C:\\TSSQL\\InterfazDispositivo.ini");
            foreach (string s in lines)
            {
                // Any line containing "IP=" anywhere counts, and the last such line wins. The
                // value is the line with every "IP=" removed and no trimming, so "IP=x" gives "x"
                // and a trailing space would be kept.
                if (s.IndexOf("IP=") >= 0)
                {
                    _ip = s.ToString().Replace("IP=", "");
                }
            }
        }
    }
}
