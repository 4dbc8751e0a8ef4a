using System.Reflection;

[assembly: AssemblyVersion("1.4.2.10")]
