/*
 * Constructs a SeriesRayTracer, blocks until its initialization completes, and reports how long
 * that took in seconds. Command-line flags control the console window: "/h" hides it through Win32
 * calls and implies "/c". With "/c" the program exits after a one-second pause instead of waiting
 * for a key press.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using RayTracerOpenCL;

namespace CompileOpenCL
{
    class Program
    {
        /// <summary>
        /// These are show commands passed to ShowWindow; only SW_HIDE is used here.
        /// </summary>
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        static void Main(string[] args)
        {
            bool CommandLineParameterHideFound = false;
            bool CommandLineParameterCloseFound = false;
            IntPtr hWindow;
            
            if (args.Length > 0)
            {
                // Matching is exact and case-sensitive, so "/H" or "-h" are not recognized.
                CommandLineParameterHideFound = (args.Contains("/h") == true);
                CommandLineParameterCloseFound = (args.Contains("/c") == true);

                // The parameter "/h" forces eventual parameter "/c" to be set.
                if (CommandLineParameterHideFound == true)
                    CommandLineParameterCloseFound = true;
            }

            if (CommandLineParameterHideFound == true)
            {
                // Retrieve the console window
                hWindow = GetConsoleWindow();

                // Hide the console window.
                ShowWindow(hWindow, SW_HIDE);
            }

            Console.WriteLine("Compilation of the FX64 LambdaSpect GPU kernel started.");
            Console.WriteLine("The compilation process may take several minutes.");
            Console.WriteLine("");
            
            if (CommandLineParameterCloseFound == true)
            {
                Console.WriteLine("This Window will close automatically when the compilation is finished!");
                Console.WriteLine("");
            }

            Console.WriteLine("-------------------------------------------------------------------------");
            Console.WriteLine("");

            Stopwatch watch = new Stopwatch();
            watch.Start();

            // The stopwatch covers both construction and the wait, so the reported time includes
            // any work the constructor does before returning.
            SeriesRayTracer rayTracer = new SeriesRayTracer();
            rayTracer.WaitForInitializationToComplete();

            watch.Stop();

            Console.WriteLine("");
            Console.WriteLine("-------------------------------------------------------------------------");
            Console.WriteLine("");
            // Dividing milliseconds by 1000.0 gives fractional seconds; for example, 83450 ms
            // prints as 83.45.
            Console.WriteLine("Compilation finished after {0} seconds.", watch.ElapsedMilliseconds / 1000.0);
            Console.WriteLine("");

            if (CommandLineParameterCloseFound == false)
            {
                Console.WriteLine("Press any key to finish compilation and close the console window");
                Console.ReadKey();
            }
            else
            {
                // The short pause keeps the final messages on screen briefly before the process
                // exits.
                Thread.Sleep(1000);
            }
        }
    }
}
