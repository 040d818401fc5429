/*
 * Gives callers one object for a tracing run's ray database: BeginCollectingRays creates a SQLite
 * logger, which empties the TRays table, and starts its worker thread; AddRays hands each step's
 * rays to that logger's queue; EndCollectingRays waits until the queue is drained and then frees
 * the logger. The query methods open their own connections on the same file. RaysHitDetectorPixel
 * and RaysHitDetectorArea turn a detector pixel rectangle into a world-space box and return every
 * stored step of each ray that has any step inside it.
 */
using System;

using RayTracerOpenCL.OCLDouble;
using Framework.Db;
using System.Data;

namespace RayStorage
{
    public class SQLiteRayStorage 
    {
        private const string connectionStr = "Data Source=";

        private string sqliteFilename;

        /// <summary>
        /// Null until BeginCollectingRays, so AddRays and EndCollectingRays called earlier
        /// dereference null.
        /// </summary>
        CxRayLogger rayLogger;

        public SQLiteRayStorage(string filename)
        {
            sqliteFilename = filename;

            rayLogger = null;
        }

        /// <summary>
        /// Each call builds a new logger, which clears the table left by the previous run.
        /// </summary>
        public void BeginCollectingRays()
        {
            rayLogger = new CxSQLiteRayLogger(sqliteFilename);
            rayLogger.StartThread();
        }

        /// <summary>
        /// StopThread returns only after the worker has written every queued batch, because its
        /// loop runs until the exit flag is set and the queue is empty.
        /// </summary>
        public void EndCollectingRays()
        {
            rayLogger.StopThread();
            rayLogger.Free();
        }

        /// <summary>
        /// The array is copied before queueing, so the caller may reuse it right away; the call
        /// blocks, polling every 100 ms, while more than ten batches wait.
        /// </summary>
        public void AddRays(oclRay[] rays, int stepId)
        {
            rayLogger.AddToLog(rays, stepId);
        }

        /// <summary>
        /// The statement text is run as given on a new connection and its result rows are loaded
        /// into a fresh table.
        /// </summary>
        public DataTable ExecuteSQL(string sqlStatement)
        {
            DataTable resultTable = new DataTable();
            using (CxDbConnection conn = CxDbConnection.Create(NxDataProviderType.SQLite, connectionStr + sqliteFilename))
            {
                conn.GetQueryResult(resultTable, sqlStatement);
            }
            return resultTable;
        }

