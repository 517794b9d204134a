using System;
using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// The query for the CFE that a company received from Fechadesde to Fechahasta.
   /// </summary>
   public class SdtWS_eFactura_ConsultasConsultaCFERecibidos : GxUserType
   {
      public SdtWS_eFactura_ConsultasConsultaCFERecibidos( )
      {
      }

      public SdtWS_eFactura_ConsultasConsultaCFERecibidos( IGxContext context ) : base( context )
      {
      }

      [XmlElement( ElementName = "Fechadesde", DataType = "date" )]
      public DateTime gxTpr_Fechadesde { get; set; }

      [XmlElement( ElementName = "Fechahasta", DataType = "date" )]
      public DateTime gxTpr_Fechahasta { get; set; }
   }

}
