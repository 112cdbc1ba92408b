/*
 * Tests the configuration window end to end. Each test opens a Ventana with a TipoFiscal, clicks
 * tiles, then checks the dialogs, labels, the ini file and whether the HTTPS service answers. The
 * H runs cover connecting, test receipts, X and Z closes, diagnostics and the service toggle. The
 * E runs check how the same tiles behave for that type. Responde probes the service through
 * Servicio.Get, and Esperar pumps messages while the window catches up. Every window is disposed
 * in its using block, so each one starts from a new form and a freshly written ini.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("Ventana")]
    public class VentanaTests
    {
        public VentanaTests()
        {
            ServicePointManager.ServerCertificateValidationCallback = (a, b, c, d) => true;
        }

        /// <summary>Lets the window manager answer, for up to two seconds.</summary>
        static void Esperar(Func<bool> hecho)
        {
            // At most 40 rounds of 50 ms, about two seconds, stopping early once hecho returns
            // true.
            for (int i = 0; i < 40 && !hecho(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // One more pump, so messages posted by the last change are handled even when the loop
            // ended early or ran out.
            Application.DoEvents();
        }

        static bool Responde()
        {
            try
            {
                // True only when something answers /Version with 2.1.0; a refused connection
                // surfaces as WebException and counts as not answering.
                return Servicio.Get("/Version") == "2.1.0";
            }
            catch (WebException)
            {
                return false;
            }
        }

        [Fact]
        public void AbreConElIniSirveYAlCerrarDetieneElServicio()
        {
            using (var ventana = new Ventana("H"))
            {
                Assert.Equal("127.0.0.1", ventana.Control<TextBox>("mtxtboxIp").Text);
                // The toggle shows the service running on open, and the next probe confirms it.
                Assert.True(ventana.Control<CheckBox>("mtglNancyHost").Checked);
                Assert.True(Responde());
                ventana.Clic("mtpInit", "mtileCerrar");
                // Closing through the tile disposes the form and also stops the service, so the
                // probe must now fail.
                Assert.True(ventana.Form.IsDisposed);
                Assert.False(Responde());
            }
        }

        [Fact]
        public void AbrirConexion()
        {
            using (var ventana = new Ventana("H"))
            {
                // An empty IP makes connecting fail, and without a connection opening a receipt is
                // refused too.
                ventana.Control<TextBox>("mtxtboxIp").Text = "";
                Assert.Contains("Error al conectar=Direccion IP invalida", ventana.Clic("mtpInit", "mtileConectar"));
                Assert.Equal("Sin conexion", ventana.Control<Label>("lblConexion").Text);
                Assert.Contains("Error al abrir Comprobante=No hay conexion con el controlador fiscal.", ventana.Clic("mtbCompTest", "mtileAbrirComp"));
                ventana.Control<TextBox>("mtxtboxIp").Text = "127.0.0.1";
                // An empty string means no dialog opened: the connection succeeded without a
                // message.
                Assert.Equal("", ventana.Clic("mtpInit", "mtileConectar"));
                Assert.Equal("Conectado", ventana.Control<Label>("lblConexion").Text);
            }
            using (var ventana = new Ventana("E"))
            {
                Assert.Equal("Conectar por USB", ventana.Control<Control>("mtileConectar").Text);
                // Ini wrote \n endings and a trailing newline, so this exact text shows the window
                // rewrote the file with TipoFiscal E.
                Assert.Equal("IP=127.0.0.1\r\nTipoFiscal=E", File.ReadAllText(@"C:\TSSQL\InterfazDispositivo.ini"));
                // With E the tile offers USB and the IP box is hidden, yet connecting still
                // succeeds.
                Assert.False(ventana.Control<TextBox>("mtxtboxIp").Visible);
                ventana.Clic("mtpInit", "mtileConectar");
                Assert.Equal("Conectado", ventana.Control<Label>("lblConexion").Text);
            }
        }

        [Fact]
        public void ComprobanteDePruebaYCierresXyZ()
        {
            using (var ventana = new Ventana("H"))
            {
                ventana.Clic("mtpInit", "mtileConectar");
                // A Z close first, so the final Z counts only this test's documents: one receipt
                // closed and one cancelled.
                Assert.Contains("Informe Nro=", ventana.Clic("mtpCierres", "mtileCierreZ"));
                // Printing an item before a receipt is open is rejected.
                Assert.Contains("Error al Imprimir Item=No hay un comprobante abierto.", ventana.Clic("mtbCompTest", "mtileImprimirItem"));
                // Joining the dialogs of the three clicks and expecting an empty string asserts
                // that none of them opened a dialog.
                Assert.Equal("", ventana.Clic("mtbCompTest", "mtileAbrirComp") + ventana.Clic("mtbCompTest", "mtileImprimirItem") + ventana.Clic("mtbCompTest", "mtileCerrarComp"));
                Assert.Equal("", ventana.Clic("mtbCompTest", "mtileAbrirComp") + ventana.Clic("mtbCompTest", "mtileCancelar"));
                Assert.Contains("Numero de cierre X=", ventana.Clic("mtpCierres", "mtileCierreX"));
                string z = ventana.Clic("mtpCierres", "mtileCierreZ");
                // The Z report's ListView is read as name=value pairs, in the order Textos joins
                // them.
                Assert.Contains("DF Cantidad de cancelados=1; DF Cantidad de emitidos=1; DF Total=1;", z);
                Assert.Contains("DF Total IVA=0,17", z);
            }
            using (var ventana = new Ventana("E"))
            {
                // With E the close and receipt tiles finish without any dialog; only an item
                // printed after the receipt is closed reports an error.
                Assert.Equal("", ventana.Clic("mtpCierres", "mtileCierreX") + ventana.Clic("mtpCierres", "mtileCierreZ"));
                Assert.Equal("", ventana.Clic("mtbCompTest", "mtileAbrirComp") + ventana.Clic("mtbCompTest", "mtileImprimirItem") + ventana.Clic("mtbCompTest", "mtileCerrarComp"));
                Assert.Contains("Error al Imprimir Item=Error al cargar item: \n Mensaje: No hay un comprobante abierto.", ventana.Clic("mtbCompTest", "mtileImprimirItem"));
            }
        }

        [Fact]
        public void CierreZPorFechaYPorNumero()
        {
            using (var ventana = new Ventana("H"))
            {
                ventana.Clic("mtpInit", "mtileConectar");
                // With the date option left as it is, the report covers today to today, in
                // dd/MM/yyyy.
                string hoy = DateTime.Today.ToString("dd/MM/yyyy");
                Assert.Contains("Fecha desde " + hoy + " hasta " + hoy + "=Emitido correctamente", ventana.Clic("mtpCierres", "mtileReportZNro"));
                ventana.Control<RadioButton>("rBtnNumero").PerformClick();
                var desde = ventana.Control<TextBox>("txtBoxDsdNro");
                Assert.True(desde.Enabled);
                // Typing is simulated by raising OnKeyPress; the letter is refused with a dialog,
                // which the timer adds to Dialogos, not cleared because no Clic ran.
                Ventana.Invocar(desde, "OnKeyPress", new KeyPressEventArgs('a'));
                Assert.Contains("Error.=Solo se permiten numeros.", string.Join("\n", ventana.Dialogos));
                // From 3 to 5 succeeds, while a desde of 6, above hasta 5, or an empty desde ends
                // in an error dialog.
                desde.Text = "3";
                ventana.Control<TextBox>("txtBoxHstNro").Text = "5";
                Assert.Contains("Numero desde 3 hasta 5=Emitido correctamente", ventana.Clic("mtpCierres", "mtileReportZNro"));
                desde.Text = "6";
                Assert.Contains("Error al emitir cierre Z por Numero=", ventana.Clic("mtpCierres", "mtileReportZNro"));
                desde.Text = "";
                Assert.Contains("Error al emitir cierre Z por Numero=", ventana.Clic("mtpCierres", "mtileReportZNro"));
            }
        }

        [Fact]
        public void FechaHoraYDiagnosticos()
        {
            using (var ventana = new Ventana("H"))
            {
                ventana.Clic("mtpInit", "mtileConectar");
                // The expected date uses the current culture's short format ("d").
                Assert.Contains("Fecha: " + DateTime.Today.ToString("d") + " - Hora: ", ventana.Clic("mtpVarios", "mtileFechaHora"));
                string diagnostico = ventana.Clic("mtpVarios", "mtileDiagnosticos");
                Assert.Contains("Modo Entrenamiento=False; Estado Interno=NORMAL;", diagnostico);
                Assert.Contains("Comprobante en Curso=False", diagnostico);
            }
            using (var ventana = new Ventana("E"))
            {
                Assert.Contains("Fecha y hora: " + DateTime.Today.ToString("d"), ventana.Clic("mtpVarios", "mtileFechaHora"));
            }
        }

        [Fact]
        public void HerramientasComunicacionYTipoFiscal()
        {
            using (var ventana = new Ventana("H"))
            {
                ventana.Clic("mtpInit", "mtileConectar");
                // Clicking the toggle twice stops the HTTPS service and then starts it again.
                ventana.Clic("mtpComZeus", "mtglNancyHost");
                Assert.False(Responde());
                ventana.Clic("mtpComZeus", "mtglNancyHost");
                Assert.True(Responde());

                // Choosing E hides the Diagnosticos tile, rewrites the ini and sends the next
                // command through the service to that type; its item description is expected in
                // upper case.
                ventana.Clic("mtpComZeus", "rbtTipoEpson");
                Assert.False(ventana.Control<Control>("mtileDiagnosticos").Visible);
                Assert.Equal("IP=127.0.0.1\r\nTipoFiscal=E", File.ReadAllText(@"C:\TSSQL\InterfazDispositivo.ini"));
                Assert.Contains("OK: Comprobante", Servicio.Comando(Servicio.Comprobante(Servicio.Cabecera("W", "B"), Servicio.Item("Desde la ventana", "0", "0"))));
                Assert.Contains("DESDE LA VENTANA", EpsonTests.Log());
                // Switching back brings the tile back and rewrites the ini with H.
                ventana.Clic("mtpComZeus", "rbtTipoHasar");
                ventana.Clic("mtpVarios", "mtileFechaHora");
                Assert.True(ventana.Control<Control>("mtileDiagnosticos").Visible);
                Assert.Equal("IP=127.0.0.1\r\nTipoFiscal=H", File.ReadAllText(@"C:\TSSQL\InterfazDispositivo.ini"));

                // Mono's WebBrowser shows nothing here: the tiles must not fail, and the service
                // must answer the addresses they open.
                Assert.Equal("", ventana.Clic("mtpComZeus", "mtileComZeus") + ventana.Clic("mtpComZeus", "mtileVersionNancy"));
                // The service must answer the root and /Version, also with a trailing slash.
                Assert.Contains("Interfaz de Dispositivos funcionando correctamente", Servicio.Get("/"));
                Assert.Equal("2.1.0", Servicio.Get("/Version/"));
            }
        }

        [Fact]
        public void BandejaYAcercaDe()
        {
            using (var ventana = new Ventana("H"))
            {
                // Minimizing needs a window manager (openbox in the README's test command).
                ventana.Form.WindowState = FormWindowState.Minimized;
                // Hiding after a minimize is not immediate, so the test waits for it.
                Esperar(() => !ventana.Form.Visible);
                // minIcon is private, so the tray icon is read by reflection.
                var icono = (NotifyIcon)typeof(Hasar2G.frmConfig).GetField("minIcon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ventana.Form);
                Assert.False(ventana.Form.Visible);
                Assert.True(icono.Visible);
                // Raises the icon's double-click as a left-button event with a click count of 2.
                Ventana.Invocar(icono, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                // The double-click restores the window and takes the icon away. (Driven from here,
                // Mono under openbox maps the restored window iconified again, so its visibility is
                // not checked; from the tray by hand the window comes back.)
                Esperar(() => ventana.Form.WindowState == FormWindowState.Normal);
                Assert.Equal(FormWindowState.Normal, ventana.Form.WindowState);
                Assert.False(icono.Visible);

                // Double-clicking the picture box opens an about dialog, which the timer records
                // and closes.
                Ventana.Invocar(ventana.Control<PictureBox>("pictureBox1"), "OnDoubleClick", EventArgs.Empty);
                Assert.Contains("Acerca de: ", string.Join("\n", ventana.Dialogos));
                Assert.Contains("Interfaz de Dispositivos Version 2.0.0", string.Join("\n", ventana.Dialogos));
            }
        }
    }
}
