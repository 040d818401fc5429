namespace RayTracerDataModel
{
  /**
   * The output types of a detector.
   */
  public enum DetectorOutput
  {
    /**
     * The the detector returns the flux.
     */
    doFlux = 0,
    /**
     * The detector returns the spot diagram.
     */
    doSpot = 1,
    /**
     * The detector returns the wavelength.
     */
    doWavelength = 2,
    /**
     * The detector returns the irradiance in the x-y-plane.
     */
    doIrradiance_XY = 3,
    /**
     * The detector returns the irradiance in the a-b-plane.
     */
    doIrradiance_AB = 4
  }

  /**
   * Detector Input Types.
   */
  public enum DetectorInput
  {
    /**
     * The ray position of the incident ray shall be described in the x-y-global coordinates of the detector surface.
     */
    diPosition = 0,
    /**
     * The ray direction of the incident ray will be written to the detector. No ray is propagated and no receive function is called. 
     * The function just described what is happening if the detector receives a ray.
     */
    diDirection = 1
  }

  /**
   * This enumeration indicates which rays will be counted as rays that encountered this detector.
   */
  public enum DetectOnly
  {
    /**
     * Assert: nothing no ray will be counted
     */
    doNothing = 0,
    /**
     * Only absorbed rays will be counted.
     */
    doAbsorbed = 1,
    /**
     * All rays that encounter this detector will be counted.
     */
    doAll = 2
  }
}
