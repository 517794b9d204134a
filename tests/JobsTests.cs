/*
 * Runs the procedures end to end against a fresh SQLite file and the in-process DGI service. DGI's
 * answer for company 1 is a file in the test's folder. The constructor creates each test's folder,
 * database and company row, with a date five days back. Helpers set and read settings through the
 * procedures themselves, write DGI's file and list the stored CFE numbers. All dates are relative
 * to today, so the expected windows hold on any day the tests run.
 */
using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Programs;
using GeneXus.Utils;
using Microsoft.Data.Sqlite;
using Xunit;

// The settings that the procedures read are the process's environment, so the tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test works in a folder of its own: the database, DGI's files of company 1 and the debug files.
public class JobsTests
{
   public JobsTests( )
   {
      // Changing the working directory also puts DGI's file (DGI_CFERECIBIDOS_DIR is ".") and the
      // debug logs in the new folder.
      Directory.SetCurrentDirectory( Directory.CreateTempSubdirectory().FullName );
      Environment.SetEnvironmentVariable( "GX_CONNECTION_DEFAULT", "Data Source=" + Path.GetFullPath( "test.db" ) );
      Environment.SetEnvironmentVariable( "DGI_CFERECIBIDOS_DIR", "." );
      Sql( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "schema.sql" ) ) );
      Sql( $"INSERT INTO Empresa VALUES (1, '{Day( -5 ):yyyy-MM-dd}')" );
   }

   static DateTime Day( int days ) => DateTime.Today.AddDays( days );

   /// <summary>
   /// This is the text the procedures store for FechaUlimoCFERec: date format 2, year first, with
   /// slashes.
   /// </summary>
   static string Text( int days ) => new LocalUtil().DToC( Day( days ), 2, "/" );

   static string Sql( string sql )
   {
      using SqliteConnection connection = new SqliteConnection( Environment.GetEnvironmentVariable( "GX_CONNECTION_DEFAULT" ) );
      connection.Open();
      using SqliteCommand command = connection.CreateCommand();
      command.CommandText = sql;
      // ExecuteScalar gives the first column of the first row, so statements that return no rows
      // give null.
      return command.ExecuteScalar()?.ToString();
   }

   static string Setting( string code )
   {
      GxContext context = new GxContext();
      DataStoreUtil.LoadDataStores( context );
      // Reads through a context of its own and then closes it, which rolls back the read's own
      // transaction. The read sees only what the procedures committed.
      new prcgetempresaparm( context ).execute( 1, code, out string value );
      context.CloseConnections();
      return value;
   }

   static void Set( string code, string value ) => new prcsetempresaparametro().execute( 1, code, value );

   // DGI's file of company 1: one CFE a day given, numbered by how many days back it was emitted.
   static void Cfe( params int[] days )
   {
      string cfe = "";
      // Nro is the positive count of days back, so Cfe(-6, -5, 0) writes Nro 6, 5 and 0.
      foreach ( int day in days )
         cfe += $"<CFE><RUCEmisor>210000000012</RUCEmisor><TipoCFE>111</TipoCFE><Serie>A</Serie><Nro>{-day}</Nro><FchEmis>{Day( day ):yyyy-MM-dd}</FchEmis></CFE>";
      File.WriteAllText( "1.xml", $"<ACKConsultaCFERecibidos xmlns=\"http://dgi.gub.uy\"><CFERecibidos>{cfe}</CFERecibidos></ACKConsultaCFERecibidos>" );
   }

   /// <summary>
   /// Lists the stored numbers in ascending order, joined by commas, and gives null when no CFE is
   /// stored.
   /// </summary>
   static string Stored( ) => Sql( "SELECT group_concat(Nro) FROM (SELECT Nro FROM CFERecibidos ORDER BY Nro)" );

   [Fact]
   public void SettingACodeTwiceLeavesOneRowWithTheSecondValue( )
   {
      Set( "CFERecCantDias", "10" );
      prcsetempresaparametro second = new prcsetempresaparametro();
      second.execute( 1, "CFERecCantDias", "20" );
      Assert.Equal( 0, second.context.Gx_err );
      Assert.Equal( "20", Setting( "CFERecCantDias" ) );
      // The second call replaced the row rather than adding another one.
      Assert.Equal( "1", Sql( "SELECT COUNT(*) FROM EmpresaParametros" ) );
      // A code that was never set reads as empty.
      Assert.Equal( "", Setting( "FechaUlimoCFERec" ) );
   }

   [Fact]
   public void FirstQueryStoresTheCfeFromTheBillingStartToTodayAndSavesTheEnd( )
   {
      Cfe( -6, -5, 0 );
      new procesoconsultarcferecibidos().execute( 1 );
      // The CFE from six days back is earlier than the company's date and is not stored.
      Assert.Equal( "0,5", Stored() );
      Assert.Equal( Text( 0 ), Setting( "FechaUlimoCFERec" ) );
      Assert.Contains( "<Nro>5</Nro>", File.ReadAllText( "ProcesoConsultarCFErecibidos.log" ) );
   }

   [Fact]
   public void WindowIsCappedAtTenDaysStepsBackFromYesterdayAndKeepsItsEndOnError( )
   {
      Cfe( -26, -25, -15, -14 );
      Set( "FechaUlimoCFERec", Text( -25 ) );
      new procesoconsultarcferecibidos().execute( 1 );
      // Starting from an end 25 days back, the window covers days 25 to 15 back, so the CFE from
      // 26 and 14 days back stay out and the new end is 15 days back.
      Assert.Equal( "15,25", Stored() );
      Assert.Equal( Text( -15 ), Setting( "FechaUlimoCFERec" ) );
      // No CFERecCantDias: 15 days back from yesterday, and again ten days at most.
      Set( "FechaUlimoCFERec", Text( -1 ) );
      new procesoconsultarcferecibidos().execute( 1 );
      Assert.Equal( "14,15,25", Stored() );
      Assert.Equal( Text( -6 ), Setting( "FechaUlimoCFERec" ) );
      // A multiple of ten goes one day further back: 11 days.
      Set( "CFERecCantDias", "10" );
      Set( "FechaUlimoCFERec", Text( -1 ) );
      new procesoconsultarcferecibidos().execute( 1 );
      Assert.Equal( Text( -2 ), Setting( "FechaUlimoCFERec" ) );
      // With the directory unset the service call fails, and the saved end must stay where it was.
      Environment.SetEnvironmentVariable( "DGI_CFERECIBIDOS_DIR", null );
      new procesoconsultarcferecibidos().execute( 1 );
      Assert.Equal( Text( -2 ), Setting( "FechaUlimoCFERec" ) );
   }

   [Fact]
   public void DebugTextIsAppendedToTheProgramsFile( )
   {
      new prcdebugfile100().execute( "Program", "first" );
      new prcdebugfile100().execute( "Program", "second" );
      // Each call appends exactly one line, in the order the calls were made.
      string[] lines = File.ReadAllLines( "Program.log" );
      Assert.Equal( 2, lines.Length );
      Assert.EndsWith( " first", lines[0] );
      Assert.EndsWith( " second", lines[1] );
   }
}
