// The tests (Scientific.Tests) reach ImportGeometry.Translation and the other internal classes of the GPU path.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Scientific.Tests")]
