/*
 * Holds DGI's answer to a CFERECIBIDOS query as a list of received CFE, which GxUserType's FromXml
 * fills from the answer's XML through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// DGI's answer to the query: the CFE that the company received.
   /// </summary>
   public class SdtWS_eFactura_ConsultasACKConsultaCFERecibidos : GxUserType
   {
      public SdtWS_eFactura_ConsultasACKConsultaCFERecibidos( )
      {
      }

      public SdtWS_eFactura_ConsultasACKConsultaCFERecibidos( IGxContext context ) : base( context )
      {
      }

      /// <summary>
      /// The list starts empty, so an answer without a CFERecibidos element reads as no CFE rather
      /// than null.
      /// </summary>
      [XmlArray( ElementName = "CFERecibidos" )]
      [XmlArrayItem( ElementName = "CFE" )]
      public List<SdtWS_eFactura_ConsultasACKConsultaCFERecibidos_CFE> gxTpr_Cferecibidos { get; set; } = new List<SdtWS_eFactura_ConsultasACKConsultaCFERecibidos_CFE>();
   }

}
