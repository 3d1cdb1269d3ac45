using System.Reflection;

[assembly: AssemblyProduct("Edge Detect Classic")]
[assembly: AssemblyDescription("Detects edges at a set angle")]
