/*
 * Turns one incoming command string into a fiscal printer call and its reply. The text after the
 * first "CMD" is decoded by convierteXML, written to C:\TSSQL\CFiscal_request.xml, and read back
 * from that same file by objectFromXML, so the write must come first. getModeloFiscal then picks
 * the Epson or Hasar library, which gets the FiscalCmdDTO after fiscalnew.log is rotated, and the
 * library's reply string is returned unchanged.
 */
using ClassLibraryEpson;
using FiscalesDTO;
using System;
using System.IO;
using System.Xml.Serialization;
using ClassLibreryHasar;


namespace nancyCom
{
    class ProcesaComando
    {
        /// <summary>
        /// Null when objectFromXML failed; that null is still handed to the library as Comprobante.
        /// </summary>
        FiscalCmdDTO reqFiscalCmdDto = null;
        String resultadoCmd = "";
        /// <summary>
        /// Parsed with long.Parse and multiplied by 1000 in moveFileLog, so "2000" rotates the log
        /// once it passes 2,000,000 bytes.
        /// </summary>
        String _maxSizeLog = "2000";
        public String escuchaComando(String data)
        {
            String cmd = "";
            try
            {
            if (data.IndexOf("CMD") >= 0)
            {

                    // Skips "CMD" plus one separator character, so "CMD=<A/>" gives "<A/>". If
                    // "CMD" ends the input, the start index passes the end, Substring throws, and
                    // the catch returns the error XML.
                    cmd = data.Substring(data.IndexOf("CMD") + 4, data.Length - (data.IndexOf("CMD") +4));
                    cmd = convierteXML(cmd);

                    File.WriteAllText(@"C:\TSSQL\CFiscal_request.xml", cmd.ToString());
                Console.WriteLine("Llega: \n" + cmd.ToString());
                reqFiscalCmdDto = objectFromXML();
                // The ini file is read on every command, so a changed TipoFiscal applies to the
                // next command; a missing ini throws and ends in the error XML.
                if (this.getModeloFiscal() == "H")
                {
                    resultadoCmd = procesaComandoHasar();
                }
                else
                {
                    resultadoCmd = procesaComandoEpson();
                }

                Console.WriteLine("Devuelve: \n" + resultadoCmd.ToString());
                cmd = resultadoCmd;
            }
            }
            catch (Exception ex)
            {
                // Any failure above, including exceptions from the printer libraries, is answered
                // with the same fixed XML with result "error".
                Console.WriteLine("Error: {0}", ex.Message.ToString());
                cmd = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO><response>error al enviar comando.</response><result>error</result><timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
            }

            return cmd;
           
        }

        private String procesaComandoEpson()
        {
            ClassLibraryEpson.fiscalComandos comandoCF = new ClassLibraryEpson.fiscalComandos(9600, "0");

            this.moveFileLog(long.Parse(this.getMaxSizeLog()));
            comandoCF.Comprobante = this.reqFiscalCmdDto;
          
            return comandoCF.procesaComando();
        }
        private String procesaComandoHasar()
        {

            ClassLibreryHasar.fiscalComandos comandoCF = new ClassLibreryHasar.fiscalComandos( );
         
            this.moveFileLog(long.Parse(this.getMaxSizeLog()));
            comandoCF.Comprobante = this.reqFiscalCmdDto;

            return comandoCF.procesaComando();
        }

