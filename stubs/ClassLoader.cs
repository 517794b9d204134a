// Stand-in for the GeneXus .NET runtime's class loader (GeneXus.Metadata): it runs a method of a class
// named at run time.
using System;
using System.Linq;
using System.Reflection;
namespace GeneXus.Metadata {
   public static class ClassLoader
   {
      // The type is looked for among the loaded assemblies, else in the named one; a missing type or
      // method throws.
      public static void Execute( string assemblyName, string typeName, Object[] constructorArgs, string methodName, Object[] args )
      {
         Type type = AppDomain.CurrentDomain.GetAssemblies().Select( a => a.GetType( typeName ) ).FirstOrDefault( t => t != null )
            ?? Assembly.Load( assemblyName ).GetType( typeName, true );
         MethodInfo method = type.GetMethod( methodName ) ?? throw new MissingMethodException( typeName, methodName );
         method.Invoke( Activator.CreateInstance( type, constructorArgs ), args );
      }
   }
}
