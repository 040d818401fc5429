/*
 * Keeps a list of rays with distinct Ids, together with a running flux total and a bounding box,
 * and applies geometric moves to every ray it holds. Add and the indexer setter reject any ray
 * whose Id is already present, and send accepted rays through AddRayProperties so totalFlux and
 * extents stay current. The flux methods rewrite each ray's flux in place. The selection methods
 * build new lists from Selected rays that pass or fail a test supplied by the caller, and they
 * leave this list unchanged.
 */
using System;
using System.Collections.Generic;
using RTMath;

namespace RayTracerData
{
    public class RayList : List<Ray>, RayPropagation
    {
        /// <summary>
        /// Bounding box grown by AddRayProperties to take in each accepted ray's position;
        /// RemoveRayProperties leaves it unchanged.
        /// </summary>
        private Box extents;
        /// <summary>
        /// Running sum kept by Add, the indexer setter and SetFlux, read through TotalFlux; the
        /// Flux property sums the rays afresh instead.
        /// </summary>
        private double totalFlux;

        #region constructors

        private void Init()
        {
            extents = new Box();
            totalFlux = 0.0;
        }

        public RayList() : base()
        {
            Init();
        }

        /// <summary>
        /// Rays taken from collection bypass Add, so they are neither checked for duplicate Ids nor
        /// counted in totalFlux or extents.
        /// </summary>
        public RayList(IEnumerable<Ray> collection) : base(collection)
        {
            Init();
        }

        #endregion constructors

        public int NRays
        {
            get
            {
                return Count;
            }
        }

        public double Flux
        {
            get
            {
                // Sums each ray's flux on every read, so the result is 0.0 for an empty list.
                double flux = 0.0;
                for (int i = 0; i < NRays; i++)
                    flux += this[i].Flux;
                return flux;
            }

            set
            {
                // A bias with coefficient 0 scales the rays so that their fluxes sum to exactly
                // value.
                FluxTotal(value, 0.0);
            }
        }

        public new Ray this[int index]
        {
            get
            {
                return base[index];
            }

            set
            {
                Ray ray = base[index];
                // Clearing the slot first lets the Id check, which skips null entries, ignore the
                // ray being replaced, so a ray can replace itself.
                base[index] = null;
                if (RayContains(value.Id))
                {
                    // The Id already sits in another slot, so the old ray is put back and the
                    // assignment is silently dropped.
                    base[index] = ray;
                    return;
                }
                RemoveRayProperties(ray);
                base[index] = value;
                AddRayProperties(value);
            }
        }

        private void AddRayProperties(Ray r)
        {
            extents.Resize(r.Position);
            totalFlux += r.Flux;
        }

        private void RemoveRayProperties(Ray r)
        {
            totalFlux -= r.Flux;
        }

        public new void Add(Ray item)
        {
            // Duplicate Ids are ignored without an error; the check is a linear scan, so each Add
            // costs O(n).
            if (RayContains(item.Id))
                return;
            base.Add(item);
            AddRayProperties(item);
        }

        public double TotalFlux
        {
            get
            {
                return totalFlux;
            }
        }

        public void SetFlux(int i, double val)
        {
            totalFlux -= this[i].Flux;
            this[i].Flux = val;
            // Reads the flux back from the ray, so totalFlux matches whatever the ray stored.
            totalFlux += this[i].Flux;
        }

        public void FluxTotal(double bias, double oldCoeff)
        {
            // Scales each ray by newTotal/flux so the sum becomes bias + oldCoeff*flux; e.g.
            // fluxes 1 and 3, bias 8, coeff 0 gives factor 2, so 2 and 6. If every flux is 0, each
            // becomes NaN.
            double flux = Flux;
            double newTotal = bias + oldCoeff * flux;
            for (int i = 0; i < NRays; i++)
                this[i].Flux = this[i].Flux * newTotal / flux;
        }

        public void FluxOneRay(double bias, double oldCoeff)
        {
            // Applies the affine map to each ray on its own; e.g. bias 1, coeff 2 turns flux 3
            // into 7.
            for (int i = 0; i < NRays; i++)
                this[i].Flux = bias + oldCoeff * this[i].Flux;
        }

        #region RayPropagation manipulation

        public void ReverseDir()
        {
            for (int i = 0; i < Count; i++)
                this[i].ReverseDir();
        }

