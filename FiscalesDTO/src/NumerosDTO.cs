namespace FiscalesDTO
{
    /// <summary>
    /// Proximos numeros de cada comprobante, respuesta del comando NUMERACION.
    /// </summary>
    public class NumerosDTO
    {
        public long NumeroTicketA;
        public long NumeroTicketB;
        public long NumeroTicketC;
        public long NumeroNCA;
        public long NumeroNCB;
        public long NumeroNCC;
        public long NumeroNCF;
        public long NumeroNDA;
        public long NumeroNDBA;
        public long NumeroNDB;
        public long NumeroRemito;
        public long NumeroDocNF;
    }
}
