// Stand-in for the members of System.Activator that 007 calls: Mono does not implement CreateComInstanceFrom
// (NotImplementedException). Compiled into 007 only (CBMonitoring/CBMonitoring.csproj); the source type wins (CS0436).
// No COM exists here: the type is made from its assembly file.
using System.Reflection;
using System.Runtime.Remoting;

namespace System
{
    internal static class Activator
    {
        public static object CreateInstance(Type type) { return type.Assembly.CreateInstance(type.FullName); }

        /// <summary>An instance of the type typeName in the assembly file assemblyName, made by its parameterless constructor.</summary>
        public static ObjectHandle CreateComInstanceFrom(string assemblyName, string typeName)
        {
            return new ObjectHandle(CreateInstance(Assembly.LoadFrom(assemblyName).GetType(typeName, true)));
        }
    }
}
