/*
 * Growth-animation helpers turn parts of growth lines into flat per-color coordinate lists and
 * time each part against the shared current time now. The file also declares the simulation's
 * event delegate types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Threading;
using Microsoft.VisualBasic;
using RayStorage;
using RayTracerData;
using RayTracerOpenCL;
using RTMath;
using Color = System.Drawing.Color;

namespace ralneDex
{
  public partial class FX64_LightSimClass
  {
    private sealed partial class GrowthAnimationState
    {
      /// <summary>
      /// Each call adds six values to the color's list: the x, y, z of the point at fraction from,
      /// then at fraction to. Each list therefore holds whole segments in order.
      /// </summary>
      internal void AddSegment(Color color, GrowthLine line, double from, double to)
      {
        List<double> coordinates;
        if (!result.TryGetValue(color, out coordinates))
        {
          result.Add(color, coordinates = new List<double>());
        }
        for (int axis = 0; axis < 3; axis++)
        {
          // This is linear interpolation: with Start 0, End 10 and from 0.5, the axis value is 5.
          coordinates.Add(line.Start[axis] + (line.End[axis] - line.Start[axis]) * from);
        }
        for (int axis = 0; axis < 3; axis++)
        {
          coordinates.Add(line.Start[axis] + (line.End[axis] - line.Start[axis]) * to);
        }
      }

      /// <summary>
      /// The comparison is strict, so a part whose start equals now has not started yet.
      /// </summary>
      internal bool HasStarted(ValueTuple<double, double, int> part)
      {
        return part.Item1 < now;
      }

      internal ValueTuple<double, int> GetProgress(ValueTuple<double, double, int> part)
      {
        // This is the elapsed share of the part's window, capped at 1. With Item1 2, Item2 6 and
        // now 3, it gives 0.25. A window of zero or negative length counts as complete.
        double fraction = part.Item2 > part.Item1
          ? Math.Min(1d, (now - part.Item1) / (part.Item2 - part.Item1))
          : 1d;
        return new ValueTuple<double, int>(fraction, part.Item3);
      }
    }

    public delegate void LightSimAnimationEndOfLoopEventHandler(Int32 resetValue);

    public delegate void LightSimNotificationEventHandler(string StatusMessageText);

    public delegate void LightSimProgressEventHandler(string StatusMessageText, Int32 progress, Int32 max);
  }
}
