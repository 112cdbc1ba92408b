// Plain stand-in for the Hasar fiscal printer library (hfl.argentina), a device that is not here.
// It reaches no network: an instance counts as connected while its last conectar was given a
// well-formed IPv4 address, and otherwise refuses every other call. Like a printer it keeps, for
// the process, whether a document is open, each document type's last number and the figures sent
// since the last Z; it appends one line for each call, with its arguments, to the file given to
// archivoRegistro, and throws HasarException where a printer refuses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using hfl.argentina.Hasar_Funcs;

namespace hfl.argentina
{
    public class HasarException : Exception
    {
        public HasarException(string message) : base(message) { }

        public string getMessage()
        {
            return Message;
        }
    }

    public class HasarImpresoraFiscalRG3561
    {
        public enum TiposComprobante
        {
            FACTURA_A = 1, NOTA_DEBITO_A = 2, NOTA_CREDITO_A = 3, FACTURA_B = 6, NOTA_DEBITO_B = 7, NOTA_CREDITO_B = 8,
            FACTURA_C = 11, TIQUE_FACTURA_A = 81, TIQUE_FACTURA_B = 82, REMITO = 91, TIQUE_FACTURA_C = 111,
            TIQUE_NOTA_CREDITO_A = 112, TIQUE_NOTA_CREDITO_B = 113, TIQUE_NOTA_CREDITO_C = 114, TIQUE_NOTA_DEBITO_A = 115,
            TIQUE_NOTA_DEBITO_B = 116, TIQUE_NOTA_CREDITO_M = 119, RECIBO_B = 902, COTIZACION = 903, DOC_NO_FISCAL = 910,
            IMPRESORA_FISCAL_RG3561_FACTURA_A = FACTURA_A, IMPRESORA_FISCAL_RG3561_FACTURA_B = FACTURA_B,
            IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_A = NOTA_CREDITO_A, IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_B = NOTA_CREDITO_B,
            IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_A = NOTA_DEBITO_A, IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_B = NOTA_DEBITO_B,
            IMPRESORA_FISCAL_RG3561_TICKET_FACTURA_A = TIQUE_FACTURA_A, IMPRESORA_FISCAL_RG3561_TICKET_FACTURA_B = TIQUE_FACTURA_B,
            IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_TIQUE_A = TIQUE_NOTA_CREDITO_A, IMPRESORA_FISCAL_RG3561_NOTA_CREDITO_TIQUE_B = TIQUE_NOTA_CREDITO_B,
            IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_TIQUE_A = TIQUE_NOTA_DEBITO_A, IMPRESORA_FISCAL_RG3561_NOTA_DEBITO_TIQUE_B = TIQUE_NOTA_DEBITO_B,
            IMPRESORA_FISCAL_RG3561_TIQUE_FACTURA_C = TIQUE_FACTURA_C
        }
        public enum TiposDeResponsabilidadesCliente { RESPONSABLE_INSCRIPTO, EXENTO, CONSUMIDOR_FINAL, MONOTRIBUTISTA, IMPRESORA_FISCAL_RG3561_CONSUMIDOR_FINAL = CONSUMIDOR_FINAL }
        public enum TiposDeDocumentoCliente { CUIT, DNI, SIN_CALIFICADOR, IMPRESORA_FISCAL_RG3561_DNI = DNI }
        public enum CondicionesIVA { EXENTO, GRAVADO, IMPRESORA_FISCAL_RG3561_GRAVADO = GRAVADO }
        public enum ModosDeMonto { MONTO_FINAL, MONTO_BASE, IMPRESORA_FISCAL_RG3561_MODO_SUMA_MONTO }
        public enum ModosDeImpuestosInternos { IMP_EN_MONTO, IMPRESORA_FISCAL_RG3561_ALICUOTA }
        public enum ModosDeDisplay { DISPLAY_NORMAL, IMPRESORA_FISCAL_RG3561_MOSTRAR_TOTAL }
        /// <summary>AJUSTAR_IVA takes the price as net of VAT; the others take it with VAT.</summary>
        public enum ModosDePrecio { AJUSTAR_NETO, AJUSTAR_IVA, IMPRESORA_FISCAL_RG3561_PRECIO_FINAL_CON_IVA }
        public enum ModosDePago { CERRAR_PAGO }
        public enum TiposTributos { IIBB, Imp_Internos, PERCEPCION_IVA, TMP_TMV_TMA_TMT, OTRO_PERCEPCION }
        public enum TiposDeAjustes { BONIFICACION, RECARGO }
        public enum TipoReporte { REPORTE_Z, REPORTE_X, IMPRESORA_FISCAL_RG3561_REPORTE_Z = REPORTE_Z, IMPRESORA_FISCAL_RG3561_REPORTE_X = REPORTE_X }
        public enum TipoReporteAuditoria { IMPRESORA_FISCAL_RG3561_REPORTE_INDIVIDUAL, IMPRESORA_FISCAL_RG3561_REPORTE_EN_ARCHIVO }

