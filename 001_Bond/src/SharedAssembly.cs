[assembly:System.CLSCompliant(true)]
[assembly:System.Resources.NeutralResourcesLanguageAttribute("en-US")]
[assembly:System.Reflection.AssemblyFileVersionAttribute("3.0.7.0")]
