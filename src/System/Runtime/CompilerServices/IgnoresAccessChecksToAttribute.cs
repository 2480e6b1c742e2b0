#if NETFRAMEWORK || NETSTANDARD
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute allows referencing internal and private members from the assemblies
    /// specified in the constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class IgnoresAccessChecksToAttribute : Attribute
    {
        public IgnoresAccessChecksToAttribute(string assemblyName)
        {

        }
    }
}
#endif