        /// <summary>Counts and totals of one kind of document: fiscal (DF), credit note (NC) or non-fiscal (DNFH).</summary>
        public class Totales
        {
            public long CantidadEmitidos, CantidadCancelados;
            public double Total, TotalExento, TotalGravado, TotalIVA, TotalNoGravado, TotalTributos;

            internal void Sumar(Totales documento)
            {
                CantidadEmitidos++;
                Total += documento.Total;
                TotalExento += documento.TotalExento;
                TotalGravado += documento.TotalGravado;
                TotalIVA += documento.TotalIVA;
                TotalNoGravado += documento.TotalNoGravado;
                TotalTributos += documento.TotalTributos;
            }
        }

        /// <summary>A Z or X report: the figures of the day since the last Z.</summary>
        public class InformeJornada
        {
            internal long numero;
            internal DateTime fecha = DateTime.Now;
            internal Totales DF = new Totales(), NC = new Totales(), DNFH = new Totales();

            public DateTime getFecha() { return fecha; }
            public long getNumero() { return numero; }
            public long getDF_CantidadEmitidos() { return DF.CantidadEmitidos; }
            public long getDF_CantidadCancelados() { return DF.CantidadCancelados; }
            public double getDF_Total() { return DF.Total; }
            public double getDF_TotalExento() { return DF.TotalExento; }
            public double getDF_TotalGravado() { return DF.TotalGravado; }
            public double getDF_TotalIVA() { return DF.TotalIVA; }
            public double getDF_TotalNoGravado() { return DF.TotalNoGravado; }
            public double getDF_TotalTributos() { return DF.TotalTributos; }
            public long getDNFH_CantidadEmitidos() { return DNFH.CantidadEmitidos; }
            public double getDNFH_Total() { return DNFH.Total; }
            public long getNC_CantidadEmitidos() { return NC.CantidadEmitidos; }
            public long getNC_CantidadCancelados() { return NC.CantidadCancelados; }
            public double getNC_Total() { return NC.Total; }
            public double getNC_TotalExento() { return NC.TotalExento; }
            public double getNC_TotalGravado() { return NC.TotalGravado; }
            public double getNC_TotalIVA() { return NC.TotalIVA; }
            public double getNC_TotalNoGravado() { return NC.TotalNoGravado; }
            public double getNC_TotalTributos() { return NC.TotalTributos; }
        }

        public class RespuestaCerrarJornadaFiscal
        {
            public InformeJornada Z;
            public InformeJornada X;
        }

        public class RespuestaAbrirDocumento
        {
            internal long numero;
            public long getNumeroComprobante() { return numero; }
        }

        public class RespuestaConsultarEstado
        {
            internal long numeroUltimo, emitidos, cancelados;
            internal TiposComprobante? codigo;
            internal bool enCurso;
            public EstadoAuxiliar EstadoAuxiliar = new EstadoAuxiliar();

            public long getNumeroUltimoComprobante() { return numeroUltimo; }
            public string getEstadoInterno() { return enCurso ? "COMPROBANTE_EN_CURSO" : "NORMAL"; }
            public long getCantidadEmitidos() { return emitidos; }
            public long getCantidadCancelados() { return cancelados; }
            public string getCodigoComprobante() { return codigo.ToString(); }
            public bool getComprobanteEnCurso() { return enCurso; }
        }

        public class EstadoAuxiliar
        {
            /// <summary>
            /// Always false in this stub; the library reports whether the printer is in training
            /// mode.
            /// </summary>
            public bool getModoEntrenamiento() { return false; }
        }

        public class RespuestaConsultarFechaHora
        {
            internal DateTime ahora = DateTime.Now;
            public DateTime getFecha() { return ahora.Date; }
            public TimeSpan getHora() { return new TimeSpan(ahora.Hour, ahora.Minute, ahora.Second); }
        }

        private static readonly TiposComprobante[] notasDeCredito = { TiposComprobante.NOTA_CREDITO_A, TiposComprobante.NOTA_CREDITO_B, TiposComprobante.TIQUE_NOTA_CREDITO_A, TiposComprobante.TIQUE_NOTA_CREDITO_B, TiposComprobante.TIQUE_NOTA_CREDITO_C, TiposComprobante.TIQUE_NOTA_CREDITO_M };
        private static readonly TiposComprobante[] noFiscales = { TiposComprobante.REMITO, TiposComprobante.RECIBO_B, TiposComprobante.COTIZACION, TiposComprobante.DOC_NO_FISCAL };
        private static readonly Dictionary<TiposComprobante, long> ultimos = new Dictionary<TiposComprobante, long>();
        private static TiposComprobante? abierto, ultimoAbierto;
        private static Totales documento;
        private static InformeJornada jornada = new InformeJornada();
        private static long ultimoZ, ultimoX;
        private string registro;
        private bool conectado;

