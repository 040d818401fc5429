/*
 * Stores rays in a fresh temporary SQLite file through SQLiteRayStorage. Store collects two steps
 * of rays between BeginCollectingRays and EndCollectingRays. The tests then query table TRays
 * directly through ExecuteSQL, and through the detector pixel and area lookups, which return every
 * stored step of each ray that meets the chosen pixel. Five rays are added but four rows are
 * expected, so the inactive ray is not stored.
 */
using System;
using System.Data;
using System.IO;
using RayStorage;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using Xunit;

namespace Tests.RayStorage
{
    public class RayStorageTests
    {
        /// <summary>
        /// Position has w 1 and direction w 0, a point and a direction in homogeneous form; every
        /// ray travels along +z.
        /// </summary>
        static oclRay Ray(int id, double x, double y, double z, oclRayStatus status = oclRayStatus.processingStarted)
        {
            return new oclRay { rayID = id, pos = new oclVector(x, y, z, 1), dir = new oclVector(0, 0, 1, 0), flux = 0.5, waveId = 2, status = status, objectID = -1 };
        }

        static SQLiteRayStorage Store(string file)
        {
            var storage = new SQLiteRayStorage(file);
            storage.BeginCollectingRays();
            // The second argument is the step number. Ray 3 is inactive and should leave no row.
            storage.AddRays(new[] { Ray(1, 0.1, 0.1, 0), Ray(2, 5, 5, 0), Ray(3, 0, 0, 0, oclRayStatus.STATUS_INACTIVE) }, 0);
            storage.AddRays(new[] { Ray(1, 0.1, 0.1, 10), Ray(2, 5, 5, 10) }, 1);
            storage.EndCollectingRays();
            return storage;
        }

        [Fact]
        public void StoresActiveRaysPerStep_AndAnsweredBySql()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            var storage = Store(file);

            DataTable rows = storage.ExecuteSQL("SELECT rayID, stepID, pos_z, flux FROM TRays ORDER BY rayID, stepID");
            // Rays 1 and 2 at steps 0 and 1 give four rows. Ordered by ray and step, row 1 is ray
            // 1 at z 10 and row 3 is ray 2 at step 1.
            Assert.Equal(4, rows.Rows.Count);
            Assert.Equal(10.0, Convert.ToDouble(rows.Rows[1]["pos_z"]));
            Assert.Equal(0.5, Convert.ToDouble(rows.Rows[3]["flux"]));

            // A new collection on the same file starts from an empty table.
            Store(file);
            // A second Store refills the same file. Four rows rather than eight show that it does
            // not append to the earlier rows.
            Assert.Equal(4L, storage.ExecuteSQL("SELECT COUNT(*) AS n FROM TRays").Rows[0]["n"]);
        }

        [Fact]
        public void RaysHitDetectorPixel_ReturnsWholePathsOfRaysThroughThatPixel()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            var storage = Store(file);
            var detector = new oclPhysicalObject();
            // Two pixels span x from −1 to 1, so pixel column 1 covers 0 to 1.
            detector.surfaceGeometry.geometry.aperture.ap_x = 1;
            detector.surfaceGeometry.geometry.aperture.ap_y = 1;
            // The identity matrix with m11 = 10 places the detector at z 10.
            detector.surfaceGeometry.transformation.m = new oclMatrix { m0 = 1, m5 = 1, m10 = 1, m15 = 1, m11 = 10 };
            var pixels = new oclDetector { width = 2, height = 2 };

            // Pixel (1, 0) covers x 0..1 and, mirrored, y 0..1 of the detector at z = 10.
            DataTable hit = storage.RaysHitDetectorPixel(detector, pixels, 1, 0, out string sql);
            // Only ray 1, at (0.1, 0.1), meets the pixel, and both of its stored steps come back.
            // Ray 2, at (5, 5), lies outside the aperture.
            Assert.Equal(new long[] { 1, 1 }, new[] { (long)hit.Rows[0]["rayID"], (long)hit.Rows[1]["rayID"] });
            Assert.Equal(0, storage.RaysHitDetectorPixel(detector, pixels, 0, 0, out sql).Rows.Count);
            // Column 2 is outside a detector two pixels wide.
            Assert.Throws<Exception>(() => storage.RaysHitDetectorPixel(detector, pixels, 2, 0, out sql));
        }

        [Fact]
        public void RaysHitDetectorArea_OfOnePixel_ReturnsWholePathsOfRaysThroughThatPixel()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            var storage = Store(file);
            var detector = new oclPhysicalObject();
            detector.surfaceGeometry.geometry.aperture.ap_x = 1;
            detector.surfaceGeometry.geometry.aperture.ap_y = 1;
            detector.surfaceGeometry.transformation.m = new oclMatrix { m0 = 1, m5 = 1, m10 = 1, m15 = 1, m11 = 10 };
            var pixels = new oclDetector { width = 2, height = 2 };

            // The area from pixel (1, 0) to pixel (1, 0) is that one pixel.
            DataTable hit = storage.RaysHitDetectorArea(detector, pixels, 1, 0, 1, 0, out string sql);
            Assert.Equal(new long[] { 1, 1 }, new[] { (long)hit.Rows[0]["rayID"], (long)hit.Rows[1]["rayID"] });
        }
    }
}
