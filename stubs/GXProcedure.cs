// Stand-in for the GeneXus .NET runtime's procedure base class (GeneXus.Procedure).
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Procedure {
   public abstract class GXProcedure
   {
      public IGxContext context;
      protected bool IsMain;
      protected msglist GX_msglist = new msglist();

      public abstract void initialize( );

      // cleanup has closed what the run opened, so a batch run has nothing more to end.
      protected void exitApplication( )
      {
      }
   }
}

namespace GeneXus.Reorg {
}
