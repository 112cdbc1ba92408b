/*
 * Turns a received FiscalCmdDTO into a sequence of calls on a comandosEpson printer wrapper, and
 * answers each request with an XML-like string. procesaComando is the entry point. It reads
 * Comprobante.cmdName and, for "COMPROBANTE", the header's tipdoc1, then picks one cmd* method.
 * Each document method loads buyer data if needed, opens the document, prints lines, applies
 * discounts, payments or percepciones, and closes it. If any step throws, it tries to cancel the
 * open document. Lower helpers rethrow printer errors, and the cmd* methods turn them into an
 * error response. WriteLogFile appends timestamped lines to a per-day file under a "logs" folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FiscalesDTO;
using ClassLibraryEpson;
using System.IO;

namespace ClassLibraryEpson
{
   /// <summary>
   /// Holds one printer connection (comandosEpson) and one pending request (Comprobante). Every
   /// cmd* method reads the same Comprobante, so it must be set before procesaComando runs and must
   /// not be replaced while a document is being printed.
   /// </summary>
   public class fiscalComandos
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so every printer command issued by
        /// this instance goes through the same port and speed.
        /// </summary>
        private comandosEpson comandosEpson;
        /// <summary>
        /// Starts null; procesaComando checks it and returns an error envelope until a caller
        /// assigns Comprobante.
        /// </summary>
        private FiscalCmdDTO _comprobante = null;

        /// <summary>
        /// Plain pass-through to _comprobante with no validation; the cmd* methods read
        /// Comprobante.parameters.cabecera and detalle from it without null checks.
        /// </summary>
        public FiscalCmdDTO Comprobante
        {
            get
            {
                return _comprobante;
            }
            set
            {
                _comprobante = value;
            }
        }
        /// <summary>
        /// Only builds the wrapper with the given speed and port; no connection is opened here.
        /// </summary>
        public fiscalComandos(int velocidad,string puerto)
        {
            this.comandosEpson = new comandosEpson(velocidad,puerto);
        }

        /// <summary>
        /// Opens and then closes the connection as a reachability check. If conectar throws,
        /// desconectar is skipped and the exception reaches the caller unchanged.
        /// </summary>
        public void probarConexion()
        {
            try
            {
                comandosEpson.conectar();                
                comandosEpson.desconectar();
            }
            catch (Exception ex)//lanzo la excpetion por el fiscal
            {    
                throw ex;
            }
        }
        /// <summary>
        /// Thin wrapper whose printer errors propagate; cmdImprimirCierreX is the variant that
        /// turns them into a response string.
        /// </summary>
        public void imprimirCierreX()
        {
            try
            {
                comandosEpson.imprimirCierreX();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Never throws: success or failure of the X report becomes one of two fixed fragments, and
        /// the exception text goes only to the console.
        /// </summary>
        public string  cmdImprimirCierreX()
        {
            string result = "";
            try
            {
                imprimirCierreX();
                result = "<response>OK: CierreX</response><result>success</result>" ;
            }
            catch(Exception ex)
            {
                Console.Out.WriteLine(ex.Message.ToString());
                result = "<response>Error</response><result>error</result>";
            }
            return result;
        }

        /// <summary>
        /// Same shape as imprimirCierreX, but for the Z report; errors propagate to
        /// cmdImprimirCierreZ.
        /// </summary>
        public void imprimirCierreZ()
        {
            try
            {
                comandosEpson.imprimirCierreZ();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Z-report counterpart of cmdImprimirCierreX, with the same two fixed fragments and
        /// console logging.
        /// </summary>
        public string cmdImprimirCierreZ()
        {
            string result = "";
            try
            {
                imprimirCierreZ();
                result = "<response>OK: CierreZ</response><result>success</result>";
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.Message.ToString());
                result = "<response>Error</response><result>error</result>";
            }
            return result;
        }

        /// <summary>
        /// Dispatches on cmdName and wraps the fragment from the chosen method in a fixed root
        /// element. A fixed timeout element with the value 10000 is always appended. The fragment
        /// supplies response and result, and this method adds the envelope around it.
        /// </summary>
        public string procesaComando()
        {
            // Opening tag only; the matching close is added together with the timeout after the
            // fragment.
            string resp = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
            string cmd = "";
            try
            {
                // Without a request, nothing is sent to the printer and the fixed error envelope
                // is returned.
                if (_comprobante != null)
                {
                    switch (_comprobante.cmdName)
                    {
                        case "COMPROBANTE":
                            // tipdoc1 picks the document family: R and S are both printed by
                            // cmdRemitoFiscal with types RT and OS, P is a quotation, Z a receipt,
                            // W free text. Any other value, including F, C and D, goes to
                            // cmdComprobanteFiscal.
                            switch (_comprobante.parameters.cabecera.tipdoc1.ToString())
                            {
                                case ("R"):
                                    cmd = cmdRemitoFiscal("RT");
                                    break;
                                case ("S"):
                                    cmd = cmdRemitoFiscal("OS");
                                    break;
                                case ("P"):
                                    cmd = cmdCotizacionFiscal();
                                    break;
                                case ("Z"):
                                    cmd = cmdReciboFiscal();
                                    break;
                                case ("W"):
                                    cmd = cmdDocNoFiscal();
                                    break;
                                // The fiscal path converts tipdoc1 again through
                                // tipoDeComprobante, so F, C or D become FC, NC or ND there.
                                default:
                                    cmd = cmdComprobanteFiscal();
                                    break;
                            }
                            break;
                        case ("VERSION"):
                            cmd = version();
                            break;
                        case ("NUMERACION"):
                            cmd = cmdLeeNumeracionFiscal();
                            break;
                        case ("CIERREX"):
                            cmd = cmdImprimirCierreX();
                            break;
                        // Answers without touching the printer, so a PING success only shows this
                        // process is reachable.
                        case ("PING"):
                            cmd = "<response>OK: Ping</response><result>success</result>";
                            break;
                        case ("CIERREZ"):
                            cmd = cmdImprimirCierreZ();
                            break;
                        // An unknown command leaves cmd empty, so the envelope returned has only
                        // the timeout and no response or result element.
                        default:
                            Console.WriteLine("Error, no se definio correctamente el nombre del comando a enviar.");
                            break;
                    }
                    // Example: for PING the result is the root tag, then the response and result
                    // fragment, then the timeout element and the closing tag.
                    resp = resp + cmd + "<timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                }
                else
                {
                    resp = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO><response>error al enviar comando.</response><result>error</result><timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                    Console.WriteLine("Error, no se creo el comprobante al llamar al metodo");

                }
             }
            catch (Exception e)
            {
                // Reached mainly by exceptions thrown before a cmd* method's own try. Examples are
                // a null parameters or cabecera, a null tipdoc1, or a failure inside
                // cancelarComprobanteFiscal.
                resp = "<com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO><response>error al enviar comando.</response><result>error</result><timeout>10000</timeout></com.midetia.zeus.web.ui.vaadin.dto.FiscalCmdDTO>";
                Console.WriteLine(e.Message.ToString());
            }
            return resp;
        }

        /// <summary>
        /// Prints a quotation as a non-fiscal document of type CT, which tipoDeComprobante maps to
        /// 54. Only lines with import equal to zero are printed. Payment and percepcion lines are
        /// ignored entirely, and global discount and surcharge are applied before closing.
        /// </summary>
        public string cmdCotizacionFiscal()
        {
            string res = "";
            string cfIVA = "T";

            // These reads sit outside the try, so a null parameters, cabecera or detalle throws to
            // procesaComando without any cancel attempt.
            CFiscalDTO comprobanteCabecera = Comprobante.parameters.cabecera;
            List<DFiscalDTO> comprobanteDetalle = Comprobante.parameters.detalle;
            try
            {
                // Buyer data is loaded before the document is opened. Each header field is
                // converted with ToString, so a null name, document, address or tax type throws
                // here.
                datosCliente(comprobanteCabecera.nombre.ToString(), comprobanteCabecera.nrodoc.ToString(), comprobanteCabecera.dominilio.ToString(), comprobanteCabecera.tipiva.ToString());
                abrirComprobanteNOFiscal("CT");
                // Letters A and Q send prices unchanged (tipoTotal "B"). For every other letter,
                // imprimirItemFiscal strips the IVA from the price first.
                if ((comprobanteCabecera.letra.ToUpper() == "A") || (comprobanteCabecera.letra.ToUpper()=="Q"))
                {
                    cfIVA = "B";
                }
                foreach (DFiscalDTO item in comprobanteDetalle)
                    {
                        if (item.import == 0)
                        {
                            // The comparison is case-sensitive against the upper-case text, so
                            // only notes already in capitals are skipped. Unlike
                            // cmdComprobanteFiscal, negative quantities are printed here as
                            // ordinary items.
                            if ((item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper()) || (item.nota == "Percepcion PyP".ToUpper()))
                            {
                                continue;//skipeo las percepciones 
                            }
                            imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, cfIVA);
                      }
                    }
                // The percentage only forms the description. The amount comes from
                // importedescuento, and zero means no line.
                if (comprobanteCabecera.importedescuento != 0)
                {
                    setDescuentoRecargoGeneral("Dto. Gral. " + comprobanteCabecera.porcentajedescuento.ToString(), comprobanteCabecera.importedescuento);
                }
                if (comprobanteCabecera.importerecargo != 0)
                {
                    setDescuentoRecargoGeneral("Rec. Gral. " + comprobanteCabecera.porcentajerecargo.ToString(), comprobanteCabecera.importerecargo);
                }
                // Closing happens only after every line succeeded. On any failure the catch tries
                // to cancel instead.
                cerrarComprobanteFiscal();
                res = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.Message.ToString());
                res = "<response>Error</response><result>error</result>";
                // If the cancel itself throws, that exception leaves this method and
                // procesaComando returns its generic error envelope.
                cancelarComprobanteFiscal();
            }
            return res;
        }

        /// <summary>
        /// Prints a receipt as free text. It opens type NF (mapped to 21) rather than RB, then
        /// prints the total and one obser3 line per detail row, with no fiscal items.
        /// </summary>
        public string cmdReciboFiscal()
        {
            string res = "";

            CFiscalDTO comprobanteCabecera = Comprobante.parameters.cabecera;
            List<DFiscalDTO> comprobanteDetalle = Comprobante.parameters.detalle;
            try
            {
                datosCliente(comprobanteCabecera.nombre.ToString(), comprobanteCabecera.nrodoc.ToString(), comprobanteCabecera.dominilio.ToString(), comprobanteCabecera.tipiva.ToString());
                abrirComprobanteNOFiscal("NF");
                
                // The total is printed with double.ToString, so its format depends on the current
                // culture.
                comandosEpson.imprimirTextoNoFiscal("Total Recibo: $" + comprobanteCabecera.importetotal.ToString());
                foreach (DFiscalDTO item in comprobanteDetalle)
                    {
                      // Every detail row is printed, including payment or percepcion rows, and a
                      // null obser3 throws and triggers a cancel.
                      comandosEpson.imprimirTextoNoFiscal(item.obser3.ToString());
                    }
               
                    cerrarComprobanteFiscal();
                res = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.Message.ToString());
                res = "<response>Error</response><result>error</result>";
                cancelarComprobanteFiscal();
            }
            return res;
        }

        /// <summary>
        /// Any failure while reading counters, for example a missing tipoComprobante on the
        /// request, becomes the plain error fragment instead of an exception.
        /// </summary>
        public string cmdLeeNumeracionFiscal()
        {
            try
            {
                // The counters come back as an already escaped block from convertDtoToXML, placed
                // directly inside response.
                return "<response>" + this.convertDtoToXML(this.leeNumeracionFiscal()) + "</response><result>success</result>";
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.Message.ToString());
                return "<response>Error</response><result>error</result>";
            }
        }
        /// <summary>
        /// Prints each detail descri as a non-fiscal text line. No buyer data is sent, so the
        /// header fields are never read here except through the null-sensitive parameter reads
        /// above.
        /// </summary>
        public string cmdDocNoFiscal()
        {

            string res = "";

            CFiscalDTO comprobanteCabecera = Comprobante.parameters.cabecera;
            List<DFiscalDTO> comprobanteDetalle = Comprobante.parameters.detalle;
            try
            {
                // The letter passed on is empty; tipoDeComprobante ignores it for NF.
                abrirComprobanteNOFiscal("NF");
                
                  foreach (DFiscalDTO item in comprobanteDetalle)
                     {
                     comandosEpson.imprimirTextoNoFiscal(item.descri.ToString());
                    }
            
                    cerrarComprobanteFiscal();
                res = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.Message.ToString());
                res = "<response>Error</response><result>error</result>";
                cancelarComprobanteFiscal();
            }
            return res;
        }

        /// <summary>
        /// Prints a delivery note (tipo "RT", code 51) or other document ("OS", code 22) with the
        /// same item filter as the quotation. There is no discount or surcharge step.
        /// </summary>
        public string cmdRemitoFiscal(string tipo)
        {
            string res = "";
            string cfIVA = "T";

            CFiscalDTO comprobanteCabecera = Comprobante.parameters.cabecera;
            List<DFiscalDTO> comprobanteDetalle = Comprobante.parameters.detalle;
            try
            {
                datosCliente(comprobanteCabecera.nombre.ToString(), comprobanteCabecera.nrodoc.ToString(), comprobanteCabecera.dominilio.ToString(), comprobanteCabecera.tipiva.ToString());
                abrirComprobanteNOFiscal(tipo);
                if ((comprobanteCabecera.letra.ToUpper() == "A") || (comprobanteCabecera.letra.ToUpper() =="Q"))
                {
                    cfIVA = "B";
                }
                // Rows with import other than zero are not printed at all here, so payments and
                // percepciones do not appear on this document.
                foreach (DFiscalDTO item in comprobanteDetalle)
                {
                      if (item.import == 0)
                      {
                          if ((item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper()) || (item.nota == "Percepcion PyP".ToUpper()))
                        {
                             continue;//skipeo las percepciones 
                         }
                        imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, cfIVA);
                    }
                  }
                cerrarComprobanteFiscal();
                res = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.Message.ToString());
                res = "<response>Error</response><result>error</result>";
                cancelarComprobanteFiscal();
            }
            return res;
        }

        /// <summary>
        /// Returns a fixed driver version string inside the usual success fragment; the printer is
        /// not queried.
        /// </summary>
        public string version()
        {
            string versionDriver = "1.11";
            return "<response>" + versionDriver + "</response><result>success</result>";

        }

       /// <summary>
       /// Derives the buyer code (comprador) and document-type code (ndoc) from tipoIva and the
       /// document number, then sends them with the address. Example: tipoIva "R" with nroDoc
       /// "20123456789" (11 characters) gives comprador 1 and ndoc 3.
       /// </summary>
       public void datosCliente(string nombre, string nroDoc,string domicilio,string tipoIva)
        {
            try
            {
                // Defaults apply when no branch changes them. For M and E, ndoc stays 1 whatever
                // the document number is.
                int comprador = 5; int ndoc = 1;
                // Trim plus case-insensitive comparison, so " m " counts as M. A null tipoIva
                // throws and is rethrown.
                if(string.Equals(tipoIva.Trim(),"M",StringComparison.InvariantCultureIgnoreCase))
                {
                    comprador = 4;    
                }
                else if(string.Equals(tipoIva.Trim(),"E",StringComparison.InvariantCultureIgnoreCase))
                {
                    //verifico si el CUIT es vacio o cero, pongo CUIT genérico 
                    if(nroDoc.Equals("")||(nroDoc.Equals("0")))
                    {
                        // Only the E branch substitutes eleven zeros; other branches send the
                        // number exactly as received.
                        nroDoc = "00000000000";
                    }
                        comprador = 6;
                }
                else
                {
                    // Length is the only test. Any 11-character string, digits or not, is sent as
                    // code 3; a 10-character one falls to the else branch.
                    if (nroDoc.Length.Equals(11))
                    {
                        comprador = 1; //responsable inscripto
                        ndoc = 3; //CUIT
                    }
                    else
                    {
                        // Both outcomes of the inner test set ndoc to 1, so every non-11-character
                        // document is sent with code 1.
                        comprador = 5;
                        if (nroDoc == "0")
                        {
                            ndoc = 1;
                        }
                        else ndoc = 1;//hasta que lo sepa la fiscal por que si no lo acepta
                    }
                }
                // An empty address becomes a single space before sending; a null address is passed
                // through unchanged.
                if (domicilio == "")
                {
                    domicilio = " ";
                }
                // The empty strings fill positional arguments of cargarDatosCliente that this
                // class never supplies.
                comandosEpson.cargarDatosCliente(nombre, "",domicilio, "", "",ndoc,nroDoc, comprador);
                 }catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Passes amount first and description second, the reverse of this method's own parameter
        /// order.
        /// </summary>
        public void imprimerMediodePago(string descripcion, double monto)
        {
            try
            {
                comandosEpson.cargarMedioDePago( monto, descripcion);
              }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Maps the IVA rate to a printer code, flags internal taxes, and sends one sale line with
        /// a fixed leading argument 200 and fixed trailing arguments. Quantity, price and internal
        /// tax are sent as text produced by double.ToString.
        /// </summary>
        public void imprimirItemFiscal(string descripcion, double cantidad, double monto, double iva, double impInt, string tipoTotal)
        {

            try
            {

                //todos los ítems se envían siempre igual, la neta la inserta la misma impresora
                //iva:1 NO GRAVADO, iva 2 EXENTO, iva: 3 NO RESPONSABLE, iva: 4 10.50, iva 5: 21 resto:0.

                int tipoiva = 0;
                int impInternos = 0;
                tipoiva =tiposDeCondicionesIVA(iva);

                // Any positive internal tax sets the flag to 2. A zero or negative impInt leaves
                // it at 0, and the amount is still sent as text.
                if (impInt > 0)
                {
                    impInternos = 2; //impuesto interno, tabaco igual a Responsable Monotributo
                }

                // Example: price 121 at iva 21 with tipoTotal "T" becomes 121 / 1.21 = 100. With
                // tipoTotal "B" the 121 is sent unchanged. At iva 0 the price never changes.
                if (tipoTotal!="B")
                {
                    monto = monto / (1 + (iva / 100));
                }
             
                // monto.ToString() prints the full double, so a division like 100 / 1.105 can give
                // a long decimal string.
                comandosEpson.imprimirItemFiscal(200,descripcion, cantidad.ToString(), monto.ToString(), tipoiva
                        ,impInternos,impInt.ToString(), 1, "1", "",7);

             }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Used for both global discounts and surcharges; the sign of monto is passed unchanged, so
        /// negative-quantity lines arrive as negative amounts.
        /// </summary>
        public void setDescuentoRecargoGeneral(string descripcion, double monto)
        {

            try
              {
                comandosEpson.cargarDescuentoRecargo(monto, descripcion);
              }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Maps the short percepcion tag to a numeric code. PB, PI, TT and PP have fixed codes, TT
        /// and PP share 8, and any other tag falls to 99.
        /// </summary>
        public void imprimirPercepcionGlobal(string descripcion, double monto,string tipo)
        {

            try
            {              
                int  codigo;
                switch (tipo)
                {
                    case "PB":
                        codigo = 7;
                        break;
                    case "PI":
                        codigo = 6;
                        break;
                    case "TT":
                        codigo = 8;
                        break;
                    case "PP":
                        codigo = 8;//por el momento mando internos 
                        break;
                    default:
                        codigo = 99;
                        break;
                }

               // Only the printer call can throw after the switch, since every case assigns
               // codigo.
               comandosEpson.CargarPercepciones(descripcion, monto, codigo);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //abre el comprobante correspondiente: Tickets, Facturas A B C, NC A B, ND A B.
        public void  abrirComprobanteFiscales(string tipoComp,string letra)
        {
            
            try
            {
                // tipoDeComprobante writes a console message instead of throwing on an unknown
                // type, so opening can proceed with code 21 or, for an unmatched letter, code 0.
                int tipo = 0;
                tipo = tipoDeComprobante(tipoComp, letra);
                comandosEpson.abrirComprobanteFiscal(tipo);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Non-fiscal documents are opened through the same path with an empty letter. Only the
        /// type-to-code table decides the document.
        /// </summary>
        public void abrirComprobanteNOFiscal(string tipoComp)
        {
            try
            {
                abrirComprobanteFiscales(tipoComp , "");
             }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Prints a fiscal document in three passes over the same detail list: sale lines, then
        /// negative-quantity lines as discounts, then rows with a non-zero import. Global discount
        /// and surcharge are applied between the second and third pass, and the document is closed
        /// last.
        /// </summary>
        public string cmdComprobanteFiscal()
        {
            string resp = "";
            string cfIVA = "T";
            double netoG = 0;
            CFiscalDTO comprobanteCabecera = Comprobante.parameters.cabecera;
            List<DFiscalDTO> comprobanteDetalle = Comprobante.parameters.detalle;
           
            try
            {
                datosCliente(comprobanteCabecera.nombre.ToString() , comprobanteCabecera.nrodoc.ToString(), comprobanteCabecera.dominilio.ToString(),comprobanteCabecera.tipiva.ToString());                
                // tipdoc1 and letra are converted in tipoDeComprobante. F, C or D with letter A,
                // B, T or Q open code 2, 3 or 4, and any other letter leaves code 0.
                abrirComprobanteFiscales(comprobanteCabecera.tipdoc1.ToString(), comprobanteCabecera.letra.ToString());
                foreach (DFiscalDTO item in comprobanteDetalle)
                {
                    if(item.import == 0)
                    {
                        if ((item.nota == "Percepcion IVA".ToUpper() || item.nota == "Percepcion IIBB".ToUpper() || item.nota == "Percepcion TEM".ToUpper()) || (item.nota=="Percepcion PyP".ToUpper()))
                        {
                            continue;//skipeo las percepciones 
                        }
                        // cfIVA becomes "B" the first time a printable row is reached, before that
                        // row's price is sent, so every row of an A or Q document is sent with its
                        // price unchanged.
                        if ((comprobanteCabecera.letra.ToUpper() == "A") || (comprobanteCabecera.letra.ToUpper() == "Q"))
                        {
                            netoG = netoG + item.precio;
                            cfIVA = "B";
                        }
                        else
                        {
                            netoG =netoG + (item.precio / (1+ (item.ivari / 100)));
                        }

                        // Negative quantities are kept out of the sale lines here and handled by
                        // the next loop as discounts.
                        if (item.cantid >= 0)
                        {
                            imprimirItemFiscal(item.descri.ToString(), item.cantid, item.precio, item.ivari, item.impint, cfIVA);
                        }
                    }
                }
                // This pass does not check import, so any row with a negative quantity becomes a
                // discount even when it also carries a payment amount.
                foreach (DFiscalDTO item in comprobanteDetalle)
                {
                    if (item.cantid < 0)
                    {//enviamos como campaña por que la fiscal no me deja enviar un descuento con monto 0 y cantidad 0
                        // Example: descri "Promo", precio 50, cantid -2 gives description "Promo x
                        // -2" and amount -100.
                        setDescuentoRecargoGeneral(item.descri.ToString() + " x " + item.cantid.ToString(), item.precio * item.cantid);
                    }                
                }

                if (comprobanteCabecera.importedescuento != 0)
                {
                    setDescuentoRecargoGeneral("Dto. Gral. " + comprobanteCabecera.porcentajedescuento.ToString(), comprobanteCabecera.importedescuento);
                }
                if (comprobanteCabecera.importerecargo !=0)
                {
                    setDescuentoRecargoGeneral("Rec. Gral. " + comprobanteCabecera.porcentajerecargo.ToString(), comprobanteCabecera.importerecargo);
               }
                // Rows with a non-zero import are either percepciones, chosen by upper-case note,
                // or payments described by their note. They are sent after all items and
                // adjustments and before closing.
                foreach (DFiscalDTO item in comprobanteDetalle)//mediod de pago, percepción se pasa así!!
                {
                    if (item.import != 0)
                    {
                        // The IVA percepcion uses the note as its description, while the other
                        // three kinds use descri.
                        if (item.nota == "Percepcion IVA".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.nota, item.import, "PI");
                        }
                        else if (item.nota == "Percepcion IIBB".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, item.import, "PB");
                        }
                        else if (item.nota == "Percepcion TEM".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, item.import, "TT");
                        }
                        else if (item.nota == "Percepcion PyP".ToUpper())
                        {
                            imprimirPercepcionGlobal(item.descri, item.import, "PP");
                        }
                        else imprimerMediodePago(item.nota, item.import);
                    }
                }


                // Closing happens only after all three passes and both adjustments succeeded.
                cerrarComprobanteFiscal();
                resp = "<response>OK: Comprobante</response><result>success</result>";
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e.Message.ToString());
                resp = "<response>Error</response><result>error</result>";
                cancelarComprobanteFiscal();
            }
            return resp;
        }
        
       
        //consulta la fecha y hora de la fiscal 
        public DateTime ConsultarFechayHoraFiscal()
        {
            // Reads the printer's date-time string and rebuilds it as day/month/20year
            // hour:minute:second. It reads characters 0–5 as DDMMYY, skips index 6 and reads 7–12
            // as hhmmss. A reply shorter than 13 characters makes Substring throw.
            string fyh = "";
            DateTime fecha;
            try
            {
                fyh = comandosEpson.consultarFechaYHora();
                string fechaYHora = fyh.Substring(0,2) +"/"+ fyh.Substring(2,2) +"/20"+ fyh.Substring(4,2) +" "+
                    fyh.Substring(7,2) +":"+ fyh.Substring(9,2) +":"+ fyh.Substring(11,2);
                // The first pair is always the day, whatever the machine's regional settings.
                if (!DateTime.TryParseExact(fechaYHora, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out fecha))
                {
                    throw new Exception("No fue posible convertir la fecha y hora enviada por la fiscal");
                }
              
            }
            catch (Exception e)
            {
                throw e;

            }
            // Only reached when TryParseExact succeeded, so fecha is always assigned when
            // returned.
            return fecha;
        }

        /// <summary>
        /// Propagates the printer's exception. Callers inside a catch therefore lose their own
        /// error and surface this one instead.
        /// </summary>
        public void cancelarComprobanteFiscal()
        {
            try
             {
                comandosEpson.cancelarComprobante();
             }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shared by every document path as the last printer call; a failure here is caught by the
        /// cmd* method, which then tries to cancel.
        /// </summary>
        public void cerrarComprobanteFiscal()
        {
            try
            {
                comandosEpson.cerrarComprobante();
             }
            catch (Exception e)
            {
                throw e;
            }
        }
        //consulta y devuelve un DTO con los próximos numeros disponibles para cada letra por comprobante.
        public NumerosDTO leeNumeracionFiscal()
        { 
                // Selects one counter from the request's own tipoComprobante and letra, not from
                // parameters. It queries the printer once and stores the value plus one in the
                // matching field. All other fields keep their NumerosDTO defaults. Example: a
                // counter read of 41 is reported as 42.
                int ret=0;
                NumerosDTO nData = new NumerosDTO();

                // A null _comprobante throws here; procesaComando checks for null before
                // dispatching, so through that path this does not happen.
                string tipoComp = _comprobante.tipoComprobante;
                string letra = _comprobante.letra;

                switch (tipoComp)
                {
                    case ("TK"):
                        switch (letra)
                        {
                            case ("A"):
                                {
                                    ret = comandosEpson.consultarNumeracion("81");
                                    nData.NumeroTicketA = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("B"):
                                {
                                    ret = comandosEpson.consultarNumeracion("82");
                                    nData.NumeroTicketB = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("C"):
                                {
                                    ret = comandosEpson.consultarNumeracion("111");
                                    nData.NumeroTicketC = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            // Any ticket letter other than A, B or C is treated like B.
                            default:
                                {
                                    ret = comandosEpson.consultarNumeracion("82");
                                    nData.NumeroTicketB = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }

                        }
                        break;
                    case ("NC"):
                        switch (letra)
                        {
                            case ("A"):
                                {
                                    ret = comandosEpson.consultarNumeracion("112");
                                    nData.NumeroNCA = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("B"):
                                {
                                    ret = comandosEpson.consultarNumeracion("113");
                                    nData.NumeroNCB = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("C"):
                                {
                                    ret = comandosEpson.consultarNumeracion("114");
                                    nData.NumeroNCC = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("M"):
                                {
                                    ret = comandosEpson.consultarNumeracion("119");
                                    nData.NumeroNCF = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            // NC and ND with an unlisted letter query nothing and return a DTO
                            // with only default values.
                            default:
                                {
                                    break;
                                }

                        }
                        break;
                    case ("ND"):
                        switch (letra)
                        {
                            case ("A"):
                                {
                                    ret = comandosEpson.consultarNumeracion("115");
                                    nData.NumeroNDA = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            case ("B"):
                                {
                                    ret = comandosEpson.consultarNumeracion("116");
                                    nData.NumeroNDB = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    // For ND letter B, the same value fills both NumeroNDB and
                                    // NumeroNDBA.
                                    nData.NumeroNDBA = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                                    break;
                                }
                            default:
                                {
                                    break;
                                }

                        }
                        break;
                    case ("RT"):
                        {
                            ret = comandosEpson.consultarNumeracion("91");
                            nData.NumeroRemito = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                            break;
                        }
                    // Any other document type, including null, falls to the code-910 counter and
                    // fills NumeroDocNF.
                    default:
                        {
                            ret = comandosEpson.consultarNumeracion("910");
                            nData.NumeroDocNF = Convert.ToInt64(ret + 1);//el método de ZEUS es el próximo numero disponible asi que le suamos 1.
                            break;
                        }
                }
            return nData;
        }//fin leeNumeracionFiscal()

        //Codigo para cada combo de comprobante x la impresora.
        private short tipoDeComprobante(string tipoComp,string letra)
        {
            // Normalises letters T→B and Q→A and types F→FC, C→NC, D→ND, then looks up the
            // printer's code. FC, NC and ND give 2, 3 or 4 only for letters A and B, and return 0
            // for any other letter. An unknown type returns 21 and writes a console message.
            short ret = 0;
            //Me fijo la asignación Legacy DNRoG
            switch(letra)
            {
                case "T":// respons no ins
                    letra = "B";
                    break;
                case "Q":// ciono final a conocido
                    letra = "A";
                    break;
            }
            // Long forms pass through unchanged, so both "F" and "FC" reach the same case.
            switch (tipoComp)
            {
                   case ("F"):
                       tipoComp = "FC";
                       break;
                case ("C"):
                    tipoComp = "NC";
                    break;
                case ("D"):
                    tipoComp = "ND";
                    break;
            }
            switch (tipoComp)//tipoComprobande.texto
            {
                case ("FC"):
                    switch (letra)//letraZeus --> letraVeraz
                    {
                        case ("A"):
                            ret = 2;//DT_TIQUETEFACTURAA;
                           break;
                        case ("B"):
                            ret = 2;//DT_TIQUETEFACTURAB;
                            break;
                    }
                    break;
                case ("NC"):
                    switch (letra)
                    {
                        case ("A"):
                            ret = 3;//DT_NOTADECREDITOA;
                            break;
                        case  ("B"):
                            ret = 3;//DT_NOTADECREDITOB;
                            break;
                    }
                    break;
                case ("ND"):
                    switch (letra)
                    {
                        case ("A"):
                            ret = 4;//DT_NOTADEDEBITOA;
                            break;
                        case ("B"):
                            ret =4;//DT_NOTADEDEBITOB;
                            break;
                    }
                    break;
                case ("RT"):
                    ret = 51;//DNR_REMITO;
                    break;
                case ("OS"):
                    ret = 22;//DNR_OTROSDOC;
                    break;
                case ("NF"):
                    ret = 21;//DNR_DOCNOFISCAL;
                    break;
                case ("RB"):
                    ret = 53;//DNR_RECIBO;
                    break;
                case ("CT"):
                    ret = 54;//DNR_COTIZACION;
                    break;
                // Covers unknown types and null. The caller still opens a document with this code
                // instead of failing.
                default:
                    ret = 21;//DNR_DOCNOFISCAL;
                    Console.Out.WriteLine("Error en el tipo global de Comprobante.");
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Exact double comparison: 0, 10.5 and 21 map to 1, 4 and 5, and any other value, e.g. 27
        /// or 20.999, maps to 0.
        /// </summary>
        public int tiposDeCondicionesIVA(double iva)
        {
            int tipoIVA;
            if (iva == 0)
            {
                tipoIVA = 1; //NO GRAVADO
            }
            else if (iva == 10.5)
            {
                tipoIVA = 4; // 10.5
            }
            else if (iva == 21)
            { tipoIVA = 5; }// 21 
            else tipoIVA = 0; // el resto
            return tipoIVA;
        }

        /// <summary>
        /// Builds one flat string of twelve fixed tags in a fixed order, with NDBA before NDB, one
        /// per NumerosDTO field. Each value is the field's ToString. Example: a ticket-A query that
        /// read 41 shows 42 in NUMEROTICKETA and defaults elsewhere.
        /// </summary>
        private string convertDtoToXML(FiscalesDTO.NumerosDTO num)
        {
             string xml = "";
            // Tags are written already escaped (&lt; and &gt;) so the block stays a single text
            // value inside the response. Fields never queried print the NumerosDTO default.
            xml = "&lt;group&gt;&lt;data&gt;";

            xml = xml + "&lt;NUMEROTICKETA&gt;" + num.NumeroTicketA.ToString() +"&lt;/NUMEROTICKETA&gt;";
            xml = xml + "&lt;NUMEROTICKETB&gt;" + num.NumeroTicketB.ToString()+ "&lt;/NUMEROTICKETB&gt;";
            xml = xml + "&lt;NUMEROTICKETC&gt;" + num.NumeroTicketC.ToString() + "&lt;/NUMEROTICKETC&gt;";
            xml = xml + "&lt;NUMERONCA&gt;" +num.NumeroNCA.ToString() + "&lt;/NUMERONCA&gt;";
            xml = xml + "&lt;NUMERONCB&gt;" + num.NumeroNCB.ToString() + "&lt;/NUMERONCB&gt;";
            xml = xml + "&lt;NUMERONCC&gt;" + num.NumeroNCC.ToString() + "&lt;/NUMERONCC&gt;";
            xml = xml + "&lt;NUMERONCF&gt;" + num.NumeroNCF.ToString() + "&lt;/NUMERONCF&gt;";
            xml = xml + "&lt;NUMERONDA&gt;" + num.NumeroNDA.ToString() + "&lt;/NUMERONDA&gt;";
            xml = xml + "&lt;NUMERONDBA&gt;" + num.NumeroNDBA.ToString() + "&lt;/NUMERONDBA&gt;";
            xml = xml + "&lt;NUMERONDB&gt;" + num.NumeroNDB.ToString() + "&lt;/NUMERONDB&gt;";
            xml = xml + "&lt;NUMEROREMITO&gt;" + num.NumeroRemito.ToString() + "&lt;/NUMEROREMITO&gt;";
            xml = xml + "&lt;NUMERODOCNF&gt;" + num.NumeroDocNF.ToString() + "&lt;/NUMERODOCNF&gt;";
            xml += "&lt;/data&gt;&lt;/group&gt;";
            return xml;
        }
    }

     /// <summary>
     /// Static helper with two members; WriteLog returns false instead of throwing, so callers
     /// learn of a failed write only from the result.
     /// </summary>
     class WriteLogFile
    {
        /// <summary>
        /// get current work directory and check "logs" folder exists. if not exist create that folder. 
        /// finally file is generated on "logs" folder.
        /// </summary>
        /// <param name="strFileName">file name</param>
        /// <param name="strMessage">message to write</param>
        /// <returns></returns>
        public static bool WriteLog(string strFileName, string strMessage)
        {
            // The file name gets a prefix of year, month and day with no zero padding. The folder
            // is "logs" under the process's current directory, joined with a backslash, and is
            // created if missing.
            string logMessage = "", logDirectroy = "";
            try
            {            
                logDirectroy = Directory.GetCurrentDirectory().ToString() + @"\logs";    
                strFileName = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + strFileName;
                if (!Directory.Exists(logDirectroy))
                {
                    Directory.CreateDirectory(logDirectroy);
                }

                // FileMode.Append creates the file when absent and otherwise adds to its end, so
                // repeated calls on the same day share one file.
                FileStream objFilestream = new FileStream(string.Format("{0}\\{1}", logDirectroy, strFileName), FileMode.Append, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFilestream);
                logMessage = formatMessage(strMessage);
                objStreamWriter.WriteLine(logMessage);
                objStreamWriter.Close();
                objFilestream.Close();
                return true;
            }
            catch(Exception)
            {
               // Any failure, such as a path or permission error, is reported only through the
               // false return.
               return false;
             }
        }
        /// <summary>
        /// get format date and string message
        /// </summary>
        /// <param name="strMessage">write message</param>
        /// <returns></returns>
        static string formatMessage(string strMessage)
        {
            // The prefix is DateTime.Now in the current culture's default format, then a dot, the
            // milliseconds without padding, and "-> ". This clock reading is separate from the one
            // WriteLog used for the file name.
            string result;
            DateTime time = DateTime.Now;
            result = time.ToString() + '.' + time.Millisecond.ToString() + "-> ";
            result += strMessage;
            return result;
        }
    }

}
