/*
 * Reads the value of one setting of one company from EmpresaParametros, using a data store with a
 * single cursor. execute stores the inputs, initialize resets the result and builds the provider
 * over the helper class below, and executePrivate opens the cursor, copies the row's value and
 * closes it. The helper defines the parameterised SELECT once, binds the company and the code to
 * it, and writes the row's column into the buffer that the procedure reads.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   /// <summary>
   /// Reads one company setting. The value is "" when the company has no row for the code.
   /// </summary>
   public class prcgetempresaparm : GXProcedure
   {
      public prcgetempresaparm( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaId ,
                           string aP1_parametroCode ,
                           out string aP2_EmpresaParametroValor )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9parametroCode = aP1_parametroCode;
         initialize();
         executePrivate();
         aP2_EmpresaParametroValor=this.AV10EmpresaParametroValor;
      }

      void executePrivate( )
      {
         /* Using cursor P00862 */
         pr_default.execute(0, new Object[] {AV8EmpresaId, AV9parametroCode});
         // Status 101 means no row was found; the body then never runs and the result stays the ""
         // that initialize set. The break means that only the first row read is used.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // The provider's execute has already called getResults, which wrote the row's value
            // into element 0 of this array.
            A411EmpresaParametroValor = P00862_A411EmpresaParametroValor[0];
            AV10EmpresaParametroValor = A411EmpresaParametroValor;
            /* Exit For each command. Update data (if necessary), close cursors & exit. */
            break;
         }
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // initialize runs on every execute, so a reused instance never carries an earlier
         // company's value into a lookup that finds no row.
         AV10EmpresaParametroValor = "";
         P00862_A411EmpresaParametroValor = new string[] {""} ;
         A411EmpresaParametroValor = "";
         // The buffer handed over here is the same array that getResults fills for cursor 0, which
         // is how the value gets back to executePrivate.
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.prcgetempresaparm__default(),
            new Object[][] {
                new Object[] {
               P00862_A411EmpresaParametroValor
               }
            }
         );
      }

      private long AV8EmpresaId ;
      private string AV9parametroCode ;
      private string AV10EmpresaParametroValor ;
      private string A411EmpresaParametroValor ;
      private IDataStoreProvider pr_default ;
      private string[] P00862_A411EmpresaParametroValor ;
   }

   public class prcgetempresaparm__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
       };
    }

    private static CursorDef[] def;

    private void cursorDefinitions( )
    {
       // def is static, so the statement is built once per process and shared by every instance.
       if ( def == null )
       {
          Object[] prmP00862;
          // Each entry is name, type, size and scale. The data layer binds the n-th SetParameter
          // call to the n-th name here, so this order must match setParameters.
          prmP00862 = new Object[] {
          new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV9parametroCode",SqlDbType.VarChar,40,0}
          };
          def= new CursorDef[] {
              new CursorDef("P00862", "SELECT [EmpresaParametroValor] FROM [EmpresaParametros] WHERE [EmpresaId] = @AV8EmpresaId and [EmpresaParametroCode] = @AV9parametroCode ORDER BY [EmpresaId], [EmpresaParametroCode] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00862,1, 0,false,true )
          };
       }
    }

    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
          switch ( cursor )
          {
                case 0 :
                   ((string[]) buf[0])[0] = rslt.getVarchar(1);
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
                   // parms is the array from executePrivate, with the company first and the code
                   // second.
                   stmt.SetParameter(1, (long)parms[0]);
                   stmt.SetParameter(2, (string)parms[1]);
                   return;
          }
    }

 }

}