        public DataTable RaysHitDetectorPixel(oclPhysicalObject detPhyObj, oclDetector detector, int pixelX, int pixelY, out string sSqlQuery)
        {
            double apX = detPhyObj.surfaceGeometry.geometry.aperture.ap_x;
            double apY = detPhyObj.surfaceGeometry.geometry.aperture.ap_y;

            int nPixPerX = detector.width;
            int nPixPerY = detector.height;

            oclAffine transform = detPhyObj.surfaceGeometry.transformation;

            // Valid pixels run from 0 to width-1 and 0 to height-1; anything else throws a plain
            // Exception.
            if (pixelX < 0 || pixelX > nPixPerX - 1 || pixelY < 0 || pixelY > nPixPerY - 1)
                throw new Exception();

            double localX = 0;
            double localY = 0;
            double localX2 = 0;
            double localY2 = 0;

            // The pixel's near corner is pixel (x, y) and its far corner pixel (x+1, y+1), so x+1
            // may equal width and land on the aperture edge. E.g. width = height = 100, apX = apY
            // = 5, pixel (10, 20) gives local corners (-4, 3) and (-3.9, 2.9).
            PixelCoordsToDetectorLocalCoords(pixelX, pixelY, apX, apY, nPixPerX, nPixPerY, ref localX, ref localY);
            PixelCoordsToDetectorLocalCoords(pixelX + 1, pixelY + 1, apX, apY, nPixPerX, nPixPerY, ref localX2, ref localY2);

            // Each local corner is a point on the detector plane (z = 0, w = 1) mapped to world
            // space by the detector's affine matrix; all four corners are taken because after
            // rotation any of them may hold an extreme.
            oclVector p1 = transform.m * new oclVector(localX, localY, 0, 1);
            oclVector p2 = transform.m * new oclVector(localX2, localY2, 0, 1);
            oclVector p3 = transform.m * new oclVector(localX, localY2, 0, 1);
            oclVector p4 = transform.m * new oclVector(localX2, localY, 0, 1);

            // Min/max per axis builds an axis-aligned world box from the four mapped corners. For a
            // rotated detector this box is larger than the pixel itself.
            oclVector min3D = new oclVector(Math.Min(Math.Min(p1.x, p2.x), Math.Min(p3.x, p4.x)), Math.Min(Math.Min(p1.y, p2.y), Math.Min(p3.y, p4.y)), Math.Min(Math.Min(p1.z, p2.z), Math.Min(p3.z, p4.z)), 1);
            oclVector max3D = new oclVector(Math.Max(Math.Max(p1.x, p2.x), Math.Max(p3.x, p4.x)), Math.Max(Math.Max(p1.y, p2.y), Math.Max(p3.y, p4.y)), Math.Max(Math.Max(p1.z, p2.z), Math.Max(p3.z, p4.z)), 1);

            // BETWEEN is inclusive at both ends; formatting with InvariantCulture keeps a dot as
            // decimal separator whatever the machine locale, so the numbers read as SQL literals.
            String sql = String.Format("WHERE (pos_x BETWEEN {0} AND {1}) AND (pos_y BETWEEN {2} AND {3}) AND (pos_z BETWEEN {4} AND {5})"
                , min3D.x.ToString(System.Globalization.CultureInfo.InvariantCulture),max3D.x.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , min3D.y.ToString(System.Globalization.CultureInfo.InvariantCulture),max3D.y.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , min3D.z.ToString(System.Globalization.CultureInfo.InvariantCulture),max3D.z.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The subquery finds rays with at least one stored step inside the box; the outer
            // query returns all steps of those rays, ordered so each ray's path is contiguous and
            // in step order.
            String sql2 = String.Format("SELECT * FROM TRays WHERE rayID IN (SELECT rayID FROM TRays {0} ) ORDER BY rayID, stepID", sql);

            DataTable resultTable = new DataTable();

            using (CxDbConnection conn = CxDbConnection.Create(NxDataProviderType.SQLite, connectionStr + sqliteFilename))
            {
                conn.GetQueryResult(resultTable, sql2);
            }

            sSqlQuery = sql2;
            return resultTable;
        }


        public DataTable RaysHitDetectorArea(oclPhysicalObject detPhyObj, oclDetector detector, int pixelX_start, int pixelY_start,int pixelX_end, int pixelY_end, out string sSqlQuery)
        {
            double apX = detPhyObj.surfaceGeometry.geometry.aperture.ap_x;
            double apY = detPhyObj.surfaceGeometry.geometry.aperture.ap_y;

            int nPixPerX = detector.width;
            int nPixPerY = detector.height;

            oclAffine transform = detPhyObj.surfaceGeometry.transformation;

            if (pixelX_start < 0 || pixelX_start > nPixPerX - 1 || pixelY_start < 0 || pixelY_start > nPixPerY - 1
                || pixelX_end < 0 || pixelX_end > nPixPerX - 1 || pixelY_end < 0 || pixelY_end > nPixPerY - 1)
                throw new Exception();

            double localX = 0;
            double localY = 0;
            double localX2 = 0;
            double localY2 = 0;

            // Min and max make the order of start and end irrelevant: start (5, 8) and end (2, 3)
            // give the near corner of pixel (2, 3) and the far corner of pixel (5, 8), taken as
            // pixel (6, 9).
            PixelCoordsToDetectorLocalCoords(Math.Min(pixelX_start, pixelX_end), Math.Min(pixelY_start, pixelY_end), apX, apY, nPixPerX, nPixPerY, ref localX, ref localY);
            // As in RaysHitDetectorPixel, the larger pixel is taken with +1, so the box runs from the
            // smaller pixel's near corner to the larger pixel's far corner.
            PixelCoordsToDetectorLocalCoords(Math.Max(pixelX_start, pixelX_end) + 1, Math.Max(pixelY_start, pixelY_end) + 1, apX, apY, nPixPerX, nPixPerY, ref localX2, ref localY2);

            oclVector p1 = transform.m * new oclVector(localX, localY, 0, 1);
            oclVector p2 = transform.m * new oclVector(localX2, localY2, 0, 1);
            oclVector p3 = transform.m * new oclVector(localX, localY2, 0, 1);
            oclVector p4 = transform.m * new oclVector(localX2, localY, 0, 1);

            oclVector min3D = new oclVector(Math.Min(Math.Min(p1.x, p2.x), Math.Min(p3.x, p4.x)), Math.Min(Math.Min(p1.y, p2.y), Math.Min(p3.y, p4.y)), Math.Min(Math.Min(p1.z, p2.z), Math.Min(p3.z, p4.z)), 1);
            oclVector max3D = new oclVector(Math.Max(Math.Max(p1.x, p2.x), Math.Max(p3.x, p4.x)), Math.Max(Math.Max(p1.y, p2.y), Math.Max(p3.y, p4.y)), Math.Max(Math.Max(p1.z, p2.z), Math.Max(p3.z, p4.z)), 1);
            
            String sql = String.Format("WHERE (pos_x BETWEEN {0} AND {1}) AND (pos_y BETWEEN {2} AND {3}) AND (pos_z BETWEEN {4} AND {5})"
                , min3D.x.ToString(System.Globalization.CultureInfo.InvariantCulture), max3D.x.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , min3D.y.ToString(System.Globalization.CultureInfo.InvariantCulture), max3D.y.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , min3D.z.ToString(System.Globalization.CultureInfo.InvariantCulture), max3D.z.ToString(System.Globalization.CultureInfo.InvariantCulture));

            String sql2 = String.Format("SELECT * FROM TRays WHERE rayID IN (SELECT rayID FROM TRays {0} ) ORDER BY rayID, stepID",sql);
            
            DataTable resultTable = new DataTable();

            using (CxDbConnection conn = CxDbConnection.Create(NxDataProviderType.SQLite, connectionStr + sqliteFilename))
            {
                conn.GetQueryResult(resultTable, sql2);
            }

            sSqlQuery = sql2;
            return resultTable;
        }

        /// <summary>
        /// Maps a pixel index to detector-local coordinates: x goes linearly from -apX at 0 to +apX
        /// at width, and y is flipped, going from +apY at row 0 to -apY at row height. With height
        /// 100 and apY 5, row 20 gives 20/100*10 - 5 = -3, negated to 3.
        /// </summary>
        static private void PixelCoordsToDetectorLocalCoords(int pixelX, int pixelY, double apX, double apY, int width, int height, ref double localX, ref double localY)
        {
            //обратное преобразование в соответствии с oclCalc.CalcPixelCoord
            localX = pixelX*1.0 / width * 2 * apX - apX;
            localY = pixelY*1.0 / height * 2 * apY - apY;
            localY = -localY; //обратное преобразование отражения, о котором говорится в примечании к oclCalc.CalcPixelCoord
        }
    }
}
