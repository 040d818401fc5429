// The tests (Scientific.Tests) reach the internal classes of the GPU path.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Scientific.Tests")]