        public void Shift(Vector by)
        {
            for (int i = 0; i < Count; i++)
                this[i].Shift(by);
        }

        public void ShiftTo(Vector to)
        {
            for (int i = 0; i < Count; i++)
                this[i].ShiftTo(to);
        }

        public void Aim(Vector newDirection)
        {
            for (int i = 0; i < Count; i++)
                this[i].Aim(newDirection);
        }

        public void Rotate(Coordinate c, double angle)
        {
            for (int i = 0; i < Count; i++)
                this[i].Rotate(c, angle);
        }

        public void RotateX(double angle)
        {
            for (int i = 0; i < Count; i++)
                this[i].RotateX(angle);
        }

        public void RotateY(double angle)
        {
            for (int i = 0; i < Count; i++)
                this[i].RotateY(angle);
        }

        public void RotateZ(double angle)
        {
            for (int i = 0; i < Count; i++)
                this[i].RotateZ(angle);
        }

        /// <summary>
        /// Moves every ray to point, which is the same as calling ShiftTo.
        /// </summary>
        public void Collapse(Vector point)
        {
            for (int i = 0; i < Count; i++)
                this[i].ShiftTo(point);
        }

        public void Collapse(Vector point, Vector span)
        {
        }

        public void Collapse(Vector point, double span)
        {
        }
        #endregion RayPropagation manipulation

        private Ray RayFind(uint id)
        {
            // Null slots are skipped, and the first ray with a matching Id is returned, or null if
            // there is none.
            for (int i = 0; i < Count; i++)
                if ((this[i] != null) && (this[i].Id == id))
                    return this[i];
            return null;
        }

        private bool RayContains(uint id)
        {
            return RayFind(id) != null;
        }

        /// <summary>
        /// Keeps the Selected rays for which condition(ray, value) holds; the new list's Add drops
        /// any repeated Id.
        /// </summary>
        public RayList GetSelectionIf(Func<Ray, double, bool> condition, double value = 0.0)
        {
            RayList newRL = new RayList();
            for (int i = 0; i < Count; i++)
                if (condition(this[i], value) && this[i].Selected)
                    newRL.Add(this[i]);
            return newRL;
        }

        /// <summary>
        /// Same as GetSelectionIf, except it keeps the Selected rays that fail the condition.
        /// </summary>
        public RayList GetSelectionUnless(Func<Ray, double, bool> condition, double value = 0.0)
        {
            RayList newRL = new RayList();
            for (int i = 0; i < Count; i++)
                if (!condition(this[i], value) && this[i].Selected)
                    newRL.Add(this[i]);
            return newRL;
        }

        public RayList AddSelectionIf(RayList rs, Func<Ray, double, bool> condition, double value = 0.0)
        {
            // Starts from a copy of rs through the collection constructor, so the rays of rs are
            // not counted in newRL's totalFlux.
            RayList newRL = new RayList(rs);
            for (int i = 0; i < Count; i++)
                if (condition(this[i], value) && this[i].Selected && !rs.RayContains(this[i].Id))
                    newRL.Add(this[i]);
            return newRL;
        }

        public RayList AddSelectionUnless(RayList rs, Func<Ray, double, bool> condition, double value = 0.0)
        {
            // Same as AddSelectionIf, except that rays failing the condition are added.
            RayList newRL = new RayList(rs);
            for (int i = 0; i < Count; i++)
                if (!condition(this[i], value) && this[i].Selected && !rs.RayContains(this[i].Id))
                    newRL.Add(this[i]);
            return newRL;
        }

        /// <summary>
        /// Returns the Selected rays that fail the condition, the same result as
        /// GetSelectionUnless; this list itself is not changed.
        /// </summary>
        public RayList RemoveSelectionIf(Func<Ray, double, bool> condition, double value = 0.0)
        {
            RayList newRL = new RayList();
            for (int i = 0; i < Count; i++)
                if (!condition(this[i], value) && this[i].Selected)
                    newRL.Add(this[i]);
            return newRL;
        }

        /// <summary>
        /// Returns the Selected rays that meet the condition, the same result as GetSelectionIf.
        /// </summary>
        public RayList RemoveSelectionUnless(Func<Ray, double, bool> condition, double value = 0.0)
        {
            RayList newRL = new RayList();
            for (int i = 0; i < Count; i++)
                if (condition(this[i], value) && this[i].Selected)
                    newRL.Add(this[i]);
            return newRL;
        }
    }
}
