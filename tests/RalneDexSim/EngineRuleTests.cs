using System;
using System.Collections.Generic;
using System.Reflection;
using OpticData;
using ralneDex;
using ralneDex.Controls;
using Xunit;

namespace Tests.RalneDexSim
{
    /// <summary>The optical rules the CPU simulation (FX64_LightSimClass) rests on.</summary>
    public class EngineRuleTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static double Angle(double[] a, double[] b) =>
            Math.Acos((a[0] * b[0] + a[1] * b[1] + a[2] * b[2]) / Math.Sqrt((a[0] * a[0] + a[1] * a[1] + a[2] * a[2]) * (b[0] * b[0] + b[1] * b[1] + b[2] * b[2])));

        // The ray comes down at the angle to the normal (which points along the ray) and crosses
        // from nFrom into nTo: sin t = sin i * nFrom / nTo, on the far side, bent in the same sense.
        [Theory]
        [InlineData(45, 1.0, 1.5)]
        [InlineData(30, 1.5, 1.0)]
        public void Refraction_FollowsSnell(double incidence, double nFrom, double nTo)
        {
            FX64_Utility.InvApp = Inventor.Application.Current;
            var sim = new FX64_LightSimClass(new List<FX64_ILightSource>(), new FX64_LightSimSettings());
            var ray = new FX64_LightRay { Vertices = new List<double[]> { new double[] { 0, 0, 0 } } };
            double i = incidence * Math.PI / 180;
            double[] normal = { 0, -1, 0 };
            object[] args = { new[] { Math.Sin(i), -Math.Cos(i), 0 }, ray, nTo, nFrom, normal, i, 0.0, null };
            typeof(FX64_LightSimClass).GetMethod("CalculateTransmissionVector", Any).Invoke(sim, args);
            var t = (double[])args[7];
            double expected = Math.Asin(Math.Sin(i) * nFrom / nTo);
            Assert.Equal(expected, (double)args[6], 9);
            Assert.Equal(expected, Angle(t, normal), 9);
            Assert.True(t[0] > 0);
        }

        // Fresnel reflectance of unpolarised light: 4 % at normal incidence into n 1.5, only the
        // s part at Brewster's angle, all of it at grazing incidence.
        [Theory]
        [InlineData(0, 0.04)]
        [InlineData(-1, 0.0)]
        [InlineData(89.999999, 1.0)]
        public void Fresnel_Reflectance(double incidence, double expected)
        {
            double i = incidence < 0 ? Math.Atan(1.5) : incidence * Math.PI / 180;
            double t = Math.Asin(Math.Sin(i) / 1.5);
            double r = FX64_Utility.GetReflectionCoefficient(1.0, 1.5, i, t);
            if (incidence < 0)
                expected = Math.Pow(Math.Sin(i - t) / Math.Sin(i + t), 2) / 2;
            Assert.Equal(expected, r, 5);
        }

        // A coating is looked up at each wavelength: stored values exactly, between two of them
        // linearly (R and A, T is the rest), outside the range the nearest stored value.
        [Theory]
        [InlineData(450, 15, 82)]
        [InlineData(400, 10, 88)]
        [InlineData(300, 10, 88)]
        [InlineData(700, 20, 76)]
        public void Coating_ValueAtWavelength(double wavelength, double reflection, double transmission)
        {
            var coating = new FX64_Coating("test", new List<FX64_CoatingItem> { new FX64_CoatingItem(400, 10, 2), new FX64_CoatingItem(500, 20, 4) });
            Assert.Equal(reflection, coating.GetValueAtWavelength(wavelength, FX64_Coating.QueryCoatingValueEnum.Reflection), 9);
            Assert.Equal(transmission, coating.GetValueAtWavelength(wavelength, FX64_Coating.QueryCoatingValueEnum.Transmission), 9);
        }

        // A grating's order table gives each order's share in percent, an order and its negative
        // alike; without a table the share follows the groove formula (all of it at alpha 0).
        [Fact]
        public void Grating_OrderIntensity()
        {
            MethodInfo intensity = typeof(FX64_LightSimClass).GetMethod("CalculateGratingIntensity", Any);
            var attributes = new FX64_LightSimClass.FaceOpticAttributes
            {
                DiffractionOrdersX = new List<DiffractionOrder> { new DiffractionOrder { Order = 0, Intensity = 40 }, new DiffractionOrder { Order = 1, Intensity = 30 } }
            };
            Assert.Equal(0.3, (double)intensity.Invoke(null, new object[] { 550e-9, 1e-6, 0.2, true, -1, attributes }), 9);
            Assert.Equal(0.4, (double)intensity.Invoke(null, new object[] { 550e-9, 1e-6, 0.2, true, 0, attributes }), 9);
            Assert.Equal(1.0, (double)intensity.Invoke(null, new object[] { 550e-9, 1e-6, 0.0, false, 1, attributes }), 9);
        }
        // Gaussian (laser) source rays stay inside the cone of the FWHM angle (20 degrees); a
        // ray's weight against the axis ray is 0.5 ^ ((angle / (FWHM / 2))^2).
        [Fact]
        public void SourceDirections_GaussianWeights()
        {
            double cos1 = Math.Cos(20 * Math.PI / 180), cos2 = cos1;
            var rng = new Random(3);
            double peak = (double)typeof(FX64_LightSourceCustom).GetMethod("GetFxGaussian", Any).Invoke(null, new object[] { 0.0, 20.0 });
            for (int n = 0; n < 2000; n++)
            {
                FX64_LightSourceCustom.GetVectorGaussian2DA(ref cos1, ref cos2, ref rng, out double[] d, out double weight);
                double angle = Math.Acos(d[2]) * 180 / Math.PI;
                Assert.InRange(angle, 0, 20.000001);
                Assert.Equal(Math.Pow(0.5, Math.Pow(angle / 10, 2)), weight / peak, 6);
            }
        }

        // Source directions over the full hemisphere: Lambertian rays (intensity by cos theta)
        // have a mean cos theta of 2/3, isotropic ones of 1/2.
        [Theory]
        [InlineData(true, 2.0 / 3)]
        [InlineData(false, 0.5)]
        public void SourceDirections_FollowTheirDistribution(bool lambertian, double meanCos)
        {
            double cosMax1 = 0, cosMax2 = 0, sum = 0;
            var rng = new Random(7);
            for (int n = 0; n < 20000; n++)
            {
                double[] d;
                if (lambertian) FX64_LightSourceCustom.GetVectorLambertian2DA(ref cosMax1, ref cosMax2, ref rng, out d);
                else FX64_LightSourceCustom.GetVectorIsotropic2DA(ref cosMax1, ref cosMax2, ref rng, out d);
                sum += d[2] / Math.Sqrt(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]);
            }
            Assert.Equal(meanCos, sum / 20000, 2);
        }

        // A stored vector (the sun vector) written under a culture with a decimal comma reads back
        // the same under another culture, also as an older document stored it ("0,5||").
        [Fact]
        public void StoredVector_ReadsBackUnderAnotherCulture()
        {
            var thread = System.Threading.Thread.CurrentThread;
            var saved = thread.CurrentCulture;
            try
            {
                thread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                string stored = FX64_LightSourceCustom.StringFromDoubleArray(new[] { 0.5, -1.25, 0 });
                thread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal(new[] { 0.5, -1.25, 0 }, FX64_LightSourceCustom.DoubleArrayFromString(stored));
                Assert.Equal(new[] { 0.5, -1.25, 0 }, FX64_LightSourceCustom.DoubleArrayFromString("0,5||-1,25||0||"));
            }
            finally { thread.CurrentCulture = saved; }
        }
    }
}
