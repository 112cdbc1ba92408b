/*
 * Drives a fiscal printer through a native DLL imported with P/Invoke. Each public method opens a
 * connection, makes one native call, closes the connection, and then turns a nonzero return code
 * into a logged exception that carries the DLL's own error text. The port and speed are kept from
 * construction and applied again on every connection, so no connection outlives a single call. Any
 * open receipt lives inside the device, not in this class. Amounts are sent as strings, with the
 * decimal comma swapped for a point, and every step is written to one shared log file name.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using FiscalesDTO;

namespace ClassLibraryEpson
{
    /// <summary>
    /// Holds only the port and speed. None of the imported functions takes a handle, so the speed
    /// and port applied by any instance configure the one connection the DLL manages for the whole
    /// process. Every public method follows the same sequence: log, conectar, native call,
    /// desconectar, then check the return code.
    /// </summary>
    public class comandosEpson
    {
        #region Imports
        /// <summary>
        /// All imports use StdCall and ANSI strings and return an int that the callers treat as
        /// success only when it is 0. Query functions write into a caller-allocated StringBuilder,
        /// and the maximum length passed with it must not exceed that builder's capacity.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConfigurarVelocidad(int velocidad);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConfigurarPuerto(string puerto);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int Conectar();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int Desconectar();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int Cancelar();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ComenzarLog(bool incluir_tramas_bajo_nivel);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DetenerLog();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int PausarLog();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ReanudarLog();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarUltimoError();

        /// <summary>
        /// Used only by descripcionError to turn a nonzero return code into readable text.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarDescripcionDeError(int nro_error, StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarVersionDll(StringBuilder respuesta, int respuesta_largo_maximo, ref int mayor, ref int menor);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarVersionEquipo(StringBuilder respuesta, int respuesta_largo_maximo, ref int mayor, ref int menor);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarNumeroPuntoDeVenta(StringBuilder respuesta, int respuesta_largo_maximo);

        /// <summary>
        /// Fills the buffer with the last number for the given receipt type as text;
        /// consultarNumeracion parses it to int.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarNumeroComprobanteUltimo(string tipo_de_comprobante, StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarNumeroComprobanteActual(StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarTipoComprobanteActual(StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarSubTotalBrutoComprobanteActual(StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarSubTotalNetoComprobanteActual(StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarEstado(int id_consulta, ref int respuesta);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int EstablecerEncabezado(int numero_encabezado, string descripcion);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarEncabezado(int numero_encabezado, StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirSubtotal();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CerrarComprobante();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirCierreX();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirCierreZ();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int EliminarLogo();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerCodigoRetorno();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerEstadoFiscal();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerCantidadCamposRespuestaExtendida();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerEstadoImpresora();

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int EstablecerCola(int numero_cola, string descripcion);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarCola(int numero_cola, StringBuilder respuesta, int respuesta_largo_maximo);

        /// <summary>
        /// Takes the date and time as a string in whatever format the device expects; nothing in
        /// this class builds that string.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int EstablecerFechaHora(string fecha_hora);
        
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarFechaHora(StringBuilder respuesta, int respuesta_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirAuditoria(int id_modificador, string desde, string hasta);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int Descargar(string desde, string hasta, string path);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int DescargarPeriodoPendiente(string path);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConfimarDescarga(string hasta);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ConsultarFechaPrimerJornadaPendiente(StringBuilder respuesta_periodo_pendiente, int respuesta_periodo_pendiente_largo_maximo);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarDatosCliente(string nombre_o_razon_social1, string nombre_o_razon_social2, string domicilio1, string domicilio2, string domicilio3, int id_tipo_documento, string numero_documento, int id_responsabilidad_iva);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarComprobanteAsociado(string descripcion);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int AbrirComprobante(int id_tipo_documento);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarTextoExtra(string descripcion);

        /// <summary>
        /// Quantity, price and the ii_valor amount travel as strings, which is why
        /// imprimirItemFiscal formats them with a point as the decimal separator before this call.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirItem(int id_modificador, string descripcion, string cantidad, string precio, int id_tasa_iva, int ii_id, string ii_valor, int id_codigo, string codigo, string codigo_unidad_matrix, int codigo_unidad_medida);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ImprimirTextoLibre(string descripcion);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarAjuste(int id_modificador, string descripcion, string monto, int id_tasa_iva, string codigo_interno);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarOtrosTributos(int codigo_otros_tributos, string descripcion, string monto, int id_tasa_iva);

        /// <summary>
        /// Called by cargarMedioDePago, where only monto and descripcion vary and every other
        /// argument is fixed.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarPago(int id_modificador, int codigo_forma_pago, int cantidad_cuotas, string monto, string descripción_cupones, string descripcion, string descripcion_extra1, string descripcion_extra2);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int CargarLogo(string path);

        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int EnviarComando(string comando);

        /// <summary>
        /// Unlike the StringBuilder queries, this takes a raw pointer, so a caller must supply
        /// unmanaged memory of at least largo_buffer_salida bytes and read the length actually
        /// written from the ref argument.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerRespuesta(IntPtr buffer_salida, int largo_buffer_salida, ref int largo_final_buffer_salida);

        /// <summary>
        /// Same buffer rules as ObtenerRespuesta, for one numbered field of the extended response.
        /// </summary>
        [DllImport("EpsonFiscalInterface.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern int ObtenerRespuestaExtendida(int numero_campo, IntPtr buffer_salida, int largo_buffer_salida, ref int largo_final_buffer_salida);
        #endregion

        /// <summary>
        /// The only constructor replaces both defaults, so the values passed there are what
        /// conectar applies.
        /// </summary>
        private int _velocidad = 9600;
        private string _puerto = "0";
        /// <summary>
        /// Stores the settings without touching the device or validating them; the first contact
        /// with the printer happens in conectar.
        /// </summary>
        public comandosEpson(int velocidad, string puerto)
        {
            _velocidad = velocidad;
            _puerto = puerto;
        }
        /// <summary>
        /// Conecta al controlador fiscal configurando la velocidad y el puerto de comunicación
        /// </summary>
        public void conectar()
        {
            // Speed and port are applied again before every connection attempt, and their return
            // codes are not checked, so a bad port only shows up as an error code from Conectar.
            ConfigurarVelocidad(_velocidad);
            ConfigurarPuerto(_puerto);
            int _retorno;
            //Si falla la conexion desconecta y reintenta una vez
            try
            {
                // Conectar can run up to three times. For example, if the first call throws, the
                // catch disconnects and retries and gets 5; because 5 is nonzero, the block below
                // disconnects and tries once more, and a 0 there counts as success.
                _retorno = Conectar();
            }
            catch
            {
                // If the retry inside the catch also throws, that exception leaves the method
                // without passing through the return-code checks below.
                _retorno = Desconectar();
                _retorno = Conectar();
            }
            // A nonzero code, whether from the first call or the catch retry, gets exactly one
            // more disconnect-and-reconnect cycle before the method gives up.
            if (_retorno != 0)
            {
                Desconectar();
                _retorno = Conectar();
            }
            //Si la conexion retorna error lo informa y termina.
            if (_retorno != 0)
            {
                // The message describes only the code from the last attempt; codes from earlier
                // attempts are not reported.
                string _error_desc = descripcionError(_retorno);
                throw new Exception("Error al conectar con el controlador fiscal: \n Mensaje: " + _error_desc);
            }                 
        }

        /// <summary>
        /// Desconecta el controlador fiscal
        /// </summary>
        public void desconectar()
        {
            //Se intenta desconectar el controlador fiscal
            int retorno = Desconectar();
            // The operation methods call this before checking their own return code, so a failed
            // disconnect throws first and the operation's own error code is never examined.
            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                throw new Exception("Error al conectar con el controlador fiscal: \n Mensaje: " + dsc_error);
            }
        }

        /// <summary>
        /// Imprime cierre X en el controlador fiscal
        /// </summary>
        public void imprimirCierreX()
        {
            // The log entry is written before connecting, so a connection failure still leaves a
            // record that a Cierre X was attempted.
            grabarLog("Intenta imprimir Cierre X.");
            conectar();
            int retorno = ImprimirCierreX();
            // Disconnects before inspecting the result, so the connection is closed on both the
            // success and the error path.
            desconectar();

            // Any nonzero code is an error; its text is fetched through a new native call after
            // the connection has already been closed.
            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al imprimir Cierre X. Error " + dsc_error);
                throw new Exception("Error al imprimir cierre X: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Imprime correctamente Cierre X.");
            }
        }

        /// <summary>
        /// Imprime cierre Z en el controlador fiscal
        /// </summary>
        public void imprimirCierreZ()
        {
            // Same sequence as imprimirCierreX, but with the Cierre Z native call and its own log
            // and exception texts.
            grabarLog("Intenta imprimir cierre Z");
            conectar();
            int retorno = ImprimirCierreZ();
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al imprimir cierre Z. Error " + dsc_error);
                throw new Exception("Error al imprimir cierre Z: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Imprime correctamente Cierre Z");
            }
        }

        /// <summary>
        /// Carga los datos del cliente en el controlador fiscal
        /// </summary>
        /// <param name="nombre_o_razon_social1">Nombre del cliente</param>
        /// <param name="nombre_o_razon_social2">Razon social del cliente</param>
        /// <param name="domicilio1">Domicilio del cliente</param>
        /// <param name="domicilio2">Domicilio del cliente</param>
        /// <param name="domicilio3">domicilio del cliente</param>
        /// <param name="id_tipo_documento">ID del tipo de documento del cliente</param>
        /// <param name="numero_documento">Numero del documento del cliente</param>
        /// <param name="id_responsabilidad_iva">ID de la responsabilidad ante el iva del cliente</param>
        public void cargarDatosCliente(string nombre_o_razon_social1, string nombre_o_razon_social2, string domicilio1, string domicilio2, string domicilio3, int id_tipo_documento, string numero_documento, int id_responsabilidad_iva)
        {
            grabarLog("Intenta cargar cliente");
            // Every text argument is dereferenced with ToString for the log. A null name, address
            // or document number throws NullReferenceException before anything reaches the
            // printer, and before the connection is opened.
            grabarLog(" Cliente cargado: \n" +
                "    Nombre 1: " + nombre_o_razon_social1.ToString() + " \n" +
                "    Nombre 2 : " + nombre_o_razon_social2.ToString() + " \n" +
                "    Domicilio 1: " + domicilio1.ToString() + " \n" +
                "    Domicilio 2 : " + domicilio2.ToString() + " \n" +
                "    Domicilio 3: " + domicilio3.ToString() + " \n" +
                "    Tipo de documento (ID): " + id_tipo_documento.ToString() + " \n" +
                "    Numero de documento: " + numero_documento.ToString() + " \n" +
                "    Responsabilidad ante el IVA (ID): " + id_responsabilidad_iva.ToString() + ".");
            // Reached only after the values have been logged. The numeric IDs are passed through
            // unchanged and the strings go out as ANSI text.
            conectar();
            int retorno = CargarDatosCliente(nombre_o_razon_social1, nombre_o_razon_social2, domicilio1, domicilio2, domicilio3, id_tipo_documento, numero_documento, id_responsabilidad_iva);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al cargar cliente. Error " + dsc_error);
                throw new Exception("Error al cargar datos delcliente: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se cargo correctamente el cliente.");
            }
        }

        /// <summary>
        /// Consulta la fecha y hora actual del controlador fiscal
        /// </summary>
        /// <returns>Devuelve la fecha y hora actual del equipo fiscal</returns>
        public string consultarFechaYHora()
        {
            // The capacity of 200 matches the maximum length passed on the next call, so both
            // numbers must change together.
            StringBuilder respuesta = new StringBuilder(200);
            // This method connects before logging, so a connection failure leaves no log entry
            // from it.
            conectar();
            grabarLog("Intenta consultar fecha y hora");
            int retorno = ConsultarFechaHora(respuesta, 200);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al consultar fecha y hora. Error " + dsc_error);
                throw new Exception("Error al consultar fecha y hora: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se consulta correctamente fecha y hora. Resultado: " + respuesta.ToString());
                // Returns the device's text exactly as received, without parsing; its format
                // depends on the printer.
                return respuesta.ToString();
            }
        }

        /// <summary>
        /// Abre comprobante fiscal
        /// </summary>
        /// <param name="id_tipo_documento">Id tipo de comprobante</param>
        public void abrirComprobanteFiscal(int id_tipo_documento)
        {
            // The receipt type ID is passed straight to the device without validation; a type the
            // device rejects comes back as a nonzero code and is thrown.
            conectar();
            grabarLog("Intenta abrir comprobante fiscal");
            // The opened receipt stays open in the device after the disconnect below, and later
            // item, adjustment, payment and close calls act on it through their own connections.
            int retorno = AbrirComprobante(id_tipo_documento);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al abrir comprobante. Error " + dsc_error);
                throw new Exception("Error al abrir comprobante Fiscal: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se abre correctamente el comprobante");
            }
        }

        /// <summary>
        /// Cancela comprobante abierto
        /// </summary>
        public void cancelarComprobante()
        {
            // Takes no argument and acts on whatever receipt the device currently has open.
            conectar();
            grabarLog("Se intenta cancelar comprobante.");
            int retorno = Cancelar();
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al cancelar comprobante. Error " + dsc_error);
                throw new Exception("Error al cancelar comprobante: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se cancela correctamente el comprobante");
            }
        }

        /// <summary>
        /// Envia items a imprimir en comprobante fiscal
        /// </summary>
        /// <param name="id_modificador">Id modificador</param>
        /// <param name="descripcion">Descripcion</param>
        /// <param name="cantidad">Cantidad</param>
        /// <param name="precio">Precio item</param>
        /// <param name="id_tasa_iva">Id tasa iva</param>
        /// <param name="ii_id">Ii Id</param>
        /// <param name="ii_valor">Ii valor</param>
        /// <param name="id_codigo">Id codigo</param>
        /// <param name="codigo">Codigo</param>
        /// <param name="codigo_unidad_matrix">Cod Unidad</param>
        /// <param name="codigo_unidad_medida">Cod Medida</param>
        public void imprimirItemFiscal(int id_modificador, string descripcion, string cantidad, string precio, int id_tasa_iva, int ii_id, string ii_valor, int id_codigo, string codigo, string codigo_unidad_matrix, int codigo_unidad_medida)
        {
            grabarLog("Intenta cargar item al comprobante.");
            // Each amount goes through formatNumberString, so "2,5" becomes "2.5". A null
            // quantity, price or ii_valor throws NullReferenceException inside Replace, before
            // anything is logged.
            cantidad = formatNumberString(cantidad);
            precio = formatNumberString(precio);
            ii_valor = formatNumberString(ii_valor);
            // Every string argument here must be non-null, because each one is logged with
            // ToString. A null one throws before the connection is opened.
            grabarLog(" Item cargado: \n" +
            "   id_modificador: " + id_modificador.ToString() + " \n" +
            "    descripcion: " + descripcion.ToString() + " \n" +
            "    cantidad: " + cantidad.ToString() + " \n" +
            "    precio: " + precio.ToString() + " \n" +
            "    id_tasa_iva: " + id_tasa_iva.ToString() + " \n" +
            "    ii_id: " + ii_id.ToString() + " \n" +
            "    ii_valor: " + ii_valor.ToString() + " \n" +
            "    id_codigo: " + id_codigo.ToString() + " \n" +
            "    codigo: " + codigo.ToString() + " \n" +
            "    codigo_unidad_matrix: " + codigo_unidad_matrix.ToString() + " \n" +
            "    codigo_unidad_medida: " + codigo_unidad_medida.ToString() + ".");

            // Connects only after formatting and logging have succeeded, so an input error never
            // leaves a connection open.
            conectar();
            int retorno = ImprimirItem(id_modificador, descripcion, cantidad, precio, id_tasa_iva, ii_id, ii_valor, id_codigo, codigo, codigo_unidad_matrix, codigo_unidad_medida);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al cargar item. Error: " + dsc_error);
                throw new Exception("Error al cargar item: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se cargo correctamente el item.");
            }
        }

        /// <summary>
        /// Cierra comprobante fiscal abierto
        /// </summary>
        public void cerrarComprobante()
        {
            conectar();
            grabarLog("Intenta cerrar comprobante");
            int retorno = CerrarComprobante();
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al cerrar comprobante. Error: " + dsc_error);
                throw new Exception("Error al cerrar comprobante: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se cierra correctamente el comprobante.");
            }
        }

        /// <summary>
        /// Consulta la numeracion de un tipo de comprobante pasado por parametro
        /// </summary>
        /// <param name="tipoComp">Tipo comprobante</param>
        /// <returns>Numeracion del tipo de comprobante</returns>
        public int consultarNumeracion(string tipoComp)
        {
            // The capacity of 200 matches the length passed to the native call below.
            StringBuilder numero = new StringBuilder(200);
            int numeracion_comp;
            int retorno = 0;
            conectar();
            // A null tipoComp throws NullReferenceException here, after conectar has run and
            // before desconectar.
            grabarLog("Intenta consultar la numeracion del tipo de comprobante: " + tipoComp.ToString());
            // The number itself arrives in the buffer.
            retorno = ConsultarNumeroComprobanteUltimo(tipoComp, numero, 200);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al consultar numeracion. Error: " + dsc_error);
                throw new Exception("Error al Consultar numeracion: \n Mensaje: " + dsc_error);
            }
            else
            {
                // Parses the buffer text. For example, "00001234" gives 1234. An empty buffer or
                // non-numeric text throws FormatException, and a value beyond the int range throws
                // OverflowException, both after disconnecting and without a log entry.
                numeracion_comp = Convert.ToInt32(numero.ToString());
                grabarLog(" Se consulta correctamente. Valor obtenido: " + numeracion_comp.ToString());
                return numeracion_comp;
            }
        }

        /// <summary>
        /// Envia item de texto no fiscal a controlador fiscal
        /// </summary>
        /// <param name="descripcion">Texto</param>
        public void imprimirTextoNoFiscal(string descripcion)
        {
            // Connects before the text is logged, so a null descripcion throws in the log line
            // below while the connection is open, and desconectar is not reached.
            conectar();
            grabarLog("Se intenta imprimir texto no fiscal.");
            grabarLog(" Texto a imprimir: " + descripcion.ToString());
            int retorno = ImprimirTextoLibre(descripcion);
            desconectar();

            if (retorno != 0)
            {
                string dsc_error = descripcionError(retorno);
                grabarLog(" Error al imprimir el texto no fiscal. Error " + dsc_error.ToString());
                throw new Exception("Error al imprimir texto libre: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se imprime correctamente el texto no fiscal.");
            }
        }

        /// <summary>
        /// Envia medio de pago en comprobante fiscal
        /// </summary>
        public void cargarMedioDePago(double total, string descripcion)
        {
            int retorno;
            string dsc_error;
            string monto = "";
            grabarLog("Se intenta imprimir medio de pago.");
            // Casting to decimal and then calling ToString uses the current culture. For example,
            // 1234.5 becomes "1234,5" under a comma-decimal culture and then "1234.5" after
            // formatting. A NaN or infinite total makes the cast throw OverflowException before
            // the connection is opened.
            monto = formatNumberString(((decimal)total).ToString());
            grabarLog(" Medio de pago a imprimir: " +
                    "\n                        Descripcion: " + descripcion.ToString() +
                    " \n                        Total: " + monto.ToString());
            conectar();
            // Only monto and descripcion come from the caller. The modifier, the payment-form code
            // and the zero installment count are fixed, and the coupon and extra descriptions are
            // sent empty.
            retorno = CargarPago(200, 99, 0, monto, "", descripcion, "", "");
            desconectar();

            if (retorno != 0)
            {
                dsc_error = descripcionError(retorno);
                grabarLog(" Error al cargar medio de pago. Error: " + dsc_error.ToString());
                throw new Exception("Error al cargar medio de pago: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se cargo correctamente el medio de pago");
            }
        }

        /// <summary>
        /// Envia a imprimir descuento o recargo para totales en comprobante fiscal
        /// </summary>
        /// <param name="total">Monto</param>
        /// <param name="descripcion">Descripcion</param>
        public void cargarDescuentoRecargo(double total, string descripcion)
        {
            int retorno;
            string dsc_error;
            // The modifier starts at 400 and changes only for a positive total, so zero and
            // negative totals both go out with 400.
            int tipoDescRec = 400;
            grabarLog("Se intenta cargar descuento o recargo.");
            //Si el monto es positivo indica que es un recargo
            conectar();
            // For example, 25 logs "Recargo por: 25" and sends 402 with "25". A value of -15.5
            // logs as a discount, is made positive below and is sent with 400 as "15.5". A value
            // of 0 takes the else branch and is sent with 400 and "0".
            if (total > 0)
            {
                // The log shows the total before Math.Abs, still in the current culture's decimal
                // format, so a discount appears with its minus sign.
                grabarLog(" Recargo por: " + total.ToString());
                tipoDescRec = 402;
            }
            else
            {
                grabarLog(" Descuento por: " + total.ToString());
            }
            //Se saca el signo, la impresora toma el recargo y descuento como positivo y el tipo lo determina el modificador
            total = Math.Abs(total);
            string monto = formatNumberString(((decimal)total).ToString());
            // Besides modifier, description and amount, the call sends IVA rate ID 0 and a
            // single-space internal code.
            retorno = CargarAjuste(tipoDescRec, descripcion, monto, 0, " ");
            desconectar();

            if (retorno != 0)
            {
                dsc_error = descripcionError(retorno);
                grabarLog(" Error al cargar descuento o recargo. Error " + dsc_error);
                throw new Exception("Error al cargar el descuento o recargo: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Descuento o recargo cargado correctamente.");
            }
        }

        /// <summary>
        /// Envia la percepcion a imprimir en comprobante fiscal
        /// </summary>
        /// <param name="descripcion">Descripcion de la percepcion</param>
        /// <param name="total">Importe de la percepcion</param>
        /// <param name="tipo">Tipo de la percepcion</param>
        public void CargarPercepciones(string descripcion, double total, int tipo)
        {
            int retorno = 0;
            string dsc_error;
            // Unlike cargarDescuentoRecargo, the sign is kept. For example, -3.2 is sent as
            // "-3.2", and a NaN or infinite total throws in the decimal cast before any logging.
            string monto = formatNumberString(((decimal)total).ToString());
            grabarLog("Se intenta cargar Percepciones.");
            grabarLog(" Percepcion cargada: \n" +
                    "    Descripcion: " + descripcion.ToString() + " \n" +
                    "   Importe: " + monto.ToString() + " \n" +
                    "   Tipo: " + tipo.ToString() + " \n");
           
            conectar();
            // The caller's tipo is passed as the tax code, and the IVA rate ID is fixed at 0.
            retorno = CargarOtrosTributos(tipo, descripcion, monto, 0);
            desconectar();

            if (retorno != 0)
            {
                dsc_error = descripcionError(retorno);
                grabarLog(" Error al cargar la percepcion. Error: " + dsc_error);
                throw new Exception("Error al cargar la percepcion: \n Mensaje: " + dsc_error);
            }
            else
            {
                grabarLog(" Se carga correctamente la percepcion.");
            }
        }

        /// <summary>
        /// Toma como parametro un numero en formato decimal y lo cambia de coma a punto
        /// <para> El controlador fiscal acepta decimales con punto.</para>
        /// </summary>
        /// <param name="number">Numero en fomato string </param>
        /// <returns></returns>
        private string formatNumberString(string number)
        {
            // Only commas are replaced, and every one of them. "12,50" becomes "12.50", a string
            // without commas is returned unchanged, and "1.234,5" becomes "1.234.5". A null input
            // throws NullReferenceException at Replace.
            string numberConverted = number;
            numberConverted = numberConverted.Replace(",", ".");
            return numberConverted;
        }

        /// <summary>
        /// Toma como parametro el numero del error y luego consulta la descripcion
        /// </summary>
        /// <param name="error">error a detallar</param>
        /// <returns></returns>
        private string descripcionError(int error)
        {
            // The 500-character capacity and the length passed to the native call come from the
            // same variable, so they cannot drift apart.
            int largo_buffer = 500;
            StringBuilder buffer = new StringBuilder(largo_buffer);
            // The return code of this lookup is not checked; only the text left in the buffer is
            // used.
            ConsultarDescripcionDeError(error, buffer, largo_buffer);
            // An empty buffer, for example for a code the DLL has no text for, is replaced with a
            // fixed message, so callers always get non-empty text to put into their exceptions.
            if (buffer.ToString() == "")
            {
                buffer = new StringBuilder("No se pudo obtener el mensaje de error.");
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Metodo generico para grabar logs
        /// </summary>
        /// <param name="msj">mensaje</param>
        private void grabarLog(string msj)
        {
            // Every instance and every method writes to the same file name, so entries from
            // different operations interleave in one log.
            WriteLogFile.WriteLog("fiscalEpson.log", msj);
        }
    }
}
