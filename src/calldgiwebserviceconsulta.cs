using System;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// Sends the request's XML for one operation and company to DGI's consultation service and gives
   /// back its answer. When the service answers an error or can't be reached, error is true, errormsg
   /// says why and the result's XML is empty.
   /// </summary>
   public class calldgiwebserviceconsulta : GXProcedure
   {
      public calldgiwebserviceconsulta( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaId ,
                           string aP1_operacion ,
                           SdtWS_eFacturaData aP2_WS_EfacturaData ,
                           out SdtWS_eFacturaData aP3_WS_EfacturaDataResult ,
                           out string aP4_errormsg ,
                           out bool aP5_error )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9operacion = aP1_operacion;
         this.AV10WS_EfacturaData = aP2_WS_EfacturaData;
         initialize();
         executePrivate();
         aP3_WS_EfacturaDataResult=this.AV11WS_EfacturaDataResult;
         aP4_errormsg=this.AV12errormsg;
         aP5_error=this.AV13error;
      }

      void executePrivate( )
      {
         try
         {
            AV11WS_EfacturaDataResult.gxTpr_Xmldata = new WS_eFactura_Consultas().Execute( AV8EmpresaId, AV9operacion, AV10WS_EfacturaData.gxTpr_Xmldata);
         }
         catch ( Exception e )
         {
            AV12errormsg = e.Message;
            AV13error = true;
         }
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         AV11WS_EfacturaDataResult = new SdtWS_eFacturaData(context);
         AV12errormsg = "";
         AV13error = false;
      }

      private long AV8EmpresaId ;
      private string AV9operacion ;
      private string AV12errormsg ;
      private bool AV13error ;
      private SdtWS_eFacturaData AV10WS_EfacturaData ;
      private SdtWS_eFacturaData AV11WS_EfacturaDataResult ;
   }

}
