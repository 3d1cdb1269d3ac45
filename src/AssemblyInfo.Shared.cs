using System.Reflection;

[assembly: AssemblyCompany("ElvoZa")]
[assembly: AssemblyCopyright("©2023 by ElvoZa")]

[assembly: AssemblyVersion("1.0.8424.19432")]
