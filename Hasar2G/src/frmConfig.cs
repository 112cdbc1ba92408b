/*
 * Runs a Windows form that drives one of two fiscal printer back ends, chosen by rbtTipoEpson: the
 * HasarImpresoraFiscalRG3561 object p, reached at the IP in mtxtboxIp, or the fiscalComandos
 * object fiscalEpson. Tile clicks call private fiscal methods that branch on that radio button.
 * Most of them put errors or printer data into the shared results dictionary, which showResults
 * shows in a modal frmResults and then empties. The IP and printer type are kept in an ini file
 * that frmConfig_Load reads and that text or radio changes rewrite. The form also starts and stops
 * the nancyC host, shows local pages in an embedded browser and hides to a tray icon when
 * minimized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ClassLibraryEpson;
using hfl.argentina;

namespace Hasar2G
{
    public partial class frmConfig : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Used by every non-Epson branch. conectar in abrirConexion has to succeed before its
        /// other calls can reach the device.
        /// </summary>
        private HasarImpresoraFiscalRG3561 p = new HasarImpresoraFiscalRG3561();
        //classe propia Nancy
        private nancyCom.Program nancyC = new nancyCom.Program();
        // variables de la clase.
        private string gTipoCompFiscal = "TF";
        /// <summary>
        /// Filled by leeParametrosIni and then copied into mtxtboxIp during load; nothing else
        /// reads it.
        /// </summary>
        private string ipControlador;
        /// <summary>
        /// Shared by every operation on the form. Dictionary.Add throws ArgumentException on a key
        /// that is already present, so each operation relies on the dictionary being empty when it
        /// starts. showResults restores that by clearing it after each dialog.
        /// </summary>
        private Dictionary<string, string> results = new Dictionary<string, string>();

        // epson
        fiscalComandos fiscalEpson = new fiscalComandos(9600, "0");

        public frmConfig()
        {
            InitializeComponent();
        }

        private void frmConfig_Load(object sender, EventArgs e)
        {
            // Runs before mtxtboxIp.Text is set below. Setting the text fires TextChanged, which
            // rewrites the ini file, so the file must be read first or its TipoFiscal line would
            // already be rewritten as Hasar.
            leeParametrosIni();
            // Index 0 is the first page added in the designer, the connection page.
            mtabControlOptions.SelectedIndex = 0;
            // After leeParametrosIni the field is never null. It is empty only when the file holds
            // an "IP=" line with nothing after it, and that blank is replaced by the same default
            // that leeParametrosIni sets.
            if (ipControlador.ToString() == "")
            {
                ipControlador = "192.168.1.1";
            }
            // Fires mtxtboxIp_TextChanged, which writes the IP and the printer type to the ini file.
            mtxtboxIp.Text = ipControlador.ToString();
            // Starts the host on every load, whatever the toggle showed before.
            nancyC.start();
            // mtglNancyHost_Click is wired to Click, not to CheckedChanged. Setting Checked here
            // only makes the toggle match the host that was just started.
            mtglNancyHost.Checked = true;
        }

        private void frmConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the host when the form closes, whether it was started at load or by the
            // toggle.
            nancyC.stop();
        }

        private void frmConfig_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window from the taskbar. The tray icon is then the only way
            // back, through minIcon_MouseDoubleClick.
            if (FormWindowState.Minimized == WindowState)
            {
                Hide();
                minIcon.Visible = true;
            }
        }

        private void minIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show comes before the state is reset to Normal, so the window reappears at its
            // normal size rather than still minimized.
            Show();
            WindowState = FormWindowState.Normal;
            minIcon.Visible = false;
        }

        private void mtileConectar_Click(object sender, EventArgs e)
        {
            abrirConexion();
        }

        private void mtileCierreX_Click(object sender, EventArgs e)
        {
            // The Epson branch prints the report but adds nothing to results. Only an exception
            // from it is shown, in a plain message box.
            if (rbtTipoEpson.Checked)
            {
                try
                {
                    fiscalEpson.imprimirCierreX();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // cierreXFiscal returns the same dictionary instance it filled, so this assignment
                // keeps the field pointing at the shared object.
                results = cierreXFiscal();
                showResults("Cierre X");
            }
        }

        private void mtileCierreZ_Click(object sender, EventArgs e)
        {
            if (rbtTipoEpson.Checked)
            {
                try
                {
                    fiscalEpson.imprimirCierreZ();
                }
                catch (System.Exception ex)
                {

                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Only HasarException is caught inside cierreZFiscal; any other exception type
                // leaves both that method and this handler.
                results = cierreZFiscal();
                showResults("Cierre Z");
            }
        }

        private void mtileCancelar_Click(object sender, EventArgs e)
        {
            cancelarComp();
        }

        private void mtileAbrirComp_Click(object sender, EventArgs e)
        {
            // Fixed test values. With gTipoCompFiscal left at "TF", "FC" and "B" resolve to
            // TICKET_FACTURA_B in tipoDeComprobante.
            string tipoComp = "FC";
            string nombre = "Consumidor Final";
            string nroDoc = "12345678";
            string domicilio = "Domicilio 1234";
            string letra = "B";
            // Customer data is loaded before the document is opened. Each step reports its own
            // failure, so an error here does not stop the open call that follows.
            datosCliente(nombre, nroDoc, domicilio);
            abrirComprobanteFiscales(tipoComp, letra);
        }

        private void mtileImprimirItem_Click(object sender, EventArgs e)
        {
            string descripcion = "Item de Prueba";
            // The short widens to double in the imprimirItemFiscal call.
            short cantidad = 1;
            double monto = 1;
            double iva = 21;
            double impInt = 0;
            imprimirItemFiscal(descripcion, cantidad, monto, iva, impInt);
        }

        private void mtileCerrarComp_Click(object sender, EventArgs e)
        {
            cerrarComprobanteFiscalH();
        }

        private void mtileFechaHora_Click(object sender, EventArgs e)
        {
            // Adds one fixed key, which works only because showResults cleared the dictionary
            // after the previous dialog.
            results.Add("Solicitud de información", mostrarFechayHora());
            showResults("obtener Fecha y Hora");
        }

        private void mtileCerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mtxtboxIp_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, so each keystroke rewrites the whole ini file with the current
            // text and printer type.
            guardaParametrosIni();
        }

        private void mtileDiagnosticos_Click(object sender, EventArgs e)
        {
            // The diagnostic reads only p, whatever printer type is selected. cambiaTipoFiscal
            // hides this tile in Epson mode.
            results = diagnosticoFiscal();
            showResults("Diagnostico Fiscal");
        }

        private void pictureBox1_DoubleClick(object sender, EventArgs e)
        {
            frmAcercaDeIntDis f = new frmAcercaDeIntDis();
            f.ShowDialog();
        }

        //HTTP REQUEST
        private void mtileComZeus_Click(object sender, EventArgs e)
        {
            // Refresh runs before the new Url is set, and the page is loaded from the local host
            // that nancyC serves.
            wbrResult.Refresh(WebBrowserRefreshOption.Completely);
            wbrResult.Url = new Uri("https://127.0.0.1:8998/");
        }

        private void mtileVersionNancy_Click(object sender, EventArgs e)
        {
            wbrResult.Refresh(WebBrowserRefreshOption.Completely);
            // Same host as the root page. wbrResult_DocumentCompleted does not zoom this page,
            // because it matches only the root URL.
            wbrResult.Url = new Uri("https://127.0.0.1:8998/Version/");
        }

        private void mtglNancyHost_Click(object sender, EventArgs e)
        {
            // MetroToggle flips Checked before Click runs, so the new state decides whether the
            // host is started or stopped.
            if (mtglNancyHost.Checked)
            {
                nancyC.start();
            }
            else
            {
                nancyC.stop();
            }
        }

        private void wbrResult_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Uri url = new Uri("https://127.0.0.1:8998/");
            // Uri.Equals compares the full address, so only the root page is zoomed to 50% and the
            // version page keeps its normal size.
            if (wbrResult.Url.Equals(url))
            {
                wbrResult.Document.Body.Style = "zoom:50%;";
            }
        }
        //FIN HTTP REQUEST

        /***************METODOS FISCALES**************/
        private void abrirConexion()
        {
            try
            {
                // Epson mode ignores the IP text and only runs probarConexion.
                if (rbtTipoEpson.Checked)
                {
                    System.Console.Out.WriteLine("Abrir conexion fiscal EPSON");
                    fiscalEpson.probarConexion();
                }
                else
                {
                    // The IP is saved before connecting, so the ini file always holds the last
                    // address a connection was tried with.
                    guardaParametrosIni();
                    System.Console.Out.WriteLine("Abrir conexion fiscal HASAR");
                    p.conectar(mtxtboxIp.Text);
                }
                // The label turns green only when neither branch throws.
                lblConexion.Text = "Conectado";
                lblConexion.ForeColor = System.Drawing.Color.Green;
            }
            catch (hfl.argentina.HasarException ex)
            {
                lblConexion.Text = "Sin conexion";
                lblConexion.ForeColor = System.Drawing.Color.Red;
                results.Add("Error al conectar", ex.getMessage());
                showResults("Conectar");
            }
            catch (System.Exception ex)
            {
                lblConexion.Text = "Sin conexion";
                lblConexion.ForeColor = System.Drawing.Color.Red;
                results.Add("Error al conectar", ex.Message.ToString());
                showResults("Conectar");
            }
        }

        private void cancelarComp()
        {
            try
            {
                if (rbtTipoEpson.Checked)
                {
                    fiscalEpson.cancelarComprobanteFiscal();
                }
                else
                {
                    // Cancels the document in progress on p; failures are reported under the same
                    // keys as in the Epson branch.
                    p.Cancelar();
                }
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al cancelar Comprobante", ex.getMessage());
                showResults("Cancelar Comprobante");

            }
            catch (System.Exception ex)
            {
                results.Add("Error al cancelar Comprobante", ex.Message.ToString());
                showResults("Cancelar Comprobante");
            }
        }

        private void cerrarComprobanteFiscalH()
        {
            try
            {
                if (rbtTipoEpson.Checked)
                {
                    fiscalEpson.cerrarComprobanteFiscal();
                }
                else
                {
                    short copias = 0;
                    String emailFactura = "";
                    // Zero copies and an empty e-mail address are passed to CerrarDocumento.
                    p.CerrarDocumento(copias, emailFactura);
                }
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al cerrar Comprobante", ex.getMessage());
                showResults("Cerrar Comprobante");
            }
            catch (System.Exception ex)
            {
                results.Add("Error al cerrar Comprobante", ex.Message.ToString());
                showResults("Cerrar Comprobante");
            }
        }

        private void datosCliente(string nombre, string nroDoc, string domicilio)
        {
            try
            {
                if (rbtTipoEpson.Checked)
                {
                    // Passes the literal "C" as the fourth argument on every call.
                    fiscalEpson.datosCliente(nombre, nroDoc, domicilio, "C");
                }
                else
                {
                    // Every customer is loaded as a final consumer with a DNI document type, and
                    // the last three text arguments are empty.
                    p.CargarDatosCliente(nombre, nroDoc, HasarImpresoraFiscalRG3561.TiposDeResponsabilidadesCliente.IMPRESORA_FISCAL_RG3561_CONSUMIDOR_FINAL, HasarImpresoraFiscalRG3561.TiposDeDocumentoCliente.IMPRESORA_FISCAL_RG3561_DNI, domicilio, "", "", "");
                }
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al Cargar Cliente", ex.getMessage());
                showResults("Cargar Cliente");
            }
            catch (System.Exception ex)
            {
                results.Add("Error al Cargar Cliente", ex.Message.ToString());
                showResults("Cargar Cliente");
            }
        }

        private void abrirComprobanteFiscales(string tipoComp, string letra)
        {
            // Computed before the try and used only by the non-Epson branch. When tipoComp or
            // letra match no case, the value is 0 and that 0 is still cast to TiposComprobante and
            // sent.
            short comprobante = tipoDeComprobante(tipoComp, letra);
            try
            {
                if (rbtTipoEpson.Checked)
                {
                    fiscalEpson.abrirComprobanteFiscales(tipoComp, letra);
                }
                else
                {
                    p.AbrirDocumento((HasarImpresoraFiscalRG3561.TiposComprobante)comprobante);
                }
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al abrir Comprobante", ex.getMessage().ToString());
                showResults("Abrir Comprobante");
            }
            catch (System.Exception ex)
            {
                results.Add("Error al abrir Comprobante", ex.Message.ToString());
                showResults("Abrir Comprobante");
            }
        }

        private void imprimirItemFiscal(string descripcion, double cantidad, double monto, double iva, double impInt)
        {
            // Only the non-Epson branch gets the 50-character padded text; fiscalEpson receives
            // descripcion as it was passed in.
            string descItem = cTextoFiscal(descripcion, 50);
            try
            {
                if (rbtTipoEpson.Checked)
                {
                    // Passes the literal "A" as the last argument.
                    fiscalEpson.imprimirItemFiscal(descripcion, cantidad, monto, iva, impInt, "A");
                }
                else
                {
                    // The item is gravado, with the amount added, impInt taken as an alicuota, the
                    // total shown on the display and the price taken as final with IVA. "1" is
                    // passed as the last argument.
                    p.ImprimirItem(descItem, cantidad, monto, HasarImpresoraFiscalRG3561.CondicionesIVA.IMPRESORA_FISCAL_RG3561_GRAVADO, iva, HasarImpresoraFiscalRG3561.ModosDeMonto.IMPRESORA_FISCAL_RG3561_MODO_SUMA_MONTO, HasarImpresoraFiscalRG3561.ModosDeImpuestosInternos.IMPRESORA_FISCAL_RG3561_ALICUOTA, impInt, HasarImpresoraFiscalRG3561.ModosDeDisplay.IMPRESORA_FISCAL_RG3561_MOSTRAR_TOTAL, HasarImpresoraFiscalRG3561.ModosDePrecio.IMPRESORA_FISCAL_RG3561_PRECIO_FINAL_CON_IVA, "1");
                }
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al Imprimir Item", ex.getMessage());
                showResults("Imprimir Item");
            }
            catch (System.Exception ex)
            {
                results.Add("Error al Imprimir Item", ex.Message.ToString());
                showResults("Imprimir Item");
            }
        }

        private Dictionary<string, string> cierreZFiscal()
        {
            try
            {
                // Closes the day with a Z report and copies nineteen of its counters and totals
                // into results as strings, with separate groups for DF, DNFH and NC.
                HasarImpresoraFiscalRG3561.RespuestaCerrarJornadaFiscal res = p.CerrarJornadaFiscal(HasarImpresoraFiscalRG3561.TipoReporte.IMPRESORA_FISCAL_RG3561_REPORTE_Z);
                results.Add("Fecha", res.Z.getFecha().ToString());
                results.Add("Informe Nro", res.Z.getNumero().ToString());
                results.Add("DF Cantidad de cancelados", res.Z.getDF_CantidadCancelados().ToString());
                results.Add("DF Cantidad de emitidos", res.Z.getDF_CantidadEmitidos().ToString());
                results.Add("DF Total", res.Z.getDF_Total().ToString());
                results.Add("DF Total Exento", res.Z.getDF_TotalExento().ToString());
                results.Add("DF Total Gravado", res.Z.getDF_TotalGravado().ToString());
                results.Add("DF Total IVA", res.Z.getDF_TotalIVA().ToString());
                results.Add("DF Total No Gravado", res.Z.getDF_TotalNoGravado().ToString());
                results.Add("DF Total Tributo", res.Z.getDF_TotalTributos().ToString());
                results.Add("DNFH Cantidad de emitidos", res.Z.getDNFH_CantidadEmitidos().ToString());
                results.Add("DNFH Total", res.Z.getDNFH_Total().ToString());
                results.Add("NC Cantidad de cancelados", res.Z.getNC_CantidadCancelados().ToString());
                results.Add("NC Cantidad de emitidos", res.Z.getNC_CantidadEmitidos().ToString());
                results.Add("NC Total", res.Z.getNC_Total().ToString());
                results.Add("NC Total Exento", res.Z.getNC_TotalExento().ToString());
                results.Add("NC Total Gravado", res.Z.getNC_TotalGravado().ToString());
                results.Add("NC Total IVA", res.Z.getNC_TotalIVA().ToString());
                results.Add("NC Total No Gravado", res.Z.getNC_TotalNoGravado().ToString());
                results.Add("NC Total Tributo", res.Z.getNC_TotalTributos().ToString());
            }
            catch (hfl.argentina.HasarException ex)
            {
                // On failure, results may already hold the keys added before the exception,
                // followed by this error entry.
                results.Add("Error al emitir cierre Z", ex.getMessage());
            }
            return results;
        }

        private Dictionary<string, string> cierreZxFecha(DateTime desde, DateTime hasta, bool global)
        {
            try
            {
                // Starts as an individual report and switches to REPORTE_EN_ARCHIVO only when
                // global is true.
                HasarImpresoraFiscalRG3561.TipoReporteAuditoria tipo = HasarImpresoraFiscalRG3561.TipoReporteAuditoria.IMPRESORA_FISCAL_RG3561_REPORTE_INDIVIDUAL; /* Individual */
                if (global)
                {
                    tipo = HasarImpresoraFiscalRG3561.TipoReporteAuditoria.IMPRESORA_FISCAL_RG3561_REPORTE_EN_ARCHIVO; /* Global */
                }
                p.ReportarZetasPorFecha(desde, hasta, tipo);
                // The key shows the range as day/month/year. For example, day 5 and month 3 become
                // "05/03/" followed by the year.
                results.Add("Fecha desde " + convertFechaFiscal(desde) + " hasta " + convertFechaFiscal(hasta), "Emitido correctamente");
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al emitir cierre Z por Fecha", ex.getMessage());
            }
            return results;
        }

        private Dictionary<string, string> cierreZxNro(short desde, short hasta, bool global)
        {
            try
            {
                HasarImpresoraFiscalRG3561.TipoReporteAuditoria tipo = HasarImpresoraFiscalRG3561.TipoReporteAuditoria.IMPRESORA_FISCAL_RG3561_REPORTE_INDIVIDUAL; /* Individual */
                if (global)
                {
                    tipo = HasarImpresoraFiscalRG3561.TipoReporteAuditoria.IMPRESORA_FISCAL_RG3561_REPORTE_EN_ARCHIVO; /* Global */
                }
                p.ReportarZetasPorNumeroZeta(desde, hasta, tipo);
                // With desde 3 and hasta 7 the key reads "Numero desde 3 hasta 7".
                results.Add("Numero desde " + desde + " hasta " + hasta, "Emitido correctamente");
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al emitir cierre Z por Numero", ex.getMessage());
            }
            return results;
        }

        private Dictionary<string, string> cierreXFiscal()
        {
            // This first instance is replaced as soon as CerrarJornadaFiscal returns.
            HasarImpresoraFiscalRG3561.RespuestaCerrarJornadaFiscal res = new HasarImpresoraFiscalRG3561.RespuestaCerrarJornadaFiscal();
            try
            {
                res = p.CerrarJornadaFiscal(HasarImpresoraFiscalRG3561.TipoReporte.IMPRESORA_FISCAL_RG3561_REPORTE_X);
                // Only the number and the DF total of the X report are shown.
                results.Add("Numero de cierre X", res.X.getNumero().ToString());
                results.Add("Total", res.X.getDF_Total().ToString());
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al emitir cierre X", ex.getMessage());
            }
            return results;
        }

        private string mostrarFechayHora()
        {
            string resultado;
            try
            {
                // Both branches return text rather than throwing, because any exception is turned
                // into the error string below.
                if (rbtTipoEpson.Checked)
                {
                    System.DateTime fecha = fiscalEpson.ConsultarFechayHoraFiscal();
                    resultado = "Fecha y hora: " + fecha + ".";
                }
                else
                {
                    HasarImpresoraFiscalRG3561.RespuestaConsultarFechaHora fecha = p.ConsultarFechaHora();
                    // "d" is the short date pattern of the current culture, so the date format
                    // follows the machine's settings.
                    resultado = "Fecha: " + fecha.getFecha().ToString("d") + " - Hora: " + fecha.getHora().ToString() + ".";
                }
            }
            catch (Exception ex)
            {
                resultado = "Error al obtener la fecha y hora del controlador. \nMensaje: " + ex.Message.ToString();
            }
            return resultado;
        }

        private Dictionary<string, string> diagnosticoFiscal()
        {
            try
            {
                // One status query supplies all seven entries; the training-mode flag comes from
                // EstadoAuxiliar.
                HasarImpresoraFiscalRG3561.RespuestaConsultarEstado estado = p.ConsultarEstado();
                results.Add("Modo Entrenamiento", estado.EstadoAuxiliar.getModoEntrenamiento().ToString());
                results.Add("Estado Interno", estado.getEstadoInterno().ToString());
                results.Add("Cantidad Cancelados", estado.getCantidadCancelados().ToString());
                results.Add("Cantidad Emitidos", estado.getCantidadEmitidos().ToString());
                results.Add("Codigo Comprobante", estado.getCodigoComprobante().ToString());
                results.Add("Comprobante en Curso", estado.getComprobanteEnCurso().ToString());
                results.Add("Numero Ultimo Comprobante", estado.getNumeroUltimoComprobante().ToString());
            }
            catch (hfl.argentina.HasarException ex)
            {
                results.Add("Error al obtener Diagnostico", ex.getMessage());
            }
            return results;
        }
        /************FUNCIONES************/
        private short tipoDeComprobante(string tipoComp, string letra)
        {
            // Stays 0 whenever no case below matches, and callers do not check for that value.
            short comprobante = 0;
            // gTipoCompFiscal is set only where it is declared, to "TF", so only the ticket branch
            // below is reached. "FC" with "A" gives TICKET_FACTURA_A, and "NC" with "B" gives
            // NOTA_CREDITO_TIQUE_B.
            switch (gTipoCompFiscal)
            {
                case "FC":
                    switch (tipoComp)
                    {
                        case "FC":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_FACTURA_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_FACTURA_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "NC":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "ND":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;

                case "TF":
                    switch (tipoComp)
                    {
                        case "FC":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_TICKET_FACTURA_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_TICKET_FACTURA_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "NC":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_TIQUE_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_TIQUE_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case "ND":
                            switch (letra)
                            {
                                case "A":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_TIQUE_A;
                                    break;
                                case "B":
                                    comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_TIQUE_B;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;

                case "TQ":
                    // This branch looks only at letra and ignores tipoComp.
                    switch (letra)
                    {
                        case "B":
                            comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_TIQUE_FACTURA_C;
                            break;
                        case "C":
                            comprobante = (short)HasarImpresoraFiscalRG3561.TiposComprobante.IMPRESORA_FISCAL_RG3561_TIQUE_FACTURA_C;
                            break;
                        default:
                            System.Console.Out.WriteLine("Sólo pueden emitirse tickets a Consumidores Finales.");
                            break;
                    }
                    break;
                default:
                    System.Console.Out.WriteLine("Error en el tipo global de Comprobante.");
                    break;
            }
            return comprobante;
        }

        /// <summary>
        /// Truncates text of at least largo characters to exactly largo. Shorter text is padded
        /// with spaces up to largo. With largo 50, "abc" becomes 50 characters, and blank input
        /// becomes "item" plus 46 spaces.
        /// </summary>
        private string cTextoFiscal(string cadena, int largo)
        {
            string resultado = "";
            // Trim on a null cadena throws NullReferenceException, so callers must pass a string.
            if (cadena.Trim().Equals(""))
            {
                resultado = "item";
                for (int i = resultado.Length; i < largo; i++)
                {
                    resultado += " ";
                }
            }
            else
            {
                // A length equal to largo also takes this branch, and Substring then returns the
                // whole string unchanged.
                if (!(cadena.Length < largo))
                {
                    resultado = cadena.Substring(0, largo);
                }
                else
                {
                    resultado = cadena;
                    for (int j = resultado.Length; j < largo; j++)
                    {
                        resultado += " ";
                    }
                }
            }
            return resultado;
        }

        private void leeParametrosIni()
        {
            // The default is set before the file check, so a missing file still leaves a usable
            // IP.
            ipControlador = "192.168.1.1";
            if (!System.IO.File.Exists(@"C:\TSSQL\InterfazDispositivo.ini".Replace('\\', System.IO.Path.DirectorySeparatorChar)))
            {
                return;
            }
            string[] lines = System.IO.File.ReadAllLines(@"C:\TSSQL\InterfazDispositivo.ini");
            foreach (string s in lines)
            {
                // Matches "IP=" anywhere in a line, and Replace removes every occurrence. If
                // several lines match, the last one wins.
                if (!(s.IndexOf("IP=") < 0))
                {
                    ipControlador = s.ToString().Replace("IP=", "");
                }
                if (!(s.IndexOf("TipoFiscal=") < 0))
                {
                    // Only the exact value "E" changes the radio button. Any other value keeps the
                    // designer's Hasar selection, and setting Checked here fires
                    // rbtTipoEpson_CheckedChanged, which hides the Epson-only controls.
                    if (s.ToString().Replace("TipoFiscal=", "").Equals("E"))
                    {
                        rbtTipoEpson.Checked = true;
                    }
                }

            }

        }

        private string convertFechaFiscal(DateTime fecha)
        {
            string resFecha;
            // Day and month are padded to two digits by hand. The year is appended as
            // DateTime.Year prints it.
            if (fecha.Day < 10)
            {
                resFecha = "0" + fecha.Day + "/";
            }
            else
            {
                resFecha = fecha.Day + "/";
            }
            if (fecha.Month < 10)
            {
                resFecha = resFecha + "0" + fecha.Month + "/";
            }
            else
            {
                resFecha = resFecha + fecha.Month + "/";
            }
            resFecha = resFecha + fecha.Year;
            return resFecha;
        }


        private void showResults(string result)
        {
            // The dialog is modal, so the entries stay in place until it closes and are cleared
            // only afterwards. Every operation on the form depends on that clear.
            frmResults frm = new frmResults(result, results);
            frm.ShowDialog();
            results.Clear();
        }

        private void mtileReportZNro_Click(object sender, EventArgs e)
        {
            if (rBtnNumero.Checked)
            {
                // Convert.ToInt16 throws on empty text or on values outside -32768..32767. That
                // happens here, before cierreZxNro, and is shown as the report's error.
                try
                {
                    // Both text boxes are converted before cierreZxNro is called, so a bad value
                    // in either one means no report is requested.
                    results = cierreZxNro(Convert.ToInt16(txtBoxDsdNro.Text), Convert.ToInt16(txtBoxHstNro.Text), chkBoxGlobal.Checked);
                }
                catch (System.Exception ex)
                {
                    results.Add("Error al emitir cierre Z por Numero", ex.Message.ToString());
                }
                showResults("Cierre Z por Numero");
            }
            else
            {
                // Dates come straight from the pickers. Their designer limits keep both values
                // between the pickers' MinDate and MaxDate.
                results = cierreZxFecha(dtpDsdFecha.Value, dtpHstFecha.Value, chkBoxGlobal.Checked);
                showResults("Cierre Z por Fecha");
            }
        }

        private void txtBoxDsdNro_KeyPress(object sender, KeyPressEventArgs e)
        {
            // char.IsNumber accepts every Unicode numeric character, not just 0–9. Backspace is
            // let through so digits can be deleted.
            if (!(char.IsNumber(e.KeyChar))
                && (e.KeyChar != (char)Keys.Back))
            {
                results.Add("Error.", "Solo se permiten numeros.");
                showResults("Error de datos.");
                // Marking the event handled keeps the rejected character out of the box, after the
                // error dialog has closed.
                e.Handled = true;
            }
        }

        private void txtBoxHstNro_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter as txtBoxDsdNro_KeyPress, applied to the upper bound of the range.
            if (!(char.IsNumber(e.KeyChar))
                && (e.KeyChar != (char)Keys.Back))
            {
                results.Add("Error.", "Solo se permiten numeros.");
                showResults("Error de datos.");
                e.Handled = true;
            }
        }

        private void rBtnFecha_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when rBtnFecha is checked and when it is unchecked, and
            // checking rBtnNumero in the same group unchecks it. Each switch therefore flips every
            // control once. The designer starts with the number controls disabled and the date
            // controls enabled, so the two sets stay opposite.
            mlblDsdNro.Enabled = !mlblDsdNro.Enabled;
            mlblHstNro.Enabled = !mlblHstNro.Enabled;
            txtBoxDsdNro.Enabled = !txtBoxDsdNro.Enabled;
            txtBoxHstNro.Enabled = !txtBoxHstNro.Enabled;
            mlblDesdeFecha.Enabled = !mlblDesdeFecha.Enabled;
            mlblHastaFecha.Enabled = !mlblHastaFecha.Enabled;
            dtpDsdFecha.Enabled = !dtpDsdFecha.Enabled;
            dtpHstFecha.Enabled = !dtpHstFecha.Enabled;
        }

        private void rbtTipoEpson_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck. cambiaTipoFiscal reads the current state, so both
            // transitions update the layout.
            cambiaTipoFiscal();
        }
        #region /****Metodos para el tipo fiscal según selección*********************/
        public void cambiaTipoFiscal()
        {
            // Epson mode hides the IP entry, the report-by-range group and three tiles from the
            // Varios page, so their handlers cannot be reached from the UI.
            if (rbtTipoEpson.Checked)
            {
                mtileConectar.Text = "Conectar por USB";
                mtxtboxIp.Visible = false;
                mlblIp.Visible = false;
                grpBoxModo.Visible = false;
                mtileAbrirGabeta.Visible = false;
                mtileDiagnosticos.Visible = false;
                mtileCambiarFecha.Visible = false;
            }
            else
            {
                mtileConectar.Text = "Abrir Conexion";
                mtxtboxIp.Visible = true;
                mlblIp.Visible = true;
                grpBoxModo.Visible = true;
                mtileAbrirGabeta.Visible = true;
                mtileDiagnosticos.Visible = true;
                mtileCambiarFecha.Visible = true;
            }
        }
        #endregion

        private void mtxtboxIp_Click(object sender, EventArgs e)
        {

        }

        private void rbtTipoEpson_Click(object sender, EventArgs e)
        {
            // A radio button's Checked state is updated before Click is raised, so the saved type
            // is the newly selected one.
            guardaParametrosIni();
        }

        private void rbtTipoHasar_Click(object sender, EventArgs e)
        {
            guardaParametrosIni();
        }

        /// <summary>
        /// Writes the IP and the printer type the window shows to the ini file the service reads.
        /// </summary>
        private void guardaParametrosIni()
        {
            // The whole file is overwritten with two CRLF-separated lines, IP= and TipoFiscal=
            // followed by E or H. leeParametrosIni reads the same keys back on the next load.
            File.WriteAllText(@"C:\TSSQL\InterfazDispositivo.ini", "IP=" + mtxtboxIp.Text.ToString() + "\r\nTipoFiscal=" + (rbtTipoEpson.Checked ? "E" : "H"));
        }
    }
}