        public void archivoRegistro(string archivo)
        {
            registro = archivo;
        }

        public void conectar(string ip)
        {
            Registrar("conectar", ip);
            conectado = false;
            IPAddress direccion;
            if (ip == null || ip.Split('.').Length != 4 || !IPAddress.TryParse(ip, out direccion))
            {
                throw new HasarException("Direccion IP invalida: '" + ip + "'");
            }
            conectado = true;
        }

        public void CargarDatosCliente(string nombre, string documento, TiposDeResponsabilidadesCliente responsabilidad, TiposDeDocumentoCliente tipoDocumento, string domicilio1, string domicilio2, string domicilio3, string domicilio4)
        {
            // The customer data is only logged, not kept; the library loads it into the printer
            // for the next document.
            Registrar("CargarDatosCliente", nombre, documento, responsabilidad, tipoDocumento, domicilio1, domicilio2, domicilio3, domicilio4);
        }

        public void CargarTransportista(string nombre, string cuit, string domicilio1, string domicilio2, TiposDeDocumentoCliente tipoDocumento, string chofer, string patente)
        {
            Registrar("CargarTransportista", nombre, cuit, domicilio1, domicilio2, tipoDocumento, chofer, patente);
        }

        public RespuestaAbrirDocumento AbrirDocumento(TiposComprobante tipo)
        {
            Registrar("AbrirDocumento", tipo);
            if (abierto != null)
            {
                throw new HasarException("Ya hay un comprobante abierto: " + abierto);
            }
            if (!Enum.IsDefined(typeof(TiposComprobante), tipo))
            {
                throw new HasarException("Tipo de comprobante invalido: " + (int)tipo);
            }
            long numero;
            ultimos.TryGetValue(tipo, out numero);
            ultimos[tipo] = numero + 1;
            abierto = ultimoAbierto = tipo;
            documento = new Totales();
            return new RespuestaAbrirDocumento { numero = numero + 1 };
        }

        public void ImprimirItem(string descripcion, double cantidad, double monto, CondicionesIVA condicion, double iva, ModosDeMonto modoMonto, ModosDeImpuestosInternos modoImpuestos, double impuestosInternos, ModosDeDisplay display, ModosDePrecio modoPrecio, string codigo)
        {
            Registrar("ImprimirItem", descripcion, cantidad, monto, condicion, iva, modoMonto, modoImpuestos, impuestosInternos, display, modoPrecio, codigo);
            ComprobanteAbierto();
            if (cantidad <= 0)
            {
                throw new HasarException("Cantidad invalida: " + cantidad);
            }
            double total = cantidad * monto;
            if (modoPrecio == ModosDePrecio.AJUSTAR_IVA)
            {
                total = total * (1 + iva / 100);
            }
            documento.Total += total;
            if (condicion == CondicionesIVA.EXENTO)
            {
                documento.TotalExento += total;
            }
            else
            {
                documento.TotalGravado += total / (1 + iva / 100);
                documento.TotalIVA += total - total / (1 + iva / 100);
            }
        }

        public void ImprimirAjuste(string descripcion, double monto, ModosDeDisplay display, ModosDePrecio modoPrecio, string codigo, TiposDeAjustes tipo)
        {
            Registrar("ImprimirAjuste", descripcion, monto, display, modoPrecio, codigo, tipo);
            ComprobanteAbierto();
            documento.Total += tipo == TiposDeAjustes.RECARGO ? monto : -monto;
        }

        public void ImprimirOtrosTributos(TiposTributos tipo, string descripcion, double baseImponible, double importe)
        {
            Registrar("ImprimirOtrosTributos", tipo, descripcion, baseImponible, importe);
            ComprobanteAbierto();
            documento.Total += importe;
            documento.TotalTributos += importe;
        }

        public void ImprimirPago(string descripcion, double monto, ModosDePago modo)
        {
            Registrar("ImprimirPago", descripcion, monto, modo);
            ComprobanteAbierto();
        }

        public void ImprimirTextoFiscal(AtributosDeTexto atributos, string texto)
        {
            // The text attributes are ignored and nothing is printed; the library prints the text
            // with the bold, double-width and centred settings given.
            Registrar("ImprimirTextoFiscal", texto);
            ComprobanteAbierto();
        }

        public void ImprimirTextoGenerico(AtributosDeTexto atributos, string texto)
        {
            Registrar("ImprimirTextoGenerico", texto);
            ComprobanteAbierto();
        }

        public void CerrarDocumento(int copias, string email)
        {
            Registrar("CerrarDocumento", copias, email);
            ComprobanteAbierto();
            DelTipo(abierto.Value).Sumar(documento);
            abierto = null;
        }

