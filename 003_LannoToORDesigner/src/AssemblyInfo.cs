using System.Reflection;

[assembly: AssemblyVersion("1.4.2.10")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Decode.MsSqlSchema")]
