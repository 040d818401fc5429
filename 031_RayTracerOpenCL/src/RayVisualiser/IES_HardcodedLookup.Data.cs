using System;

namespace RayVisualiser
{
    /// <summary>
    /// Data half of the lookup: relative intensity per whole degree, 182 theta rows of 361 phi
    /// values. The table is that of a Lambertian emitter facing theta = 0: cos(theta) in the front
    /// half, nothing behind it, the same for every phi.
    /// </summary>
    static partial class IES_HardcodedLookup
    {
        static IES_HardcodedLookup()
        {
            lookup = new double[182 * 361];
            for (int theta = 0; theta < 182; theta++)
                for (int phi = 0; phi < 361; phi++)
                    lookup[theta * 361 + phi] = theta <= 90 ? Math.Cos(theta * Math.PI / 180) : 0;
        }
    }
}
