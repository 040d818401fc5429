/*
 * Drives the abort window's private ProcessInput by reflection with lines of the form
 * max;value;text and checks the progress bars and the window size. The first line fills the main
 * bar. A following line with a different maximum goes to the second bar and grows the window from
 * 66 to 93 pixels high. A line that does not parse shrinks the window to 111 by 66.
 */
using System.Drawing;
using System.Reflection;
using CalculationStopper;
using Xunit;

namespace Tests.SmallPrograms
{
    public class CalculationStopperTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, and the
        /// GetValue call then throws.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void ProgressLines_FillFirstThenSecondBar_BadLineLeavesButton()
        {
            using (var window = new TORDARIX_Abort("de", true))
            {
                MethodInfo line = typeof(TORDARIX_Abort).GetMethod("ProcessInput", BindingFlags.NonPublic | BindingFlags.Instance);
                var first = Field<TORDARIX_SmoothProgressBar>(window, "prgProgressBar");
                var second = Field<TORDARIX_SmoothProgressBar>(window, "prgSecondaryProgressBar");

                line.Invoke(window, new object[] { "100;40;Solve" });
                Assert.Equal(new Size(406, 66), window.Size);
                Assert.Equal(("Solve", 40, 100), (first.DisplayText, first.Value, first.Maximum));

                line.Invoke(window, new object[] { "10;3;Mesh" });
                Assert.Equal(new Size(406, 93), window.Size);
                Assert.Equal(("Solve", "Mesh", 3), (first.DisplayText, second.DisplayText, second.Value));

                line.Invoke(window, new object[] { "100;0;reset" });
                Assert.Equal("reset", first.DisplayText);

                line.Invoke(window, new object[] { "garbage" });
                Assert.Equal(new Size(111, 66), window.Size);
            }
        }
    }
}
