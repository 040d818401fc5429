using System;
using System.Collections.Generic;

using System.Threading;
using RayTracerOpenCL.OCLDouble;

namespace RayStorage
{
    /// <summary>
    /// Общий класс, сохраняющий лучи в потоке.
    /// Работает с коллекцией трасс и отдельным потоком, который перебирает коллекцию и периодически сбрасывает трассы в БД
    /// </summary>
    public class CxRayLogger
    {
        /// <summary>
        /// One queued trace step. A stepId of -1 marks the "nothing queued" result from GetNext.
        /// </summary>
        protected class Entity
        {
            int stepId;
            oclRay[] rays;

            public Entity()
            {
                stepId = -1;
                rays = null;
            }

            public Entity(int aStepId, oclRay[] aRaysArray)
            {
                stepId = aStepId;
                rays = aRaysArray;
            }

            public Boolean IsValid()
            {
                return stepId != -1;
            }

            public int Key
            {
                get { return stepId; }
            }

            public oclRay[] Value
            {
                get { return rays; }
            }

            public void Free()
            {
                rays = null;
            }
        }

        /// <summary>
        /// AddToLog waits while the queue holds more than this count, so up to 11 steps can be
        /// pending and memory for copied ray arrays stays bounded.
        /// </summary>
        const int CAllowedContainerSize = 10; //максимальный объем коллекции. Остальное - система ожидания

        List<Entity> container = new List<Entity>();
        object lockObj = new object();

        Thread logThread = null;

        bool exitFlag = false;

        public CxRayLogger()
        {
            InitStorage();
        }

        /// <summary>
        /// Запуск потоковой обработки
        /// </summary>
        public void StartThread()
        {
            logThread = new Thread(ThreadRoutine);
            logThread.Start();
        }

        /// <summary>
        /// Остановка потоковой обработки
        /// </summary>
        public void StopThread()
        {
            SetExitFlag();
            logThread.Join();
        }

        /// <summary>
        /// Добавить трассу в очередь обработки. Это область controller
        /// </summary>
        /// <param name="rays">Трасса</param>
        /// <param name="stepId">Номер шага Тассировки для трассы</param>
        public void AddToLog(oclRay[] rays, int stepId)
        {
            // The rays are copied before queuing so the caller may reuse or overwrite its array
            // while the writer thread is still dumping the step.
            oclRay[] raysHelper = new oclRay[rays.Length];
            Array.Copy(rays, raysHelper, rays.Length);
            Entity ent = new Entity(stepId, raysHelper);
           
            // The size check and the Add below take the lock separately, so several producers can
            // each pass the check and push the queue past its limit.
            while (GetContainerSize() > CAllowedContainerSize)
                Thread.Sleep(100);

            lock (lockObj)
            {
                container.Add(ent);
            }
        }

        public void Free()
        {
            //освобождение ресурса (i.e Stream, SQLConnection)
            FreeStorage();
        }

        private void ThreadRoutine()
        {
            // The loop keeps running after the exit flag is set until the queue is empty, so no
            // queued step is lost on stop. An empty queue makes it spin without sleeping.
            while (CheckExitFlag() == false || IsContainerEmpty() == false) //while (not all rays in container are registered)
            {
                Entity res = GetNext();
                if (res.IsValid())
                {
                    DumpRays(res);
                }
            }
        }

        private void SetExitFlag()
        {
            lock (lockObj)
            {
                exitFlag = true;
            }
        }

        private bool CheckExitFlag()
        {
            lock (lockObj)
            {
                return exitFlag;
            }
        }

        private bool IsContainerEmpty()
        {
            lock (lockObj)
            {
                return container.Count == 0;
            }
        }

        //if list is empty return {-1,null}
        private Entity GetNext()
        {
            Entity res = null;

            lock (lockObj)
            {
                if (container.Count > 0)
                {
                    // Removing from the front keeps steps in the order they were added.
                    res = container[0];
                    container.RemoveAt(0);
                }
                else
                {
                    res = new Entity();
                }
            }

            return res;
        }

        private int GetContainerSize()
        {
            int size = 0;
            lock (lockObj)
            {
                size = container.Count;
            }
            return size;
        }

        //methods for implementation
        virtual protected void InitStorage() { }
        virtual protected void FreeStorage() { }

        virtual protected void DumpRays(Entity rays) { }
    }

}
