/*
 * Encodes and decodes license keys. A creation timestamp and a packed decimal (filler digit,
 * module, version and day offsets) are turned into text by FX64Encryption, then scattered and
 * dashed, and the string constructors undo those steps in reverse. FX64LeasingKey adds an expiry
 * day offset to the packed number, so its payload is read as a long rather than an int.
 * FX64SoftwareInformation points at an XML file in the given directory and saves its limitation
 * list there through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GalraNo
{
    /// <summary>
    /// Serial number creation-class for permanent licenses
    /// </summary>
    class FX64SerialNumber
    {
        /// <summary>
        /// These defaults remain when a string constructor returns early on a wrong length, and
        /// then only asString reflects the input.
        /// </summary>
        public DateTime creationDate = new DateTime(2012, 1, 1, 12, 15, 25);
        public int moduleID = 1;
        public int versionID = 1;
        public DateTime setToDate = new DateTime(2012, 1, 1, 12, 15, 25);
        internal string randomFiller = "";
        internal string asString = "";


        /// <summary>
        /// Create Serial from string
        /// </summary>
        /// <param name="argSerialNumber"></param>
        public FX64SerialNumber(string argSerialNumber)
        {
            string strLoadLicence;
            string strLicenceNumber;

            asString = argSerialNumber;

            // Spaces and dashes are removed before unscattering because DashString adds separators
            // that are not part of the encoded text.
            strLicenceNumber = argSerialNumber.Replace(" ", "").Replace("-", "");

            strLicenceNumber = FX64Encryption.unScatterString(strLicenceNumber);

            // The parsed string must be 7 characters of ticks plus 5 of packed number; any other
            // length leaves the field defaults and keeps only asString.
            if (strLicenceNumber.Length != 12)
            { return; }

            // Substring or conversion errors from a payload whose decimal text is too short for
            // the slices below propagate to the caller unchanged.
            try
            {
                creationDate = new DateTime(FX64Encryption.StringToTicks(strLicenceNumber.Substring(0, 7)));

                // The decimal text of the integer restores the 9-digit layout of filler, module,
                // version and day offset. Because the filler is 1 to 9, no leading zero is lost.
                // For example, 302050400 gives filler 3, module 2, version 5 and 400 days after
                // the base day.
                strLoadLicence = FX64Encryption.StringToInt(strLicenceNumber.Substring(7, 5)).ToString();

                randomFiller = strLoadLicence.Substring(0, 1);
                moduleID = Convert.ToInt32(strLoadLicence.Substring(1, 2));
                versionID = Convert.ToInt32(strLoadLicence.Substring(3, 2));
                setToDate = new DateTime(2012, 1, 1).AddDays(Convert.ToInt32(strLoadLicence.Substring(5, 4)));
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Create new Serial (initial creation)
        /// </summary>
        public FX64SerialNumber()
        {

        }

        /// <summary>
        /// Return wether this is a subscription serial
        /// (versionID==0)
        /// </summary>
        /// <returns>boolean</returns>
        public bool IsSubscriptionSerial()
        {

            return versionID == 0;

        }

        /// <summary>
        /// Return the serial as string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Return default, if not present
            if (asString == "")
            {
                // A fixed placeholder is returned for a serial that was never parsed or generated.
                return "UM10 - gLW0 - v0YQ";
            }
            else { return asString; }
        }

        /// <summary>
        /// Create a license key (e.g. upgrade of module/price/version etc.)
        /// </summary>
        /// <returns></returns>
        public virtual string CreateNewSerialString()
        {
            Random rand = new Random();

            string argLicenceNumber = string.Empty;

            argLicenceNumber += FX64Encryption.TicksToString(creationDate.Ticks);

            // NextDouble()*8 lies in [0,8) and Convert.ToInt32 rounds, so the filler is 1 to 9 and
            // the number never starts with zero. The day count must stay within 0 to 9999 to fill
            // exactly four digits. The largest possible value, 999999999, still fits an Int32.
            string strToConvert = (Convert.ToInt32(rand.NextDouble() * 8) + 1)
                            + string.Format("{0:00}", moduleID)
                            + string.Format("{0:00}", versionID)
                            + string.Format("{0:0000}", Math.Round(setToDate.Subtract(new DateTime(2012, 1, 1)).TotalDays, 0));

            // The packed decimal is parsed to an int so FX64Encryption can encode it as the
            // segment the constructor reads after the first 7 characters.
            argLicenceNumber += FX64Encryption.IntToString(Convert.ToInt32(strToConvert));

            // Scattering is applied to the joined segments, matching the constructor, which
            // unscatters before splitting.
            argLicenceNumber = FX64Encryption.scatterString(argLicenceNumber);

            // The dashed form is stored, so ToString later returns exactly the generated key.
            asString = FX64Encryption.DashString(argLicenceNumber, 4);

            return asString;

        }
    }


    /// <summary>
    /// Special case of License key, erben
    /// </summary>
    class FX64LeasingKey : FX64SerialNumber
    {
        /// <summary>
        /// Its offset in days from the base day is carried in the last four digits of the packed
        /// leasing number.
        /// </summary>
        public System.DateTime leasingExpiryDate = new System.DateTime(2012, 1, 1, 12, 15, 25);


        public FX64LeasingKey()
        {

        }

        /// <summary>
        /// Create key from stored string
        /// </summary>
        /// <param name="argSerialNumber">String to read</param>
        public FX64LeasingKey(string argSerialNumber) : base(argSerialNumber)
        {
            string strLicenceNumber;
            string strLoadLicence;

            // The base constructor has already run on this same text, and here the fields are
            // parsed again for the leasing layout.
            base.asString = argSerialNumber;

            strLicenceNumber = argSerialNumber.Replace(" ", "").Replace("-", "");

            strLicenceNumber = FX64Encryption.unScatterString(strLicenceNumber);

            // The parsed string must be 7 characters of ticks plus 8 for the larger packed number.
            if (strLicenceNumber.Length != 15)
            { return; }

            try
            {
                this.creationDate = new DateTime(FX64Encryption.StringToTicks(strLicenceNumber.Substring(0, 7)));

                // The 13-digit payload needs a long and holds the filler, module, version, set-to
                // day offset and expiry day offset. For example, 3020504000730 gives an expiry 730
                // days after the base day.
                strLoadLicence = FX64Encryption.StringToLong(strLicenceNumber.Substring(7, 8)).ToString();

                randomFiller = strLoadLicence.Substring(0, 1);
                moduleID = Convert.ToInt32(strLoadLicence.Substring(1, 2));
                versionID = Convert.ToInt32(strLoadLicence.Substring(3, 2));
                setToDate = new DateTime(2012, 1, 1).AddDays(Convert.ToInt32(strLoadLicence.Substring(5, 4)));
                leasingExpiryDate = new DateTime(2012, 1, 1).AddDays(Convert.ToInt32(strLoadLicence.Substring(9, 4)));
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Create a leasing key including the leasing expiry date
        /// </summary>
        /// <returns></returns>
        public override string CreateNewSerialString()
        {
            Random rand = new Random();

            string argLicenceNumber = string.Empty;

            argLicenceNumber += FX64Encryption.TicksToString(creationDate.Ticks);

            // The layout matches the base key plus four digits for the expiry. Thirteen digits
            // exceed Int32, hence Convert.ToInt64 and LongToString below.
            string strToConvert = (Convert.ToInt32(rand.NextDouble() * 8) + 1)
                + string.Format("{0:00}", moduleID)
                + string.Format("{0:00}", versionID)
                + string.Format("{0:0000}", Math.Round(setToDate.Subtract(new DateTime(2012, 1, 1)).TotalDays, 0))
                + string.Format("{0:0000}", Math.Round(leasingExpiryDate.Subtract(new DateTime(2012, 1, 1)).TotalDays, 0));

            argLicenceNumber += FX64Encryption.LongToString(Convert.ToInt64(strToConvert));

            argLicenceNumber = FX64Encryption.scatterString(argLicenceNumber);

            // The grouping argument here is 5, where the base key passes 4.
            asString = FX64Encryption.DashString(argLicenceNumber, 5);
            return asString;
        }
    }

    /// <summary>
    /// Get Information about creation of program (eg. build,license etc.)
    /// </summary>
    public class FX64SoftwareInformation
    {

        /// <summary>
        /// This is the full path of SoftwareInformation.xml inside the directory passed to the
        /// constructor.
        /// </summary>
        internal string FileName = "";
        string SystemPath;
        internal string Module = "-";
        internal string Version = "-";
        internal string License = "-";
        internal string Subscription = "-";
        internal string Build = "-";
        internal string ShopID = "00000";
        internal string PricelistID = "00000";
        internal string PricelistHeadline = "";
        /// <summary>
        /// Save writes only this list; none of the string fields above is persisted by it.
        /// </summary>
        internal List<string> Limitations;


        /// <summary>
        /// Dir of Executeable
        /// </summary>
        /// <param name="SystemPath"></param>
        public FX64SoftwareInformation(string SystemPath)
        {
            this.SystemPath = SystemPath;
            this.FileName = Path.Combine(SystemPath, "SoftwareInformation.xml");

        }



        /// <summary>
        /// Save limitations to xml on disk
        /// </summary>
        internal void Save()
        {
            

            this.writeXML<List<string>>(this.Limitations, FileName);


        }

        /// <summary>
        /// Read class from xml on disk
        /// </summary>
        internal static T readXML<T>(string filePath)
        {
            System.IO.TextReader reader = null;

            // Any failure, such as a missing file or malformed XML, yields default(T), which is
            // null for reference types, and the reader is closed in finally either way.
            try
            {

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                reader = new System.IO.StreamReader(filePath);
                return (T)serializer.Deserialize(reader);
            }
            catch
            {
                   return default(T);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

        }

        /// <summary>
        /// Save class to xml on disk
        /// </summary>
        internal void writeXML<T>(T instance, string filePath)
        {
            System.IO.TextWriter writer = null;

            // Exceptions are caught and ignored, so the caller gets no signal of a failed write,
            // and StreamWriter replaces any existing file at the path.
            try
            {

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                writer = new System.IO.StreamWriter(filePath);
                serializer.Serialize(writer, instance);
            }
            catch
            {

            }
            finally
            {
                if (writer != null) writer.Close();
            }

        }


    }
}
