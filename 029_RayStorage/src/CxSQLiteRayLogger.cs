using System;
using System.Windows.Forms;
using System.Threading;

using System.IO;
using System.Data;
using SQLiteConnection = Microsoft.Data.Sqlite.SqliteConnection;
using SQLiteCommand = Microsoft.Data.Sqlite.SqliteCommand;
using SQLiteParameter = Microsoft.Data.Sqlite.SqliteParameter;

using Framework.Db;

using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;

namespace RayStorage
{
    /// <summary>
    /// Класс отдающий данные в БД SQLite
    /// </summary>
    public class CxSQLiteRayLogger : CxRayLogger
    {
        private const string connectionStr = "Data Source=";

        /// <summary>
        /// The composite primary key (rayID, stepID) keeps one row per ray per step, so a ray's
        /// whole path is the set of rows sharing its rayID; a second insert of the same pair fails.
        /// </summary>
        private const string sqlCreateTable =
           @"CREATE  TABLE IF NOT EXISTS TRays 
(
rayID INTEGER NOT NULL , 
stepID INTEGER NOT NULL , 
pos_x FLOAT, 
pos_y FLOAT, 
pos_z FLOAT, 
dir_x FLOAT, 
dir_y FLOAT, 
dir_z FLOAT, 
flux FLOAT, 
waveID INTEGER, 
lightSourceID INTEGER, 
status INTEGER, 
medID INTEGER, 
objectID INTEGER, 
propT INTEGER, 
PRIMARY KEY (rayID, stepID)
)";

        /// <summary>
        /// Parameter names here must match the names given to the SQLiteParameter objects in
        /// DumpRays.
        /// </summary>
        private const string sqlInsert =
            @"
insert into TRays (rayID, stepID, pos_x, pos_y, pos_z, dir_x, dir_y, dir_z, flux, waveID, lightSourceID, status, medID, objectID, propT)
values (@rayID, @stepID, @pos_x, @pos_y, @pos_z, @dir_x, @dir_y, @dir_z, @flux, @waveID, @lightSourceID, @status, @medID, @objectID, @propT)";

        string dbFileName;

        /// <summary>
        /// The base constructor has already run and called InitStorage; the table setup lives here
        /// because dbFileName is only set in this body, and it must be assigned before
        /// InitStorageSQLite builds the connection string.
        /// </summary>
        public CxSQLiteRayLogger(string filename)
        {
            dbFileName = filename;
            InitStorageSQLite();
        }

        /// <summary>
        /// Runs while the object is being constructed, so before StartThread can be called, and the
        /// worker never sees rows from a previous run: they are deleted and VACUUM shrinks the file
        /// back.
        /// </summary>
        private void InitStorageSQLite()
        {
            using (CxDbConnection conn = CxDbConnection.Create(NxDataProviderType.SQLite , connectionStr + dbFileName))
            {
                conn.ExecuteCommand(sqlCreateTable);
                conn.ExecuteCommand("DELETE FROM TRays");
                conn.ExecuteCommand("VACUUM");
            }
        }

        //освобождение ресурса (i.e Stream, SQLConnection)
        override protected void FreeStorage()
        {
        }

