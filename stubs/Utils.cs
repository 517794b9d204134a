// Stand-in for the GeneXus .NET runtime's utilities (GeneXus.Utils): dates and their texts, numbers,
// strings, the message list, the event log and the SDTs' XML.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using GeneXus.Application;
namespace GeneXus.Utils {
   // Date format 2 is year, month, day; 3 is day, month, year.
   public class LocalUtil
   {
      static string Pattern( int dateFormat, string sep ) =>
         dateFormat == 3 ? $"dd'{sep}'MM'{sep}'yyyy" : $"yyyy'{sep}'MM'{sep}'dd";

      public string DToC( DateTime date, int dateFormat, string sep ) =>
         date.ToString( Pattern( dateFormat, sep ), CultureInfo.InvariantCulture );

      public DateTime CToD( string text, int dateFormat ) =>
         DateTime.TryParseExact( text, dateFormat == 3 ? "d/M/yyyy" : "yyyy/M/d", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date ) ? date : DateTime.MinValue;

      public DateTime CToT( string text, int dateFormat ) => CToD( text, dateFormat );

      // Four-digit years and hours with minutes, as the code asks for them (8 and 5).
      public string TToC( DateTime dateTime, int dateDigits, int timeChars, int ampm, int dateFormat, string dateSep, string timeSep, string sep ) =>
         DToC( dateTime, dateFormat, dateSep ) + sep + dateTime.ToString( $"HH'{timeSep}'mm", CultureInfo.InvariantCulture );
   }

   public static class DateTimeUtil
   {
      public static DateTime Today( IGxContext context ) => DateTime.Today;

      public static DateTime ResetTime( DateTime dateTime ) => dateTime.Date;

      public static DateTime DAdd( DateTime date, int days ) => date.AddDays( days );

      // The days from the second date to the first.
      public static int DDiff( DateTime date1, DateTime date2 ) => (date1.Date - date2.Date).Days;
   }

   public static class NumberUtil
   {
      public static decimal Val( string text, string decimalPoint ) =>
         decimal.TryParse( text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value ) ? value : 0;
   }

   public static class StringUtil
   {
      public static int StrCmp( string text1, string text2 ) => string.CompareOrdinal( text1, text2 );
   }

   public static class GXUtil
   {
      public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine( source + ": " + e );
   }

   // A batch procedure's messages go to standard output.
   public class msglist
   {
      public void addItem( string text ) => Console.WriteLine( text );
   }

   // The SDTs' XML, through XmlSerializer over their properties.
   public class GxUserType
   {
      protected IGxContext context;

      public GxUserType( )
      {
      }

      public GxUserType( IGxContext context )
      {
         this.context = context;
      }

      public string ToXml( bool includeHeader, bool includeState, string name, string nameSpace )
      {
         StringWriter text = new StringWriter();
         using ( XmlWriter writer = XmlWriter.Create( text, new XmlWriterSettings { OmitXmlDeclaration = ! includeHeader } ) )
            new XmlSerializer( GetType(), new XmlRootAttribute( name ) { Namespace = nameSpace } ).Serialize( writer, this );
         return text.ToString();
      }

      // Reads the text into this object under its own root; an empty or unreadable text gives false
      // and leaves the object as it was.
      public bool FromXml( string xml, string name )
      {
         object read;
         try
         {
            XElement root = XElement.Parse( xml );
            read = new XmlSerializer( GetType(), new XmlRootAttribute( root.Name.LocalName ) { Namespace = root.Name.NamespaceName } ).Deserialize( root.CreateReader() );
         }
         catch ( Exception )
         {
            return false;
         }
         foreach ( PropertyInfo property in GetType().GetProperties() )
            if ( property.CanWrite )
               property.SetValue( this, property.GetValue( read ) );
         return true;
      }
   }
}
