using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   /// <summary>
   /// Appends one line, the date and time and the text, to the program's file, progName.log, in the
   /// working directory. prcdebugfile100 loads it by name.
   /// </summary>
   public class aprcdebugfile100 : GXProcedure
   {
      public aprcdebugfile100( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_progName ,
                           string aP1_Text )
      {
         this.AV8progName = aP0_progName;
         this.AV9Text = aP1_Text;
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         File.AppendAllText( AV8progName+".log", DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss")+" "+AV9Text+Environment.NewLine);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
      }

      private string AV8progName ;
      private string AV9Text ;
   }

}
