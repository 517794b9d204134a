/*
 * Forwards a program name and a text to the class GeneXus.Programs.aprcdebugfile100, which
 * GeneXus.Metadata.ClassLoader locates by name at run time. It can run inline through execute or
 * on a thread-pool worker through executeSubmit. Both paths store the two arguments in fields and
 * call initialize, then executePrivate, which packs the arguments into args and ends with cleanup.
 */
using System;
using System.Threading;
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Reorg;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   public class prcdebugfile100 : GXProcedure
   {
      public prcdebugfile100( )
      {
         // Standalone use builds its own context and data stores, so IsMain is true and cleanup
         // closes the connections.
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      public prcdebugfile100( IGxContext context )
      {
         // Sharing the caller's context keeps IsMain false, so cleanup leaves the caller's
         // connections open.
         this.context = context;
         IsMain = false;
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      public void execute( string aP0_progName ,
                           string aP1_Text )
      {
         this.AV2progName = aP0_progName;
         this.AV3Text = aP1_Text;
         initialize();
         executePrivate();
      }

      public void executeSubmit( string aP0_progName ,
                                 string aP1_Text )
      {
         prcdebugfile100 objprcdebugfile100;
         // The submitted copy gets its own context through the parameterless constructor and only
         // takes its initial configuration from this one.
         objprcdebugfile100 = new prcdebugfile100();
         objprcdebugfile100.AV2progName = aP0_progName;
         objprcdebugfile100.AV3Text = aP1_Text;
         objprcdebugfile100.context.SetSubmitInitialConfig(context);
         objprcdebugfile100.initialize();
         ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ), objprcdebugfile100);
      }

      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prcdebugfile100)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            // Failures on the worker thread are written to the event log under "Design" before
            // being rethrown.
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         args = new Object[] {AV2progName, AV3Text};
         GeneXus.Metadata.ClassLoader.Execute("aprcdebugfile100","GeneXus.Programs.aprcdebugfile100", new Object[] {context}, "execute",args);
         cleanup();
      }

      public void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV3Text ;
      private string AV2progName ;
      private GeneXus.Data.IGxDataStore dsCouldAPP ;
      private GeneXus.Data.IGxDataStore dsDefault ;
      private Object[] args ;
   }

}
