using System;
using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// The XML text that goes to and comes from DGI's web services.
   /// </summary>
   public class SdtWS_eFacturaData : GxUserType
   {
      public SdtWS_eFacturaData( )
      {
      }

      public SdtWS_eFacturaData( IGxContext context ) : base( context )
      {
      }

      [XmlElement( ElementName = "xmlData" )]
      public string gxTpr_Xmldata { get; set; } = "";
   }

}
