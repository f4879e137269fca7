/// <summary>
/// Holds assembly metadata as compile-time string constants; the private constructor blocks
/// instances, so these constants can only be read through the class name.
/// </summary>
internal sealed class ThisAssembly
{
    internal const string AssemblyCompany = "Northwind Labs";
    internal const string AssemblyProduct = "Data";
    internal const string AssemblyCopyright = "Copyright © 2015 Northwind Labs. All rights reserved.";
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyVersion = "1.1.148";
    internal const string AssemblyFileVersion = "1.1.148";
    internal const string AssemblyInformationalVersion = "1.1.148";

    private ThisAssembly()
    {
    }
}
