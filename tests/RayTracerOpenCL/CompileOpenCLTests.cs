/*
 * Checks the OpenCL build path in two ways. First, CompileOpenCL.exe runs under mono with /c; its
 * console output must carry the timing line, and the part of RayTracerOpenCL.log written during
 * the run must report both float and double infrastructure. Second, CLCalc compiles a tiny kernel
 * with a define, runs it, and reads the result back. It then compiles a broken kernel to check the
 * thrown message and the build log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using OpenCLTemplate;
using Xunit;

namespace Tests.RayTracerOpenCL
{
    // One at a time with GpuInfoTests: the first OpenCL calls of a process must not overlap.
    [Collection("OpenCL")]
    public class CompileOpenCLTests
    {
        [Fact]
        public void CompileOpenCL_BuildsBothProgramsAndPrintsTheTime()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string log = Path.Combine(bin, "RayTracerOpenCL.log");
            // Only text written after this offset is checked, so older runs in the log are
            // skipped.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;

            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "CompileOpenCL.exe") + "\" /c")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = bin
            };
            string output;
            using (Process program = Process.Start(info))
            {
                // Output is read before waiting so that a full pipe cannot stall the child. The
                // wait allows ten minutes.
                output = program.StandardOutput.ReadToEnd();
                Assert.True(program.WaitForExit(600000));
                Assert.Equal(0, program.ExitCode);
            }
            Assert.Matches(@"Compilation finished after \d+(\.\d+)? seconds\.", output);

            string written;
            // FileShare.ReadWrite allows opening a log that another handle may still hold open for
            // writing.
            using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(start, SeekOrigin.Begin);
                written = new StreamReader(stream).ReadToEnd();
            }
            Assert.Contains("Float OpenCL Infrastructure available", written);
            Assert.Contains("Double OpenCL Infrastructure available", written);
            Assert.DoesNotContain("Compilation failed", written);
        }

        [Fact]
        public void Compile_PassesTheOptionsAndReportsABuildErrorWithItsLog()
        {
            CLCalc.InitCL();
            List<string> logs;
            // The -D option defines VALUE, so the kernel writes 42.
            CLCalc.Program.Compile("__kernel void Answer(__global int* a) { a[0] = VALUE; }", out logs, "-D VALUE=42");
            int[] result = new int[1];
            var buffer = new CLCalc.Program.Variable(result);
            new CLCalc.Program.Kernel("Answer").Execute(new CLCalc.Program.MemoryObject[] { buffer }, new[] { 1 });
            buffer.ReadFromDeviceTo(result);
            Assert.Equal(42, result[0]);

            // The build log holds one entry, naming the undeclared identifier.
            var error = Assert.Throws<Exception>(() => CLCalc.Program.Compile("__kernel void Broken() { undeclared = 1; }", out logs, ""));
            Assert.Contains("clBuildProgram failed", error.Message);
            Assert.Contains("undeclared", logs.Single());
        }
    }
}
