/*
 * Holds five values as a plain mutable record: a status string, two double offsets and two more
 * strings, each read and written through a property that passes straight to its backing field with
 * no checks.
 */
using System;

namespace ralneDex.Classes
{
    /// <summary>
    /// The attribute marks the type for runtime serialization, which works on the private fields
    /// rather than the properties.
    /// </summary>
    [Serializable]
    public class TimeZoneResponse
    {
        private string _status;
        private double _raw_offset;
        private double _dst_offset;
        private string _time_zone_id;
        private string _time_zone_name;
        /// <summary>
        /// Leaves every field at its default, so unset strings stay null and unset offsets are
        /// zero.
        /// </summary>
        public TimeZoneResponse()
        {
        }

        public string status {
            get {
                return this._status;
            }
            set {
                this._status = value;
            }
        }
        /// <summary>
        /// Any double is stored unchanged, including negative values and NaN, and nothing ties it
        /// to dst_offset.
        /// </summary>
        public double raw_offset {
            get {
                return this._raw_offset;
            }
            set {
                this._raw_offset = value;
            }
        }
        public double dst_offset {
            get {
                return this._dst_offset;
            }
            set {
                this._dst_offset = value;
            }
        }
        public string time_zone_id {
            get {
                return this._time_zone_id;
            }
            set {
                this._time_zone_id = value;
            }
        }
        public string time_zone_name {
            get {
                return this._time_zone_name;
            }
            set {
                this._time_zone_name = value;
            }
        }
    }
}