        /// <summary>
        /// Defaults to "H". A line containing "TipoFiscal=" selects "E" only when what remains
        /// after removing that text is exactly "E", so "TipoFiscal= E" or "TipoFiscal=e" stays
        /// Hasar. No later line can switch the result back to "H".
        /// </summary>
        private String getModeloFiscal()
        {
            String modo = "H" ;

            string[] textFile = File.ReadAllLines(@"C:\TSSQL\InterfazDispositivo.ini");

            foreach (var item in textFile)
            {
                if (item.IndexOf("TipoFiscal=") >= 0)
                {
                    if (item.ToString().Replace("TipoFiscal=","") == "E")
                    {
                        modo = "E";
                    }              
                }              

            }

            return modo;

          
        }
        private String convierteXML(String var)
        {
            // Replacements are case-sensitive, so only uppercase escapes such as %3C are decoded;
            // %3c stays as it is.
            var = var.Replace("%3E", ">").Replace("%3C", "<").Replace("%2F", "/").Replace("+", " ").Replace("%0A" , "\n" );
            var = var.Replace("COM.MIDETIA.ZEUS.WEB.UI.VAADIN.DTO.", "");
            // %2C becomes a period, so 12%2C50 reads 12.50, and every literal & is dropped.
            var = var.Replace("%3A", ":").Replace("%2C", ".").Replace("&", "");

            // Runs after the & removal, so only the percent-encoded form %26LT%3B becomes a tag
            // character; a literal &LT; is left as LT;.
            var = var.Replace("%26LT%3B", "<").Replace("%26GT%3B", ">");
                       
            // Deletes the markers CMD2= to CMD30= so the pieces join into one text; a CMD31=
            // marker would stay.
            var = var.Replace("CMD2=", "").Replace("CMD3=", "").Replace("CMD4=", "").Replace("CMD5=", "").Replace("CMD6=", "");
            var = var.Replace("CMD7=", "").Replace("CMD8=", "").Replace("CMD9=", "").Replace("CMD10=", "").Replace("CMD11=", "");
            var = var.Replace("CMD12=", "").Replace("CMD13=", "").Replace("CMD14=", "").Replace("CMD15=", "").Replace("CMD16=", "");
            var = var.Replace("CMD17=", "").Replace("CMD18=", "").Replace("CMD19=", "").Replace("CMD20=", "").Replace("CMD21=", "");
            var = var.Replace("CMD22=", "").Replace("CMD23=", "").Replace("CMD24=", "").Replace("CMD25=", "").Replace("CMD26=", "");
            var = var.Replace("CMD27=", "").Replace("CMD28=", "").Replace("CMD29=", "").Replace("CMD30=", "");
            // Only the tags are removed, so the children of DETALLE and PARAMETERS become children
            // of the element around them.
            var = var.Replace("<DETALLE>", "").Replace("</DETALLE>", "").Replace("<PARAMETERS>","").Replace("</PARAMETERS>", "");
            return var;

        }

        public String getMaxSizeLog()
        {
            return _maxSizeLog;
        }
        /// <summary>
        /// Reads the file escuchaComando just wrote. A missing file, or XML that does not match
        /// FiscalCmdDTO, is printed and gives null rather than an exception.
        /// </summary>
        private FiscalCmdDTO objectFromXML()
        {
            FiscalCmdDTO obj = null;
            try
            {
                
                XmlSerializer reader = new XmlSerializer(typeof(FiscalCmdDTO));
                using (FileStream file = new FileStream(@"C:\TSSQL\CFiscal_request.xml", FileMode.Open))
                {
                    obj = (FiscalCmdDTO)reader.Deserialize(file);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return obj;
        }

        private void moveFileLog(long maxSize)
        {
            try
            {
                // get file Info
                FileInfo info = new FileInfo("C:\\TSSQL\\fiscalnew.log".Replace('\\', Path.DirectorySeparatorChar));
                // A missing log makes Length throw, so nothing is rotated until the file exists.
                long size = info.Length;
              
              
                // A file exactly at the limit is not moved.
                if (size > maxSize * 1000)//size in kilobytes
                {
                    
                    //Move File  
                    string _dateTime = DateTime.Now.ToString();
                    // DateTime.Now.ToString() depends on the current culture. Spaces, colons and
                    // slashes become hyphens, so a time of 14:07:09 turns into 14-07-09.
                    _dateTime = _dateTime.Replace(" ", "-").Replace(":", "-").Replace("/", "-");
                    // If backup-logs is missing, or a backup from the same second exists, Move
                    // throws, the catch prints the error, and the log stays in place.
                    System.IO.File.Move(info.FullName, ("C:\\TSSQL\\backup-logs\\fiscalnew" + _dateTime + ".log").Replace('\\', Path.DirectorySeparatorChar));
                    // File.Create returns an open stream; closing it leaves an empty log for the
                    // next size check.
                    File.Create("C:\\TSSQL\\fiscalnew.log").Close();
                   
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
