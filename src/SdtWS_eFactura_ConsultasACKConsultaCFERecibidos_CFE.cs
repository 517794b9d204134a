/*
 * Maps one CFE element of DGI's answer onto typed properties. XmlSerializer matches each property
 * by its ElementName, so changing one of those names stops that value from being read.
 */
using System;
using System.Xml.Serialization;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// One received CFE: its issuer, type, series, number and emission date.
   /// </summary>
   public class SdtWS_eFactura_ConsultasACKConsultaCFERecibidos_CFE : GxUserType
   {
      [XmlElement( ElementName = "RUCEmisor" )]
      public string gxTpr_Rucemisor { get; set; } = "";

      [XmlElement( ElementName = "TipoCFE" )]
      public short gxTpr_Tipocfe { get; set; }

      [XmlElement( ElementName = "Serie" )]
      public string gxTpr_Serie { get; set; } = "";

      [XmlElement( ElementName = "Nro" )]
      public long gxTpr_Nro { get; set; }

      /// <summary>
      /// DataType date reads and writes only the day, as yyyy-MM-dd text, with no time part.
      /// </summary>
      [XmlElement( ElementName = "FchEmis", DataType = "date" )]
      public DateTime gxTpr_Fchemis { get; set; }
   }

}
