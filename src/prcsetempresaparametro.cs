/*
 * Sets the value of one company parameter, inserting the row when it does not exist. The row for
 * the given EmpresaId and parameter code is read with an update lock; if it is found its value is
 * overwritten, otherwise a new row is inserted. The procedure class drives three cursors whose
 * SQL, parameter layouts and result mapping live in prcsetempresaparametro__default, addressed by
 * index 0 (select), 1 (update) and 2 (insert). Each write marks EmpresaParametros as updated in
 * the smart cache, and cleanup commits before closing. Callers run it inline with execute or in
 * the background with executeSubmit.
 */
using System;
using System.Data;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Utils;
using GeneXus.Reorg;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
namespace GeneXus.Programs {
   public class prcsetempresaparametro : GXProcedure
   {
      public prcsetempresaparametro( )
      {
         // Without a caller's context it owns a new one, so IsMain is true and cleanup closes its
         // connections.
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      public prcsetempresaparametro( IGxContext context )
      {
         // With a shared context IsMain stays false and cleanup leaves the connections open for
         // the caller.
         this.context = context;
         IsMain = false;
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      public void execute( long aP0_empresaId ,
                           string aP1_parametroCode ,
                           string aP2_EmpresaParametroValor )
      {
         this.AV11empresaId = aP0_empresaId;
         this.AV10parametroCode = aP1_parametroCode;
         this.AV9EmpresaParametroValor = aP2_EmpresaParametroValor;
         initialize();
         executePrivate();
      }

      public void executeSubmit( long aP0_empresaId ,
                                 string aP1_parametroCode ,
                                 string aP2_EmpresaParametroValor )
      {
         prcsetempresaparametro objprcsetempresaparametro;
         // The background copy is built with its own context, seeded only with this one's initial
         // configuration, and is then queued on the thread pool.
         objprcsetempresaparametro = new prcsetempresaparametro();
         objprcsetempresaparametro.AV11empresaId = aP0_empresaId;
         objprcsetempresaparametro.AV10parametroCode = aP1_parametroCode;
         objprcsetempresaparametro.AV9EmpresaParametroValor = aP2_EmpresaParametroValor;
         objprcsetempresaparametro.context.SetSubmitInitialConfig(context);
         objprcsetempresaparametro.initialize();
         ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ), objprcsetempresaparametro);
      }

      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prcsetempresaparametro)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            // Exceptions from the worker are logged to the event log under "Design" and rethrown.
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         // AV14GXLvl2 records whether the select found a row; it stays 0 when none matched, and
         // that sends control to the insert path below.
         AV14GXLvl2 = 0;
         /* Using cursor P00842 */
         pr_default.execute(0, new Object[] {AV11empresaId, AV10parametroCode});
         // Status 101 from cursor 0 ends the loop, and the break after the first row means at most
         // one iteration runs.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // Element 0 of each buffer holds the current row, filled by getResults of the helper
            // class.
            A410EmpresaParametroCode = P00842_A410EmpresaParametroCode[0];
            A1EmpresaId = P00842_A1EmpresaId[0];
            A411EmpresaParametroValor = P00842_A411EmpresaParametroValor[0];
            AV14GXLvl2 = 1;
            // The stored value is replaced with the requested one and written back by cursor 1,
            // keyed by the row's EmpresaId and code.
            A411EmpresaParametroValor = AV9EmpresaParametroValor;
            /* Using cursor P00843 */
            pr_default.execute(1, new Object[] {A411EmpresaParametroValor, A1EmpresaId, A410EmpresaParametroCode});
            pr_default.close(1);
            // Marks the table as changed in the smart cache after the update.
            dsDefault.SmartCacheProvider.SetUpdated("EmpresaParametros");
            /* Exit For each command. Update data (if necessary), close cursors & exit. */
            break;
         }
         pr_default.close(0);
         // Insert path: no row matched, so a new row is built from the three arguments.
         if ( AV14GXLvl2 == 0 )
         {
            A1EmpresaId = AV11empresaId;
            A410EmpresaParametroCode = AV10parametroCode;
            A411EmpresaParametroValor = AV9EmpresaParametroValor;
            /* Using cursor P00844 */
            pr_default.execute(2, new Object[] {A1EmpresaId, A410EmpresaParametroCode, A411EmpresaParametroValor});
            pr_default.close(2);
            dsDefault.SmartCacheProvider.SetUpdated("EmpresaParametros");
            // A status of 1 from the insert is reported as Gx_err 1 with the GXM_noupdate message;
            // any other status clears the error and message.
            if ( (pr_default.getStatus(2) == 1) )
            {
               context.Gx_err = 1;
               Gx_emsg = context.GetMessage( "GXM_noupdate", "");
            }
            else
            {
               context.Gx_err = 0;
               Gx_emsg = "";
            }
         }
         cleanup();
      }

      public void cleanup( )
      {
         // The update path and the insert path are both committed here under the name
         // prcSetEmpresaParametro, before cursors and connections are closed.
         context.CommitDataStores( "prcSetEmpresaParametro");
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         // These one-element arrays are the result buffers handed to the DataStoreProvider for
         // cursor 0; getResults writes into them and executePrivate reads element 0.
         P00842_A410EmpresaParametroCode = new string[] {""} ;
         P00842_A1EmpresaId = new long[1] ;
         P00842_A411EmpresaParametroValor = new string[] {""} ;
         A410EmpresaParametroCode = "";
         A411EmpresaParametroValor = "";
         Gx_emsg = "";
         // The three inner arrays line up with cursors 0, 1 and 2; only the select has result
         // buffers, so the update and insert entries are empty.
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.prcsetempresaparametro__default(),
            new Object[][] {
                new Object[] {
               P00842_A410EmpresaParametroCode, P00842_A1EmpresaId, P00842_A411EmpresaParametroValor
               }
               , new Object[] {
               }
               , new Object[] {
               }
            }
         );
         context.Gx_err = 0;
      }

      private short AV14GXLvl2 ;
      private long AV11empresaId ;
      private long A1EmpresaId ;
      private string Gx_emsg ;
      private string AV10parametroCode ;
      private string AV9EmpresaParametroValor ;
      private string A410EmpresaParametroCode ;
      private string A411EmpresaParametroValor ;
      private GeneXus.Data.IGxDataStore dsCouldAPP ;
      private GeneXus.Data.IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private string[] P00842_A410EmpresaParametroCode ;
      private long[] P00842_A1EmpresaId ;
      private string[] P00842_A411EmpresaParametroValor ;
   }

   /// <summary>
   /// Defines the SQL for the three cursors and maps their parameters and result columns by cursor
   /// index.
   /// </summary>
   public class prcsetempresaparametro__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
         ,new UpdateCursor(def[2])
       };
    }

    /// <summary>
    /// Shared by every instance and built only once, on the first getCursors call while it is still
    /// null.
    /// </summary>
    private static CursorDef[] def;

    private void cursorDefinitions( )
    {
       if ( def == null )
       {
          Object[] prmP00842;
          // Ids are sent as Decimal with precision 18, codes as VarChar 40 and values as VarChar
          // 500, matching across all three statements.
          prmP00842 = new Object[] {
          new Object[] {"@AV11empresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV10parametroCode",SqlDbType.VarChar,40,0}
          };
          Object[] prmP00843;
          prmP00843 = new Object[] {
          new Object[] {"@EmpresaParametroValor",SqlDbType.VarChar,500,0} ,
          new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@EmpresaParametroCode",SqlDbType.VarChar,40,0}
          };
          Object[] prmP00844;
          prmP00844 = new Object[] {
          new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@EmpresaParametroCode",SqlDbType.VarChar,40,0} ,
          new Object[] {"@EmpresaParametroValor",SqlDbType.VarChar,500,0}
          };
          // The select uses UPDLOCK, so the matched row stays locked for the rest of the
          // transaction and can then be updated by cursor 1.
          def= new CursorDef[] {
              new CursorDef("P00842", "SELECT [EmpresaParametroCode], [EmpresaId], [EmpresaParametroValor] FROM [EmpresaParametros] WITH (UPDLOCK) WHERE [EmpresaId] = @AV11empresaId and [EmpresaParametroCode] = @AV10parametroCode ORDER BY [EmpresaId], [EmpresaParametroCode] ",true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00842,1, 0,true,true )
             ,new CursorDef("P00843", "UPDATE [EmpresaParametros] SET [EmpresaParametroValor]=@EmpresaParametroValor  WHERE [EmpresaId] = @EmpresaId AND [EmpresaParametroCode] = @EmpresaParametroCode", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP00843)
             ,new CursorDef("P00844", "INSERT INTO [EmpresaParametros] ([EmpresaId], [EmpresaParametroCode], [EmpresaParametroValor]) VALUES (@EmpresaId, @EmpresaParametroCode, @EmpresaParametroValor)", GxErrorMask.GX_NOMASK,prmP00844)
          };
       }
    }

    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
          switch ( cursor )
          {
                // Columns are read in select order (code, EmpresaId, value) into buffers 0, 1 and
                // 2.
                case 0 :
                   ((string[]) buf[0])[0] = rslt.getVarchar(1);
                   ((long[]) buf[1])[0] = rslt.getLong(2);
                   ((string[]) buf[2])[0] = rslt.getVarchar(3);
                   return;
          }
    }

    public void setParameters( int cursor ,
                               IFieldSetter stmt ,
                               Object[] parms )
    {
          switch ( cursor )
          {
                case 0 :
                   // Parameter positions follow the order of the placeholders in each statement,
                   // so the update takes the value first and the keys after it.
                   stmt.SetParameter(1, (long)parms[0]);
                   stmt.SetParameter(2, (string)parms[1]);
                   return;
                case 1 :
                   stmt.SetParameter(1, (string)parms[0]);
                   stmt.SetParameter(2, (long)parms[1]);
                   stmt.SetParameter(3, (string)parms[2]);
                   return;
                case 2 :
                   stmt.SetParameter(1, (long)parms[0]);
                   stmt.SetParameter(2, (string)parms[1]);
                   stmt.SetParameter(3, (string)parms[2]);
                   return;
          }
    }

 }

}
