/*
 * Inserts one CFERecibidos row for each CFE in a received-documents answer, tags every row with
 * the given EmpresaId, then commits the data stores. execute stores its arguments, initialize
 * builds the cursor provider on prccreaferecibidos__default, and executePrivate walks the list and
 * runs the single insert cursor once per item. The helper class defines that INSERT once and binds
 * its six values by position. initialize must run before executePrivate, because pr_default is
 * created there.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   /// <summary>
   /// Stores each CFE of DGI's answer in CFERecibidos for the company and commits. Windows overlap on
   /// purpose, so a CFE already stored is refused for its key (insert status 1) and left as it is.
   /// </summary>
   public class prccreaferecibidos : GXProcedure
   {
      public prccreaferecibidos( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      /// <summary>
      /// Copies the arguments into fields before initialize, since executePrivate reads both those
      /// fields and the provider that initialize creates.
      /// </summary>
      public void execute( long aP0_EmpresaId ,
                           SdtWS_eFactura_ConsultasACKConsultaCFERecibidos aP1_WS_eFactura_ConsultasACKConsultaCFERecibidos )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9WS_eFactura_ConsultasACKConsultaCFERecibidos = aP1_WS_eFactura_ConsultasACKConsultaCFERecibidos;
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         // GXV1 is a 1-based counter and the item is read at GXV1-1. With an empty list the loop
         // never runs, but cleanup still commits.
         AV11GXV1 = 1;
         while ( AV11GXV1 <= AV9WS_eFactura_ConsultasACKConsultaCFERecibidos.gxTpr_Cferecibidos.Count )
         {
            AV10CFE = AV9WS_eFactura_ConsultasACKConsultaCFERecibidos.gxTpr_Cferecibidos[AV11GXV1-1];
            /* Using cursor P00872 */
            pr_default.execute(0, new Object[] {AV8EmpresaId, AV10CFE.gxTpr_Rucemisor, AV10CFE.gxTpr_Tipocfe, AV10CFE.gxTpr_Serie, AV10CFE.gxTpr_Nro, AV10CFE.gxTpr_Fchemis});
            // Closes cursor 0 after each insert so it can run again for the next CFE.
            pr_default.close(0);
            // Marks the table as updated in the data store's smart cache after every insert.
            dsDefault.SmartCacheProvider.SetUpdated("CFERecibidos");
            AV11GXV1 = AV11GXV1+1;
         }
         cleanup();
      }

      public void cleanup( )
      {
         // One commit, named after the procedure, covers every insert; nothing inside the loop
         // commits.
         context.CommitDataStores( "prcCreaFERecibidos");
         exitApplication();
      }

      public override void initialize( )
      {
         AV10CFE = new SdtWS_eFactura_ConsultasACKConsultaCFERecibidos_CFE();
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.prccreaferecibidos__default(),
            new Object[][] {
                new Object[] {
               }
            }
         );
      }

      private int AV11GXV1 ;
      private long AV8EmpresaId ;
      private GeneXus.Data.IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private SdtWS_eFactura_ConsultasACKConsultaCFERecibidos AV9WS_eFactura_ConsultasACKConsultaCFERecibidos ;
      private SdtWS_eFactura_ConsultasACKConsultaCFERecibidos_CFE AV10CFE ;
   }

   public class prccreaferecibidos__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new UpdateCursor(def[0])
       };
    }

    private static CursorDef[] def;

    private void cursorDefinitions( )
    {
       // def is static, so it is built on the first call and shared by all instances.
       if ( def == null )
       {
          Object[] prmP00872;
          prmP00872 = new Object[] {
          new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@RUCEmisor",SqlDbType.VarChar,12,0} ,
          new Object[] {"@TipoCFE",SqlDbType.SmallInt,4,0} ,
          new Object[] {"@Serie",SqlDbType.VarChar,2,0} ,
          new Object[] {"@Nro",SqlDbType.Decimal,10,0} ,
          new Object[] {"@FchEmis",SqlDbType.DateTime,8,0}
          };
          def= new CursorDef[] {
              new CursorDef("P00872", "INSERT INTO [CFERecibidos] ([EmpresaId], [RUCEmisor], [TipoCFE], [Serie], [Nro], [FchEmis]) VALUES (@EmpresaId, @RUCEmisor, @TipoCFE, @Serie, @Nro, @FchEmis)", GxErrorMask.GX_NOMASK,prmP00872)
          };
       }
    }

    /// <summary>
    /// The cursor is an insert and returns no rows, so there is nothing to read.
    /// </summary>
    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
    }

    public void setParameters( int cursor ,
                               IFieldSetter stmt ,
                               Object[] parms )
    {
          switch ( cursor )
          {
                case 0 :
                   // Positions 1 to 6 follow the order of the object array built in executePrivate
                   // and the INSERT columns. The casts need EmpresaId and Nro as long and TipoCFE
                   // as short.
                   stmt.SetParameter(1, (long)parms[0]);
                   stmt.SetParameter(2, (string)parms[1]);
                   stmt.SetParameter(3, (short)parms[2]);
                   stmt.SetParameter(4, (string)parms[3]);
                   stmt.SetParameter(5, (long)parms[4]);
                   stmt.SetParameter(6, (DateTime)parms[5]);
                   return;
          }
    }

 }

}
