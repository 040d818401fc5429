/*
 * Asks a web time-zone service for the zone at a latitude and longitude and turns its XML reply
 * into objects. FindTimeZoneAtLocation builds the query from the two coordinate strings, sends it,
 * and deserializes the response stream into a geonames root that holds one timezone. Any failure
 * along the way yields null. geonames and timezone mirror the reply's element names so
 * XmlSerializer can map them, and their field defaults remain wherever an element is absent from
 * the reply.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace ralneDex.Classes
{
    public class FX64_TimeZone
    {
        public static geonames FindTimeZoneAtLocation(string lat, string lng)
        {
            // Commas become points, so a coordinate written with a comma decimal separator, such
            // as 47,5, is sent as 47.5.
            lat = lat.Replace(",", ".");
            lng = lng.Replace(",", ".");

            string url = "http://api.geonames.org/timezone?lat=" + lat + "&lng=" + lng + "&username=YOUR_GEONAMES_USERNAME";

            geonames timezone = null;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.KeepAlive = false;
                request.ContentType = "application/x-www-form-urlencoded";
                // Timeout is in milliseconds, so the request gives up after 30 seconds.
                request.Timeout = 30000;

                HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse();
                Stream stream = httpWebResponse.GetResponseStream();

                var reader = new StreamReader(stream);

                var serializer = new XmlSerializer(typeof(geonames));
                // The reply's root element must be named geonames for this to succeed; otherwise
                // Deserialize throws and the catch returns null.
                geonames response = (geonames)serializer.Deserialize(reader);

                reader.Close();

                timezone = response;
            }
            catch (Exception)
            {
                // Network, HTTP and XML errors all end here, so callers must treat null as no
                // answer.
                timezone = null;
            }

            return timezone;
        }
    }

    public class geonames
    {
        private timezone _timezone = new timezone();
        public timezone timezone { get { return _timezone; } set { _timezone = value; } }
    }

    public class timezone
    {
        private string _countryCode = "";
        private string _countryName = "";
        private double _lat;
        private double _lng;
        private string _timezoneId = "";
        private double _dstOffset;
        private double _gmtOffset;
        private double _rawOffset;
        /// <summary>
        /// Times are kept as text; until the reply sets them, they hold DateTime.MinValue formatted
        /// with the current culture.
        /// </summary>
        private string _time = DateTime.MinValue.ToString();
        private string _sunrise = DateTime.MinValue.ToString();
        private string _sunset = DateTime.MinValue.ToString();

        public string countryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }
        public string countryName
        {
            get { return _countryName; }
            set { _countryName = value; }
        }
        public double lat
        {
            get { return _lat; }
            set { _lat = value; }
        }
        public double lng
        {
            get { return _lng; }
            set { _lng = value; }
        }
        public string timezoneId
        {
            get { return _timezoneId; }
            set { _timezoneId = value; }
        }
        public double dstOffset
        {
            get { return _dstOffset; }
            set { _dstOffset = value; }
        }
        public double gmtOffset
        {
            get { return _gmtOffset; }
            set { _gmtOffset = value; }
        }
        public double rawOffset
        {
            get { return _rawOffset; }
            set { _rawOffset = value; }
        }

        public string time
        {
            get { return _time; }
            set { _time = value; }
        }
        public string sunrise
        {
            get { return _sunrise; }
            set { _sunrise = value; }
        }

        public string sunset
        {
            get { return _sunset; }
            set { _sunset = value; }
        }
    }
}
