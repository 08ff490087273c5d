// Stand-in for the members of System.Activator that 007 calls: Mono does not implement CreateComInstanceFrom
// (NotImplementedException). Compiled into 007 only (007_CBMonitoring/CBMonitoring.csproj); the source type wins (CS0436).
// No COM exists here: the COM-visible type is made from its assembly file, as .NET's COM interop makes it.
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

namespace System
{
    internal static class Activator
    {
        public static object CreateInstance(Type type) { return type.Assembly.CreateInstance(type.FullName); }

        /// <summary>An instance of the type typeName in the assembly file assemblyName, made by its parameterless constructor;
        /// a type that COM can't see (not public, or ComVisible(false) on it or its assembly) gives a TypeLoadException.</summary>
        public static ObjectHandle CreateComInstanceFrom(string assemblyName, string typeName)
        {
            Type type = Assembly.LoadFrom(assemblyName).GetType(typeName, true);
            ComVisibleAttribute objVisible = (ComVisibleAttribute)(Attribute.GetCustomAttribute(type, typeof(ComVisibleAttribute)) ?? Attribute.GetCustomAttribute(type.Assembly, typeof(ComVisibleAttribute)));
            if (!type.IsPublic || (objVisible != null && !objVisible.Value)) throw new TypeLoadException(typeName + " is not visible to COM");
            return new ObjectHandle(CreateInstance(type));
        }
    }
}
