/*
 * RayList.Collapse must leave every ray in the list positioned at the given point, each coordinate
 * matched to 12 decimals.
 */
using RayTracerData;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    public class RayListTests
    {
        [Fact]
        public void CollapseMovesEveryRayToThePoint()
        {
            var rays = new RayList();
            rays.Add(new Ray(new Vector(1, 2, 3), Vector.Ez));
            rays.Add(new Ray(new Vector(-4, 0, 5), Vector.Ez));
            var point = new Vector(0.5, -1, 2);
            rays.Collapse(point);
            foreach (Ray r in rays)
            {
                Assert.Equal(point.X, r.Position.X, 12); Assert.Equal(point.Y, r.Position.Y, 12); Assert.Equal(point.Z, r.Position.Z, 12);
            }
        }
    }
}
