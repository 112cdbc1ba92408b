/*
 * Launches the service under mono as a child process with its standard input redirected. It waits
 * for the service to answer the version request, then checks that the service keeps serving until
 * a blank line reaches that input, after which it must exit within ten seconds.
 */
using System.Diagnostics;
using System.Net;
using System.Threading;
using Xunit;

namespace Tests
{
    [Collection("Arranque")]
    public class ArranqueTests
    {
        [Fact]
        public void MainSirveHastaQueSePulsaEnter()
        {
            Servicio.Ini("H");
            ServicePointManager.ServerCertificateValidationCallback = (a, b, c, d) => true;
            using (var proceso = Process.Start(new ProcessStartInfo("mono", "nancyCom.exe") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                string version = null;
                // Up to 100 attempts, 100 ms apart, give the process about ten seconds to start
                // listening. A WebException only means it is not answering yet.
                for (int i = 0; i < 100 && version == null; i++)
                {
                    try
                    {
                        version = Servicio.Get("/Version");
                    }
                    catch (WebException)
                    {
                        Thread.Sleep(100);
                    }
                }
                Assert.Equal("2.1.0", version);
                Thread.Sleep(1000);
                Assert.False(proceso.HasExited);
                proceso.StandardInput.WriteLine();
                Assert.True(proceso.WaitForExit(10000));
            }
        }
    }
}
