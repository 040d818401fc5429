using System.Collections.Generic;

namespace RayTracerDataModel {
  /// <summary>
  ///  Complex medium with refractive index and name (shortname + longname)
  /// </summary>
  public class ComplexMedium {
    public Medium M;
    public string LongName;
    public ComplexMedium(double n, double k, string shortName, string longName) {
      M = new Medium(n, k, shortName);
      LongName = longName;
    }
  }

  /// <summary>
  /// Library contains all complex media used in program
  /// Air/vacuum is stored as the first medium in the library {shortname = "air", longName = "Air/Vacuum"}
  /// </summary>
  public class MediaLibrary {
    // attributes ---------------
    // means complex media with refractive index and name (shortname + longname)
    List<ComplexMedium> complexMedia;
    /// <summary>
    /// Creates the library containing the air/vacuum medium
    /// </summary>
    public MediaLibrary() {
      // Index 0 is always air/vacuum with n=1, k=0.
      complexMedia = new List<ComplexMedium>(1);
      complexMedia.Add(new ComplexMedium(1, 0, "air", "Air/Vacuum"));
    }
    /// <summary>
    /// Adds the medium to the library of media
    /// </summary>
    /// <param name="n">refractive index</param>
    /// <param name="k">refractive index</param>
    /// <param name="shortName">short name of the medium</param>
    /// <param name="longName">long name of the medium</param>
    public void Add(double n, double k, string shortName, string longName) {
      // Duplicate short names are accepted; Get returns the first match.
      complexMedia.Add(new ComplexMedium(n, k, shortName, longName));
    }
    /// <summary>
    /// Count of the media stored in the library
    /// </summary>
    public int Count {
      get { return complexMedia.Count; }
    }
    /// <summary>
    /// Exports the library of media into list of media
    /// </summary>
    /// <param name="usedMedia"></param>
    public void Export(ref List<Medium> usedMedia) {
      // Appends to the caller's list in library order, so air comes first; existing entries are
      // kept.
      for(int i = 0; i < complexMedia.Count; i++) {
        usedMedia.Add(complexMedia[i].M);
      }
    }
    /// <summary>
    /// Returns medium stored in the library with the given shortname, returns NULL if it is not there
    /// </summary>
    /// <param name="shortName">short name of the medium</param>
    /// <returns></returns>
    public Medium Get(string shortName) {
      for(int i = 0; i < complexMedia.Count; i++) {
        if(complexMedia[i].M.ShortName == shortName) {
          return complexMedia[i].M;
        }
      }
      return null;
    }
  }
}