        public void Cancelar()
        {
            Registrar("Cancelar");
            if (abierto != null)
            {
                DelTipo(abierto.Value).CantidadCancelados++;
                abierto = null;
            }
        }

        public RespuestaCerrarJornadaFiscal CerrarJornadaFiscal(TipoReporte tipo)
        {
            Registrar("CerrarJornadaFiscal", tipo);
            if (abierto != null)
            {
                throw new HasarException("No se puede cerrar la jornada con un comprobante abierto.");
            }
            var respuesta = new RespuestaCerrarJornadaFiscal();
            if (tipo == TipoReporte.REPORTE_Z)
            {
                respuesta.Z = jornada;
                respuesta.Z.numero = ++ultimoZ;
                respuesta.Z.fecha = DateTime.Now;
                jornada = new InformeJornada();
            }
            else
            {
                respuesta.X = new InformeJornada { numero = ++ultimoX, DF = jornada.DF, NC = jornada.NC, DNFH = jornada.DNFH };
            }
            return respuesta;
        }

        public RespuestaConsultarEstado ConsultarEstado(TiposComprobante tipo)
        {
            Registrar("ConsultarEstado", tipo);
            var estado = Estado();
            ultimos.TryGetValue(tipo, out estado.numeroUltimo);
            return estado;
        }

        public RespuestaConsultarEstado ConsultarEstado()
        {
            Registrar("ConsultarEstado");
            return Estado();
        }

        private RespuestaConsultarEstado Estado()
        {
            var estado = new RespuestaConsultarEstado { codigo = ultimoAbierto, enCurso = abierto != null };
            if (ultimoAbierto != null)
            {
                ultimos.TryGetValue(ultimoAbierto.Value, out estado.numeroUltimo);
            }
            estado.emitidos = jornada.DF.CantidadEmitidos + jornada.NC.CantidadEmitidos + jornada.DNFH.CantidadEmitidos;
            estado.cancelados = jornada.DF.CantidadCancelados + jornada.NC.CantidadCancelados + jornada.DNFH.CantidadCancelados;
            return estado;
        }

        public RespuestaConsultarFechaHora ConsultarFechaHora()
        {
            Registrar("ConsultarFechaHora");
            // Returns the host computer's clock, whereas the library returns the date and time
            // kept by the printer.
            return new RespuestaConsultarFechaHora();
        }

        public void ReportarZetasPorFecha(DateTime desde, DateTime hasta, TipoReporteAuditoria tipo)
        {
            Registrar("ReportarZetasPorFecha", desde.ToString("yyyy-MM-dd"), hasta.ToString("yyyy-MM-dd"), tipo);
            // Only the range is checked; the library has the printer produce the audit report for
            // those Z closings.
            if (desde.Date > hasta.Date)
            {
                throw new HasarException("La fecha desde es posterior a la fecha hasta.");
            }
        }

        public void ReportarZetasPorNumeroZeta(int desde, int hasta, TipoReporteAuditoria tipo)
        {
            Registrar("ReportarZetasPorNumeroZeta", desde, hasta, tipo);
            if (desde > hasta)
            {
                throw new HasarException("El numero desde es mayor que el numero hasta.");
            }
        }

        private Totales DelTipo(TiposComprobante tipo)
        {
            return notasDeCredito.Contains(tipo) ? jornada.NC : noFiscales.Contains(tipo) ? jornada.DNFH : jornada.DF;
        }

        private void ComprobanteAbierto()
        {
            if (abierto == null)
            {
                throw new HasarException("No hay un comprobante abierto.");
            }
        }

        private void Registrar(string metodo, params object[] argumentos)
        {
            if (registro != null)
            {
                // An enum value with several names is written with its shortest one.
                var texto = argumentos.Select(a => a is string ? "\"" + a + "\"" : a is Enum ? Enum.GetNames(a.GetType()).Where(n => Enum.Parse(a.GetType(), n).Equals(a)).OrderBy(n => n.Length).First() : Convert.ToString(a, CultureInfo.InvariantCulture));
                File.AppendAllText(registro, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + metodo + "(" + string.Join(", ", texto) + ")" + Environment.NewLine);
            }
            // Every call but conectar talks to the printer, which cannot answer before a connection.
            if (!conectado && metodo != "conectar")
            {
                throw new HasarException("No hay conexion con el controlador fiscal.");
            }
        }
    }
}

namespace hfl.argentina.Hasar_Funcs
{
    public class AtributosDeTexto
    {
        private bool negrita, dobleAncho, centrado;

        public void setNegrita(bool valor) { negrita = valor; }
        public void setDobleAncho(bool valor) { dobleAncho = valor; }
        public void setCentrado(bool valor) { centrado = valor; }
    }
}
