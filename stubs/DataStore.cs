// Stand-in for the GeneXus .NET runtime's data layer (GeneXus.Data, .NTier, .NTier.ADO): it runs the
// procedures' cursors on SQLite through Microsoft.Data.Sqlite, in place of SQL Server.
using System;
using GeneXus.Application;
using GeneXus.Data.NTier.ADO;
using Microsoft.Data.Sqlite;
namespace GeneXus.Data {
   public interface IGxDataStore
   {
      GxSmartCacheProvider SmartCacheProvider { get; }
   }

   // Nothing is cached, so there is nothing to refresh when a table changes.
   public class GxSmartCacheProvider
   {
      public void SetUpdated( string table )
      {
      }
   }

   public interface IFieldGetter
   {
      string getVarchar( int column );
      long getLong( int column );
      DateTime getGXDate( int column );
   }

   public interface IFieldSetter
   {
      void SetParameter( int index, object value );
   }

   [Flags]
   public enum GxErrorMask
   {
      GX_NOMASK = 1,
      GX_MASKLOOPLOCK = 2
   }
}

namespace GeneXus.Data.NTier {
   public static class DataStoreUtil
   {
      // Each datastore reads its SQLite connection string from GX_CONNECTION_<NAME>.
      public static void LoadDataStores( IGxContext context )
      {
         foreach ( string name in new[] {"Default", "CouldAPP"} )
            ((GxContext)context).dataStores[name] = new GxDataStore( name, Environment.GetEnvironmentVariable( "GX_CONNECTION_" + name.ToUpperInvariant() ) );
      }
   }

   public interface IDataStoreHelper
   {
      ICursor[] getCursors( );
      void getResults( int cursor, IFieldGetter rslt, Object[] buf );
      void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
   }

   public class DataStoreHelperBase
   {
   }

   public interface ICursor
   {
   }

   public class Cursor : ICursor
   {
      internal CursorDef def;

      public Cursor( CursorDef def )
      {
         this.def = def;
      }
   }

   public class ForEachCursor : Cursor
   {
      public ForEachCursor( CursorDef def ) : base( def )
      {
      }
   }

   public class UpdateCursor : Cursor
   {
      public UpdateCursor( CursorDef def ) : base( def )
      {
      }
   }

   public class CursorDef
   {
      internal string stmt;
      internal Object[] parms;

      public CursorDef( string name, string stmt, bool forUpdate, GxErrorMask errMask, bool hold, IDataStoreHelper parent, Object[] parms, int fetchSize, int cacheCategory, bool locking, bool ordered ) : this( name, stmt, errMask, parms )
      {
      }

      public CursorDef( string name, string stmt, GxErrorMask errMask, Object[] parms )
      {
         this.stmt = stmt;
         this.parms = parms;
      }
   }

   public interface IDataStoreProvider
   {
      void execute( int cursor, Object[] parms );
      int getStatus( int cursor );
      void close( int cursor );
   }

   public class DataStoreProvider : IDataStoreProvider
   {
      IGxContext context;
      IDataStoreHelper helper;
      ICursor[] cursors;
      Object[][] buffers;
      int[] status;

      public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors();
         status = new int[cursors.Length];
      }

      // A ForEachCursor hands its first row to getResults (status 0), or sets 101 when there is none.
      // An UpdateCursor sets 0, or 1 when SQLite refuses the row for its key.
      public void execute( int cursor, Object[] parms )
      {
         CursorDef def = ((Cursor)cursors[cursor]).def;
         using SqliteCommand cmd = ((GxDataStore)context.GetDataStore( "Default" )).Connection.CreateCommand();
         cmd.CommandText = def.stmt.Replace( " WITH (UPDLOCK)", "" ).Replace( " WITH (NOLOCK)", "" );
         GxFields fields = new GxFields( cmd, def.parms );
         helper.setParameters( cursor, fields, parms );
         if ( cursors[cursor] is ForEachCursor )
         {
            using ( fields.reader = cmd.ExecuteReader() )
            {
               status[cursor] = fields.reader.Read() ? 0 : 101;
               if ( status[cursor] == 0 )
                  helper.getResults( cursor, fields, buffers[cursor] );
            }
            return;
         }
         try
         {
            cmd.ExecuteNonQuery();
            status[cursor] = 0;
         }
         catch ( SqliteException e ) when ( e.SqliteExtendedErrorCode is 1555 or 2067 )
         {
            status[cursor] = 1;
         }
      }

      public int getStatus( int cursor ) => status[cursor];

      // execute reads what it needs and closes its reader at once.
      public void close( int cursor )
      {
      }
   }
}

namespace GeneXus.Data.NTier.ADO {
   // One SQLite connection, opened on first use, in a transaction begun as BEGIN IMMEDIATE, so that
   // a second writer waits until the first commits.
   public class GxDataStore : IGxDataStore
   {
      SqliteConnection connection;
      bool inTransaction;

      public GxDataStore( string name, string connectionString )
      {
         Name = name;
         ConnectionString = connectionString;
      }

      public string Name { get; }

      public string ConnectionString { get; }

      public GxSmartCacheProvider SmartCacheProvider { get; } = new GxSmartCacheProvider();

      internal SqliteConnection Connection
      {
         get {
            if ( connection == null )
            {
               connection = new SqliteConnection( ConnectionString );
               connection.Open();
            }
            if ( ! inTransaction )
            {
               Run( "BEGIN IMMEDIATE" );
               inTransaction = true;
            }
            return connection;
         }
      }

      internal void Commit( )
      {
         if ( inTransaction )
            Run( "COMMIT" );
         inTransaction = false;
      }

      internal void Close( )
      {
         if ( inTransaction )
            Run( "ROLLBACK" );
         inTransaction = false;
         connection?.Dispose();
         connection = null;
      }

      void Run( string sql )
      {
         using SqliteCommand cmd = connection.CreateCommand();
         cmd.CommandText = sql;
         cmd.ExecuteNonQuery();
      }
   }

   // Binds the i-th parameter to the name of the i-th entry of the cursor's parameter list, and
   // reads the columns of the current row, counting from 1. Dates are 'yyyy-MM-dd' text.
   class GxFields : IFieldGetter, IFieldSetter
   {
      SqliteCommand cmd;
      Object[] parms;
      internal SqliteDataReader reader;

      internal GxFields( SqliteCommand cmd, Object[] parms )
      {
         this.cmd = cmd;
         this.parms = parms;
      }

      public void SetParameter( int index, object value ) =>
         cmd.Parameters.AddWithValue( (string)((Object[])parms[index - 1])[0], value is DateTime d ? d.ToString( "yyyy-MM-dd" ) : value );

      public string getVarchar( int column ) => reader.IsDBNull( column - 1 ) ? "" : reader.GetString( column - 1 );

      public long getLong( int column ) => reader.GetInt64( column - 1 );

      public DateTime getGXDate( int column ) => reader.IsDBNull( column - 1 ) ? DateTime.MinValue : reader.GetDateTime( column - 1 ).Date;
   }
}
