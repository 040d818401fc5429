/*
 * Holds the embedded RSA public key in .NET XML key format and the three phases a trial can be in.
 */
namespace TORDARIX.Trial;

internal static class TrialKeys
{
    /// <summary>
    /// Only the modulus and exponent are present, so this key can verify signatures but not create
    /// them.
    /// </summary>
    public const string PublicKeyXml = "<RSAKeyValue><Modulus>zrG1AEz9bufppkGGIJe3wAzfQxipEANCRJN7RGIDDSoIgVKaS2m+Ahzq5FL30S5hxyY7o1dblUuegV+a/RXY+Z2/l9fQrLm/23F7UJ8XUKogk/a3GPUjnKSJeOhwTOWPpYmbBtzKeOQllEklWdsjvZ3F3NsMJk0tfI2A6uORpmaPghkFib1FSUVstwfHgF8+5FXBmBQ5eFbl1PYqH/D7GpRbXaDrMpIHyYY9FZ3ArAmXFk1op4L+93eD0li3W4jH1FNv9vm+8dgP0jpJWyIuu/i0VoPhPA3lRC20vKx0u8lx4JEdSdOZgxFSvVSpbNSfQhB1C6WPpW7ft2G1RHTkMQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
}

internal enum TrialPhase { Running, Grace, Expired }
