using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RensaTor.Tests")]
