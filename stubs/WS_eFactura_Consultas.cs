// Stand-in for DGI's consultation web service, answered in process. It keeps the CFE that each
// company received in DGI_CFERECIBIDOS_DIR, one file a company, <EmpresaId>.xml, whose root is an
// ACKConsultaCFERecibidos; no file: no CFE.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
namespace GeneXus.Programs {
   public class WS_eFactura_Consultas
   {
      static readonly XNamespace dgi = "http://dgi.gub.uy";

      // CFERECIBIDOS answers with the CFE emitted from the request's Fechadesde to its Fechahasta,
      // both days included. An error throws, with a message that says why.
      public string Execute( long empresaId, string operation, string xmlData )
      {
         string dir = Environment.GetEnvironmentVariable( "DGI_CFERECIBIDOS_DIR" );
         if ( string.IsNullOrEmpty( dir ) )
            throw new InvalidOperationException( "DGI's consultation service can't be reached: DGI_CFERECIBIDOS_DIR is not set" );
         if ( operation != "CFERECIBIDOS" )
            throw new InvalidOperationException( "DGI's consultation service has no operation " + operation );
         XElement request = XElement.Parse( xmlData );
         DateTime from = (DateTime)request.Element( dgi + "Fechadesde" );
         DateTime to = (DateTime)request.Element( dgi + "Fechahasta" );
         string file = Path.Combine( dir, empresaId + ".xml" );
         XElement ack = File.Exists( file ) ? XElement.Load( file ) : new XElement( dgi + "ACKConsultaCFERecibidos" );
         ack.Descendants( dgi + "CFE" ).Where( cfe => (DateTime)cfe.Element( dgi + "FchEmis" ) is var emitted && (emitted < from || emitted > to) ).Remove();
         return ack.ToString( SaveOptions.DisableFormatting );
      }
   }
}
