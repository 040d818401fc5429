using System.Xml.Serialization;
using RalmeNo;

namespace JalsaTro
{
    // note: Si vous modifiez le nom de classe "AutoConvertArgs", 
    // vous devez également mettre à jour l'attribut 'XmlRoot' et le fichier de configuration.
    // note: if you change the class named here "AutoConvertArgs", you
    // also need to update the 'XmlRoot' attribute and the configuration file.

    [System.Serializable]
    [XmlRoot("Job",Namespace = "", IsNullable = false)]
    public class AutoConvertArguments
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to read a Job back.
        /// </summary>
        public AutoConvertArguments()
        {
            
        }

        /// <summary>
        /// Null arguments are stored as given, without a check.
        /// </summary>
        public  AutoConvertArguments(string FileName, FX64AutoConverterSettings Settings)
        {
            _fileName = FileName;
            _settings = Settings;
        }

        private string _fileName;
        /// <summary>
        /// An unnamed XmlElement takes the property name, so renaming FileName or Settings changes
        /// the stored XML.
        /// </summary>
        [XmlElement()]
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private FX64AutoConverterSettings _settings;
        [XmlElement()]
        public FX64AutoConverterSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
    }
}
