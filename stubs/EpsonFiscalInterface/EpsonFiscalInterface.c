/*
 * Plain stand-in for the Epson fiscal printer driver (EpsonFiscalInterface.dll), a device that is
 * not here. Only the functions that comandosEpson's used methods call. Like a printer it keeps, for
 * the process, whether it is connected, whether a document is open and the last number of each
 * document type; it returns a nonzero code where a printer refuses, and
 * ConsultarDescripcionDeError describes each code. Built with gcc as libEpsonFiscalInterface.so.
 */
#include <stdio.h>
#include <string.h>
#include <time.h>

#define SIN_CONEXION 1
#define SIN_COMPROBANTE 2
#define COMPROBANTE_ABIERTO 3
#define TIPO_INVALIDO 4
#define NUMERO_INVALIDO 5

static const char *errores[] = {
    "", "No hay conexion con el controlador fiscal.", "No hay un comprobante abierto.",
    "Hay un comprobante abierto.", "Tipo de comprobante invalido.", "Importe o cantidad invalido."
};

/* Last number of each document type, by the code that ConsultarNumeroComprobanteUltimo takes. */
static const char *tipos[] = { "81", "82", "111", "112", "113", "114", "119", "115", "116", "91", "910" };
static long ultimos[sizeof(tipos) / sizeof(tipos[0])];

static int conectado, abierto, responsabilidad;

static int indice_tipo(const char *tipo)
{
    for (int i = 0; i < (int)(sizeof(tipos) / sizeof(tipos[0])); i++)
        if (strcmp(tipos[i], tipo) == 0)
            return i;
    return -1;
}

/* A number as the driver takes it: optional sign, digits, and a dot as the decimal mark. */
static int numero_valido(const char *texto)
{
    int digitos = 0, punto = 0;
    if (*texto == '-')
        texto++;
    for (; *texto; texto++) {
        if (*texto >= '0' && *texto <= '9')
            digitos++;
        else if (*texto == '.' && !punto)
            punto = 1;
        else
            return 0;
    }
    return digitos > 0;
}

static int en_comprobante(void)
{
    if (!conectado)
        return SIN_CONEXION;
    return abierto ? 0 : SIN_COMPROBANTE;
}

int ConfigurarVelocidad(int velocidad) { return 0; }
int ConfigurarPuerto(const char *puerto) { return 0; }
int Conectar(void) { conectado = 1; return 0; }
int Desconectar(void) { conectado = 0; return 0; }

int Cancelar(void)
{
    if (!conectado)
        return SIN_CONEXION;
    abierto = 0;
    return 0;
}

static int cierre(void)
{
    if (!conectado)
        return SIN_CONEXION;
    return abierto ? COMPROBANTE_ABIERTO : 0;
}

int ImprimirCierreX(void) { return cierre(); }
int ImprimirCierreZ(void) { return cierre(); }

int CargarDatosCliente(const char *nombre1, const char *nombre2, const char *domicilio1, const char *domicilio2,
                       const char *domicilio3, int tipo_documento, const char *numero_documento, int responsabilidad_iva)
{
    if (!conectado)
        return SIN_CONEXION;
    responsabilidad = responsabilidad_iva;
    return 0;
}

/* Answers ddMMyy, one separator, HHmmss. */
int ConsultarFechaHora(char *respuesta, int largo_maximo)
{
    if (!conectado)
        return SIN_CONEXION;
    time_t ahora = time(NULL);
    strftime(respuesta, largo_maximo, "%d%m%y,%H%M%S", localtime(&ahora));
    return 0;
}

/* Fiscal documents take letter A for a registered buyer (responsibility 1) and B otherwise. */
int AbrirComprobante(int tipo_documento)
{
    const char *tipo;
    if (!conectado)
        return SIN_CONEXION;
    if (abierto)
        return COMPROBANTE_ABIERTO;
    switch (tipo_documento) {
    case 2: tipo = responsabilidad == 1 ? "81" : "82"; break;
    case 3: tipo = responsabilidad == 1 ? "112" : "113"; break;
    case 4: tipo = responsabilidad == 1 ? "115" : "116"; break;
    case 51: tipo = "91"; break;
    case 21: case 22: case 53: case 54: tipo = "910"; break;
    default: return TIPO_INVALIDO;
    }
    ultimos[indice_tipo(tipo)]++;
    abierto = 1;
    return 0;
}

int ImprimirItem(int modificador, const char *descripcion, const char *cantidad, const char *precio, int tasa_iva,
                 int ii_id, const char *ii_valor, int id_codigo, const char *codigo, const char *unidad_matrix, int unidad_medida)
{
    int estado = en_comprobante();
    if (estado)
        return estado;
    return numero_valido(cantidad) && numero_valido(precio) && numero_valido(ii_valor) ? 0 : NUMERO_INVALIDO;
}

int CerrarComprobante(void)
{
    int estado = en_comprobante();
    if (estado)
        return estado;
    abierto = 0;
    responsabilidad = 0;
    return 0;
}

int ConsultarNumeroComprobanteUltimo(const char *tipo, char *respuesta, int largo_maximo)
{
    int i = indice_tipo(tipo);
    if (!conectado)
        return SIN_CONEXION;
    if (i < 0)
        return TIPO_INVALIDO;
    snprintf(respuesta, largo_maximo, "%ld", ultimos[i]);
    return 0;
}

int ImprimirTextoLibre(const char *descripcion) { return en_comprobante(); }

int CargarPago(int modificador, int forma_pago, int cuotas, const char *monto, const char *cupones,
               const char *descripcion, const char *extra1, const char *extra2)
{
    int estado = en_comprobante();
    return estado ? estado : numero_valido(monto) ? 0 : NUMERO_INVALIDO;
}

int CargarAjuste(int modificador, const char *descripcion, const char *monto, int tasa_iva, const char *codigo)
{
    int estado = en_comprobante();
    return estado ? estado : numero_valido(monto) ? 0 : NUMERO_INVALIDO;
}

int CargarOtrosTributos(int codigo, const char *descripcion, const char *monto, int tasa_iva)
{
    int estado = en_comprobante();
    return estado ? estado : numero_valido(monto) ? 0 : NUMERO_INVALIDO;
}

/* Unknown codes leave the answer empty. */
int ConsultarDescripcionDeError(int error, char *respuesta, int largo_maximo)
{
    if (error < 1 || error > NUMERO_INVALIDO)
        return TIPO_INVALIDO;
    snprintf(respuesta, largo_maximo, "%s", errores[error]);
    return 0;
}