        /// <summary>
        /// Called on the worker thread once per queued batch; rays.Key is the step number and
        /// rays.Value the copied ray array.
        /// </summary>
        override protected void DumpRays(Entity rays)
        {
            Console.WriteLine("Logging Thread: step {0}...", rays.Key);
            using (CxDbConnection conn = CxDbConnection.Create(NxDataProviderType.SQLite, connectionStr + dbFileName))
            {
                
                //TURN SYNCRONOUS OFF - ACCELERATES WRITING !!! BUT DATABASE CORRUPTION IS POSSIBLE, depends on OS
                conn.ExecuteCommand("PRAGMA synchronous=OFF");
                // These settings are issued on the new connection each time, since every batch
                // opens its own.
                conn.ExecuteCommand("PRAGMA journal_mode=OFF");
                conn.ExecuteCommand("PRAGMA temp_store=MEMORY");

                conn.ExecuteInTransaction(
                    delegate(CxDbConnection conn_, object parameter)
                    {
                        // The insert uses the provider's own command type, so the framework
                        // connection must wrap a Microsoft.Data.Sqlite connection; otherwise the
                        // exception aborts the batch before any row is written.
                        SQLiteConnection sqliteConn = conn_.Connection as SQLiteConnection;
                        if (sqliteConn == null)
                        {
                            throw new Exception("sqliteConn == null");
                        }
                        using (SQLiteCommand command = new SQLiteCommand(sqlInsert, sqliteConn))
                        {
                            // Each parameter object is created once and its Value reassigned per
                            // ray, so one command serves every insert of the batch.
                            SQLiteParameter param_rayID = new SQLiteParameter("@rayID", DbType.Int32);
                            SQLiteParameter param_stepID = new SQLiteParameter("@stepID", DbType.Int32);

                            SQLiteParameter param_pos_x = new SQLiteParameter("@pos_x", DbType.Single);
                            SQLiteParameter param_pos_y = new SQLiteParameter("@pos_y", DbType.Single);
                            SQLiteParameter param_pos_z = new SQLiteParameter("@pos_z", DbType.Single);

                            SQLiteParameter param_dir_x = new SQLiteParameter("@dir_x", DbType.Single);
                            SQLiteParameter param_dir_y = new SQLiteParameter("@dir_y", DbType.Single);
                            SQLiteParameter param_dir_z = new SQLiteParameter("@dir_z", DbType.Single);

                            SQLiteParameter param_flux = new SQLiteParameter("@flux", DbType.Single);
                            SQLiteParameter param_waveID = new SQLiteParameter("@waveID", DbType.Single);

                            SQLiteParameter param_lightSourceID = new SQLiteParameter("@lightSourceID", DbType.Int32);

                            SQLiteParameter param_status = new SQLiteParameter("@status", DbType.Int32);

                            SQLiteParameter param_medID = new SQLiteParameter("@medID", DbType.Int32);

                            SQLiteParameter param_objectID = new SQLiteParameter("@objectID", DbType.Int32);

                            SQLiteParameter param_propT = new SQLiteParameter("@propT", DbType.Int32);

                            command.Parameters.Add(param_rayID);
                            command.Parameters.Add(param_stepID);

                            command.Parameters.Add(param_pos_x);
                            command.Parameters.Add(param_pos_y);
                            command.Parameters.Add(param_pos_z);

                            command.Parameters.Add(param_dir_x);
                            command.Parameters.Add(param_dir_y);
                            command.Parameters.Add(param_dir_z);

                            command.Parameters.Add(param_flux);
                            command.Parameters.Add(param_waveID);
                            command.Parameters.Add(param_lightSourceID);

                            command.Parameters.Add(param_status);

                            command.Parameters.Add(param_medID);

                            command.Parameters.Add(param_objectID);
                            
                            command.Parameters.Add(param_propT);

                            int iProcessed = 0;
                            // After every iStep inserted rays a progress line is printed and the
                            // thread yields briefly; with fewer active rays than iStep no progress
                            // line appears.
                            int iStep = 131072;

                            foreach(oclRay r in rays.Value)
                            {
                                if (r.status == oclRayStatus.STATUS_INACTIVE) //пропускаем неактивные лучи
                                    continue;

                                param_rayID.Value = r.rayID;
                                param_stepID.Value = rays.Key;

                                param_pos_x.Value = r.pos.x;
                                param_pos_y.Value = r.pos.y;
                                param_pos_z.Value = r.pos.z;

                                param_dir_x.Value = r.dir.x;
                                param_dir_y.Value = r.dir.y;
                                param_dir_z.Value = r.dir.z;

                                param_flux.Value = r.flux;
                                param_waveID.Value = r.waveId;
                                param_lightSourceID.Value = r.lightSourceIndex;

                                param_status.Value = r.status;

                                param_medID.Value = r.medID;

                                param_objectID.Value = r.objectID;

                                param_propT.Value = r.propT;

                                // A failing insert, such as a repeated (rayID, stepID) pair, is
                                // printed and the loop goes on with the next ray; the row still
                                // counts in iProcessed.
                                try
                                {
                                    command.ExecuteNonQuery();
                                }
                                catch(Exception ex) 
                                {
                                    Console.WriteLine(ex.ToString());
                                }

                                ++iProcessed;

                                if (iProcessed % iStep == 0)
                                {
                                    Console.WriteLine("  {0} of {1}", iProcessed, rays.Value.Length);
                                    Thread.Sleep(1);
                                    Application.DoEvents();
                                }
                            }
                        }
                    });

            }
            // The count printed is the length of the whole array, inactive rays included.
            Console.WriteLine("Logging Thread: step {0} finished, {1} rays logged", rays.Key, rays.Value.Length);

            // Clears the entity's array reference once the batch is written.
            rays.Free();
        }
    }
}
