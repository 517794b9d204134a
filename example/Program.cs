// Runs one procedure, named on the command line with its arguments, through its standalone
// constructor and execute, on the database that GX_CONNECTION_DEFAULT names.
using System;
using GeneXus.Programs;

switch ( args.Length > 0 ? args[0] : "" )
{
   case "prcsetempresaparametro" when args.Length == 4 && long.TryParse( args[1], out long empresaId ):
      prcsetempresaparametro setting = new prcsetempresaparametro();
      setting.execute( empresaId, args[2], args[3] );
      Console.WriteLine( "Gx_err = " + setting.context.Gx_err );
      return 0;
   case "procesoconsultarcferecibidos" when args.Length == 2 && long.TryParse( args[1], out long empresaId ):
      new procesoconsultarcferecibidos().execute( empresaId );
      return 0;
   case "prcdebugfile100" when args.Length == 3:
      new prcdebugfile100().execute( args[1], args[2] );
      return 0;
   default:
      Console.Error.WriteLine( "usage: prcsetempresaparametro <EmpresaId> <code> <value>\n" +
                               "       procesoconsultarcferecibidos <EmpresaId>\n" +
                               "       prcdebugfile100 <program name> <text>" );
      return 1;
}
