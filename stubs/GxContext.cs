// Stand-in for the GeneXus .NET runtime's context (GeneXus.Application): the datastores of one run,
// its error code, its messages and its local date formats.
using System.Collections.Generic;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;
using GeneXus.Utils;
namespace GeneXus.Application {
   public interface IGxContext
   {
      short Gx_err { get; set; }
      LocalUtil localUtil { get; }
      IGxDataStore GetDataStore( string name );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext caller );
      string GetMessage( string id, string language );
      void CommitDataStores( string programName );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      internal Dictionary<string, GxDataStore> dataStores = new Dictionary<string, GxDataStore>();

      public short Gx_err { get; set; }

      public LocalUtil localUtil { get; } = new LocalUtil();

      public IGxDataStore GetDataStore( string name ) => dataStores[name];

      // A batch run shows no pages, so there is nothing for a theme to style.
      public void SetDefaultTheme( string theme )
      {
      }

      // The submitted copy works on the caller's databases, on connections of its own.
      public void SetSubmitInitialConfig( IGxContext caller )
      {
         foreach ( GxDataStore ds in ((GxContext)caller).dataStores.Values )
            dataStores[ds.Name] = new GxDataStore( ds.Name, ds.ConnectionString );
      }

      public string GetMessage( string id, string language ) =>
         id == "GXM_noupdate" ? "The record was not saved: another one holds its key" : id;

      public void CommitDataStores( string programName )
      {
         foreach ( GxDataStore ds in dataStores.Values )
            ds.Commit();
      }

      public void CloseConnections( )
      {
         foreach ( GxDataStore ds in dataStores.Values )
            ds.Close();
      }
   }
}
