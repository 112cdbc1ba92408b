/*
 * Checks the running service over HTTPS: the root and /Version pages with their access-control
 * headers, a PING command, the reply when the ini is missing, and a form body without CMD.
 */
using System.IO;
using System.Net;
using Xunit;

namespace Tests
{
    [Collection("Servicio")]
    public class ServicioTests
    {
        [Fact]
        public void RaizYVersionConCabecerasDeAcceso()
        {
            var cabeceras = new WebHeaderCollection();
            Assert.Contains("Interfaz de Dispositivos funcionando correctamente", Servicio.Get("/", cabeceras));
            Assert.Equal("*", cabeceras["Access-Control-Allow-Origin"]);
            Assert.Equal("POST,GET", cabeceras["Access-Control-Allow-Methods"]);
            Assert.Equal("Accept, Origin, Content-type", cabeceras["Access-Control-Allow-Headers"]);
            // A fresh collection, so the headers checked next come only from the /Version
            // response.
            cabeceras = new WebHeaderCollection();
            Assert.Equal("2.1.0", Servicio.Get("/Version", cabeceras));
            Assert.Equal("*", cabeceras["Access-Control-Allow-Origin"]);
        }

        [Fact]
        public void PingRespondeOk()
        {
            Assert.Equal(Servicio.Respuesta("<response>OK: Ping</response><result>success</result>"), Servicio.Comando("<cmdName>PING</cmdName>"));
        }

        [Fact]
        public void SinIniRespondeError()
        {
            // The ini is written back before the assertion, so a failing check still leaves it in
            // place for later tests.
            File.Delete(Path.Combine("C:", "TSSQL", "InterfazDispositivo.ini"));
            string respuesta = Servicio.Comando("<cmdName>PING</cmdName>");
            Servicio.Ini("H");
            Assert.Equal(Servicio.Respuesta(Servicio.ErrorEnvio), respuesta);
        }

        [Fact]
        public void CuerpoSinCmdRespondeVacio()
        {
            // A form body without a CMD field gets an empty reply.
            Assert.Equal("", Servicio.Post("COMANDO=nada"));
        }
    }
}
