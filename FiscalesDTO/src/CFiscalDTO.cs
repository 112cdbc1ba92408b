/*
 * Holds the header of a fiscal document as public fields that XmlSerializer maps to the uppercase
 * element names given in each attribute, so incoming XML must use exactly those spellings. Strings
 * start empty and numbers at zero, so an element missing from the input leaves that default rather
 * than null.
 */
using System.Xml.Serialization;

namespace FiscalesDTO
{
    /// <summary>
    /// Cabecera del comprobante: cliente, tipo, letra, ajustes generales y textos.
    /// </summary>
    public class CFiscalDTO
    {
        [XmlElement("NOMBRE")] public string nombre = "";
        [XmlElement("NRODOC")] public string nrodoc = "";
        [XmlElement("DOMINILIO")] public string dominilio = "";
        [XmlElement("TIPIVA")] public string tipiva = "";
        [XmlElement("TIPDOC1")] public string tipdoc1 = "";
        [XmlElement("LETRA")] public string letra = "";
        [XmlElement("COPIAS")] public short copias;
        [XmlElement("IMPORTEDESCUENTO")] public double importedescuento;
        [XmlElement("PORCENTAJEDESCUENTO")] public double porcentajedescuento;
        [XmlElement("IMPORTERECARGO")] public double importerecargo;
        [XmlElement("PORCENTAJERECARGO")] public double porcentajerecargo;
        [XmlElement("IMPORTETOTAL")] public double importetotal;
        [XmlElement("TEXTO1")] public string texto1 = "";
        [XmlElement("TEXTO2")] public string texto2 = "";
        [XmlElement("TEXTO3")] public string texto3 = "";
    }
}
