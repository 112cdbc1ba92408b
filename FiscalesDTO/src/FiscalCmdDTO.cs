using System.Collections.Generic;
using System.Xml.Serialization;

namespace FiscalesDTO
{
    /// <summary>
    /// Comando enviado por el cliente web. ProcesaComando pasa el cuerpo a mayusculas y quita las
    /// etiquetas PARAMETERS y DETALLE, asi que la cabecera y los items llegan como hijos directos
    /// del comando: los parametros del comando son el mismo comando.
    /// </summary>
    [XmlRoot("FISCALCMDDTO")]
    public class FiscalCmdDTO
    {
        [XmlElement("CMDNAME")] public string cmdName = "";
        [XmlElement("TIPOCOMPROBANTE")] public string tipoComprobante = "";
        [XmlElement("LETRA")] public string letra = "";
        [XmlElement("CABECERA")] public CFiscalDTO cabecera;
        [XmlElement("DFISCALDTO")] public List<DFiscalDTO> detalle = new List<DFiscalDTO>();

        [XmlIgnore]
        public FiscalCmdDTO parameters
        {
            get { return this; }
        }
    }
}
