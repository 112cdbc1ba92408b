using System.Xml.Serialization;

namespace FiscalesDTO
{
    /// <summary>
    /// Una fila del detalle: item (IMPORT 0), o percepcion o pago (IMPORT distinto de 0).
    /// </summary>
    public class DFiscalDTO
    {
        [XmlElement("DESCRI")] public string descri = "";
        [XmlElement("CANTID")] public double cantid;
        [XmlElement("PRECIO")] public double precio;
        [XmlElement("IVARI")] public double ivari;
        [XmlElement("IMPINT")] public double impint;
        [XmlElement("IMPORT")] public double import;
        [XmlElement("NOTA")] public string nota = "";
        [XmlElement("OBSER")] public string obser = "";
        [XmlElement("OBSER2")] public string obser2 = "";
        [XmlElement("OBSER3")] public string obser3 = "";
    }
}
