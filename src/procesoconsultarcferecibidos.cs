/*
 * Queries the CFE records received for one company from a web service over a date window, stores
 * the reply and moves the window's start forward. It reads the company's billing start date, then
 * fetches the last saved end date from the FechaUlimoCFERec parameter through prcgetempresaparm.
 * From these it works out a from date and a to date, serializes the request to XML and passes it
 * to calldgiwebserviceconsulta. The reply is parsed and logged through prcdebugfile100. When no
 * error is flagged, the reply goes to prccreaferecibidos and the to date is saved back with
 * prcsetempresaparametro, so the next run starts from it.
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
   public class procesoconsultarcferecibidos : GXProcedure
   {
      public procesoconsultarcferecibidos( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// A shared context keeps IsMain false, so cleanup leaves the caller's connections open.
      /// </summary>
      public procesoconsultarcferecibidos( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      public void execute( long aP0_EmpresaId )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         initialize();
         executePrivate();
      }

      public void executeSubmit( long aP0_EmpresaId )
      {
         procesoconsultarcferecibidos objprocesoconsultarcferecibidos;
         objprocesoconsultarcferecibidos = new procesoconsultarcferecibidos();
         // The background copy owns its own context, seeded from this one, and runs on a
         // thread-pool worker.
         objprocesoconsultarcferecibidos.AV8EmpresaId = aP0_EmpresaId;
         objprocesoconsultarcferecibidos.context.SetSubmitInitialConfig(context);
         objprocesoconsultarcferecibidos.initialize();
         ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ), objprocesoconsultarcferecibidos);
      }

      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((procesoconsultarcferecibidos)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            // Worker exceptions are logged under "Design" and rethrown.
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         /* Using cursor P00852 */
         pr_default.execute(0, new Object[] {AV8EmpresaId});
         while ( (pr_default.getStatus(0) != 101) )
         {
            A1EmpresaId = P00852_A1EmpresaId[0];
            A171EmpresaComienzoFacturacion = P00852_A171EmpresaComienzoFacturacion[0];
            AV13EmpresaComienzoFacturacion = A171EmpresaComienzoFacturacion;
            /* Exit For each command. Update data (if necessary), close cursors & exit. */
            break;
         }
         pr_default.close(0);
         // The last saved end date comes back as text; an empty string sends the query back to the
         // company's billing start date.
         new prcgetempresaparm(context ).execute(  AV8EmpresaId,  "FechaUlimoCFERec", out  AV16fechaDesdeStr) ;
         GX_msglist.addItem("verificando fecha desde Empresa Parametros");
         if ( StringUtil.StrCmp(AV16fechaDesdeStr, "") == 0 )
         {
            AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechadesde = DateTimeUtil.ResetTime( AV13EmpresaComienzoFacturacion );
            AV25FechaDesde = AV13EmpresaComienzoFacturacion;
         }
         else
         {
            // The stored text is parsed with date format 2, the same format used when it is saved
            // below, so the date survives the round trip.
            AV25FechaDesde = context.localUtil.CToD( AV16fechaDesdeStr, 2);
            GX_msglist.addItem("Fecha desde = ");
            GX_msglist.addItem(context.localUtil.DToC( AV25FechaDesde, 2, "/"));
            GX_msglist.addItem(AV16fechaDesdeStr);
            // When the saved date is yesterday, the start is pushed further back by CFERecCantDias
            // days, so recent days are queried again.
            if ( AV25FechaDesde == DateTimeUtil.DAdd( Gx_date, -1) )
            {
               GX_msglist.addItem("era la fecha de ayer , entonces obtengo parametro de CFERecCantDias");
               new prcgetempresaparm(context ).execute(  AV8EmpresaId,  "CFERecCantDias", out  AV28CantDiasStr) ;
               AV29CantDias = (short)(NumberUtil.Val( AV28CantDiasStr, ".")) ;
               // A value of 0 falls back to 15 days.
               if ( AV29CantDias == 0 )
               {
                  GX_msglist.addItem("Cant Dias es 0");
                  AV29CantDias = 15;
               }
               // Multiples of 10 get one extra day: 10 becomes 11 and 20 becomes 21, while 15
               // stays 15. For example, with the saved date yesterday and a setting of 0, 15 days
               // apply and the start becomes 16 days before today.
               if ( AV29CantDias % 10 == 0 )
               {
                  AV29CantDias = (short)(AV29CantDias+1);
               }
               AV25FechaDesde = DateTimeUtil.DAdd( AV25FechaDesde, -AV29CantDias) ;
               GX_msglist.addItem("la nueva fecha desde es : ");
               GX_msglist.addItem(context.localUtil.DToC( AV25FechaDesde, 2, "/"));
               // The string is rewritten so that the request's from date set below uses the
               // shifted date.
               AV16fechaDesdeStr = context.localUtil.DToC( AV25FechaDesde, 2, "/");
            }
            AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechadesde = context.localUtil.CToT( AV16fechaDesdeStr, 2);
         }
         // The window is capped at 10 days. A start 16 days ago gives a to date 10 days later,
         // which is 6 days ago, while a start 4 days ago runs to today. ResetTime clears the time
         // part for the request.
         AV26CantidadDias = (short)(DateTimeUtil.DDiff(Gx_date, AV25FechaDesde));
         if ( AV26CantidadDias > 10 )
         {
            AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechahasta = DateTimeUtil.ResetTime( DateTimeUtil.DAdd( AV25FechaDesde, 10) );
            AV17FechaHasta = DateTimeUtil.DAdd( AV25FechaDesde, 10);
         }
         else
         {
            AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechahasta = DateTimeUtil.ResetTime( Gx_date );
            AV17FechaHasta = Gx_date;
         }
         GX_msglist.addItem(context.localUtil.TToC( AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechadesde, 8, 5, 0, 3, "/", ":", " "));
         GX_msglist.addItem(context.localUtil.TToC( AV14WS_eFactura_ConsultasConsultaCFERecibidos.gxTpr_Fechahasta, 8, 5, 0, 3, "/", ":", " "));
         // The request is serialized under the ConsultaCFERecibidos element and wrapped in the
         // WS_EfacturaData payload sent with the CFERECIBIDOS operation name.
         AV19WS_EfacturaData.gxTpr_Xmldata = AV14WS_eFactura_ConsultasConsultaCFERecibidos.ToXml(false, true, "ConsultaCFERecibidos", "http://dgi.gub.uy");
         new calldgiwebserviceconsulta(context ).execute(  AV8EmpresaId,  "CFERECIBIDOS",  AV19WS_EfacturaData, out  AV20WS_EfacturaDataResult, out  AV21errormsg, out  AV22error) ;
         // The reply XML is parsed into the ACK structure before the error flag is checked, and
         // both the raw and reserialized forms are written to the debug log.
         AV27WS_eFactura_ConsultasACKConsultaCFERecibidos.FromXml( AV20WS_EfacturaDataResult.gxTpr_Xmldata, "");
         // Each prcdebugfile100 call passes AV34Pgmname, set in initialize, and one text: a label
         // followed by its value.
         new prcdebugfile100(context ).execute(  AV34Pgmname,  "resultado XML DATA : ") ;
         new prcdebugfile100(context ).execute(  AV34Pgmname,  AV20WS_EfacturaDataResult.gxTpr_Xmldata) ;
         new prcdebugfile100(context ).execute(  AV34Pgmname,  "Resultado TO XML : ") ;
         new prcdebugfile100(context ).execute(  AV34Pgmname,  AV27WS_eFactura_ConsultasACKConsultaCFERecibidos.ToXml(false, true, "ACKConsultaCFERecibidos", "http://dgi.gub.uy")) ;
         new prcdebugfile100(context ).execute(  AV34Pgmname,  "Error : ") ;
         new prcdebugfile100(context ).execute(  AV34Pgmname,  AV21errormsg) ;
         // Only on success are the received records created and FechaUlimoCFERec advanced to the
         // to date. On error the message is shown and the saved date is left unchanged, so the
         // next run starts from the same point.
         if ( ! AV22error )
         {
            new prccreaferecibidos(context ).execute(  AV8EmpresaId,  AV27WS_eFactura_ConsultasACKConsultaCFERecibidos) ;
            AV24FechaHastaStr = context.localUtil.DToC( AV17FechaHasta, 2, "/");
            new prcsetempresaparametro(context ).execute(  AV8EmpresaId,  "FechaUlimoCFERec",  AV24FechaHastaStr) ;
         }
         else
         {
            GX_msglist.addItem(AV21errormsg);
         }
         cleanup();
      }

      public void cleanup( )
      {
         CloseOpenCursors();
         // Connections are closed only when this procedure owns its context.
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
         // One-element buffers that getResults fills for cursor 0.
         P00852_A1EmpresaId = new long[1] ;
         P00852_A171EmpresaComienzoFacturacion = new DateTime[] {DateTime.MinValue} ;
         A171EmpresaComienzoFacturacion = DateTime.MinValue;
         AV13EmpresaComienzoFacturacion = DateTime.MinValue;
         AV16fechaDesdeStr = "";
         AV14WS_eFactura_ConsultasConsultaCFERecibidos = new SdtWS_eFactura_ConsultasConsultaCFERecibidos(context);
         AV25FechaDesde = DateTime.MinValue;
         Gx_date = DateTime.MinValue;
         AV28CantDiasStr = "";
         AV17FechaHasta = DateTime.MinValue;
         AV19WS_EfacturaData = new SdtWS_eFacturaData(context);
         AV20WS_EfacturaDataResult = new SdtWS_eFacturaData(context);
         AV21errormsg = "";
         AV27WS_eFactura_ConsultasACKConsultaCFERecibidos = new SdtWS_eFactura_ConsultasACKConsultaCFERecibidos(context);
         AV34Pgmname = "";
         AV24FechaHastaStr = "";
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.procesoconsultarcferecibidos__default(),
            new Object[][] {
                new Object[] {
               P00852_A1EmpresaId, P00852_A171EmpresaComienzoFacturacion
               }
            }
         );
         /* GeneXus formulas. */
         AV34Pgmname = "ProcesoConsultarCFErecibidos";
         // Gx_date is fixed to today's date once, in initialize, and is the reference for the
         // yesterday check, the window length and the default to date.
         Gx_date = DateTimeUtil.Today( context);
         context.Gx_err = 0;
      }

      private short AV29CantDias ;
      private short AV26CantidadDias ;
      private long AV8EmpresaId ;
      private long A1EmpresaId ;
      private string AV34Pgmname ;
      private DateTime A171EmpresaComienzoFacturacion ;
      private DateTime AV13EmpresaComienzoFacturacion ;
      private DateTime AV25FechaDesde ;
      private DateTime Gx_date ;
      private DateTime AV17FechaHasta ;
      private bool AV22error ;
      private string AV16fechaDesdeStr ;
      private string AV28CantDiasStr ;
      private string AV21errormsg ;
      private string AV24FechaHastaStr ;
      private GeneXus.Data.IGxDataStore dsCouldAPP ;
      private GeneXus.Data.IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private long[] P00852_A1EmpresaId ;
      private DateTime[] P00852_A171EmpresaComienzoFacturacion ;
      private SdtWS_eFactura_ConsultasConsultaCFERecibidos AV14WS_eFactura_ConsultasConsultaCFERecibidos ;
      private SdtWS_eFacturaData AV19WS_EfacturaData ;
      private SdtWS_eFacturaData AV20WS_EfacturaDataResult ;
      private SdtWS_eFactura_ConsultasACKConsultaCFERecibidos AV27WS_eFactura_ConsultasACKConsultaCFERecibidos ;
   }

   /// <summary>
   /// Holds the single select on Empresa and maps its one parameter and two result columns.
   /// </summary>
   public class procesoconsultarcferecibidos__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         };
      }

      /// <summary>
      /// Static, and built only once on the first getCursors call.
      /// </summary>
      private static CursorDef[] def;

      private void cursorDefinitions( )
      {
         if ( def == null )
         {
          Object[] prmP00852;
          prmP00852 = new Object[] {
          new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0}
          };
          def= new CursorDef[] {
              new CursorDef("P00852", "SELECT [EmpresaId], [EmpresaComienzoFacturacion] FROM [Empresa] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00852,1, 0,false,true )
          };
       }
    }

    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
          switch ( cursor )
          {
                // EmpresaId goes to buffer 0 and the billing start date to buffer 1, matching the
                // arrays registered in initialize.
                case 0 :
                   ((long[]) buf[0])[0] = rslt.getLong(1);
                   ((DateTime[]) buf[1])[0] = rslt.getGXDate(2);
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
                   stmt.SetParameter(1, (long)parms[0]);
                   return;
          }
    }

 }

}
