/*
 * Holds a form's name, position and size as plain read-write values. The defaults are "NewForm",
 * position 0,0 and a size of 480 by 320. The named constructor replaces only the name.
 */
namespace ralneDex.Controls
{

    #region LocationSettings
    public class LocationSettings
    {
        private string _formName = "NewForm";
        private int _locationY = 0;
        private int _locationX = 0;
        private int _width = 480;
        private int _height = 320;
        public LocationSettings()
        {

        }
        public LocationSettings(string argFormName)
        {
            // The name is stored as given, with no check for null or empty.
            _formName = argFormName;
        }
        public int LocationX
        {
            get { return _locationX; }
            set { _locationX = value; }
        }
        public int LocationY
        {
            get { return _locationY; }
            set { _locationY = value; }
        }
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public string FormName
        {
            get { return _formName; }
            set { _formName = value; }
        }
    }
    #endregion

}
