/*
 * Detector collects rays and turns the selected ones into a PointPropertyContainer. Each point
 * pairs an input vector (position, direction, or angles derived from direction) with one number
 * per requested output. An optional Affine maps each ray through its inverse before the input
 * vector is read. AddReference and RemoveReference track a single owner id, where -1 means
 * unowned.
 */
using System;
using RTMath;

namespace RayTracerData {
    public class Detector {

        private RayList detectedRays;
        private int id = (-1);

        public Detector() {
            detectedRays = new RayList();
            id = (-1);
        }

        public int Id { get { return id; } }

        public RayList DetectedRays { get { return detectedRays; } }

        public void AddRay(Ray incidentRay) {
            detectedRays.Add(incidentRay);
        }

        public PointPropertyContainer GeneratePointContainer (DetectorInput input, DetectorOutput output, Affine affine = null) {
            return GeneratePointContainer(input, new DetectorOutput[] { output }, 1, affine);
        }

        public PointPropertyContainer GeneratePointContainer (DetectorInput input, DetectorOutput[] output, int propertiesCount, Affine affine = null) {
            // The property count is capped by the output array length, so output[j] stays in
            // range; for example, propertiesCount 5 with 2 outputs gives 2 properties.
            PointPropertyContainer container = new PointPropertyContainer(Math.Min(propertiesCount, output.Length));
            for (int i = 0; i < detectedRays.Count; i++) {
                // Rays with Selected false contribute no point.
                if (!detectedRays[i].Selected)
                    continue;
                Vector vInput = new Vector();
                double[] vOutput = new double[container.PropertiesCount];
                Ray ray;
                if (affine == null)
                    ray = detectedRays[i];
                else
                    ray = detectedRays[i].TransformInverse(affine);
                switch (input) {
                    case DetectorInput.diPosition:
                        vInput.Set(ray.Position);
                        break;
                    case DetectorInput.diIncidentDirection:
                        vInput.Set(ray.Direction);
                        break;
                    case DetectorInput.diIncidentHVAngles:
                        // X and Y pass through Asin, while Z stays a raw component; direction
                        // (0.5, 0, 0.866) gives (π/6, 0, 0.866).
                        vInput.Set(new RTMath.Vector(Math.Asin(ray.Direction.X), Math.Asin(ray.Direction.Y), ray.Direction.Z));
                        break;
                    case DetectorInput.diIncidentSphericalAngles:
                        Vector sphIV = Spherical.SphericalVector(ray.Direction, Spherical.Convention.sphZDefault);
                        // The spherical components are stored in reverse order.
                        vInput.Set(sphIV.Z, sphIV.Y, sphIV.X);
                        break;
                }
                for (int j = 0; j < container.PropertiesCount; j++) {
                    // Outputs read detectedRays[i], not the transformed ray, so the direction
                    // outputs stay in the untransformed frame even when affine is given.
                    switch (output[j]) {
                        case DetectorOutput.doFlux:
                            vOutput[j] = detectedRays[i].Flux;
                            break;
                        case DetectorOutput.doSpot:
                            vOutput[j] = 1.0;
                            break;
                        case DetectorOutput.doWavelength:
                            vOutput[j] = detectedRays[i].Wavelength;
                            break;
                        case DetectorOutput.doPOId:
                            vOutput[j] = detectedRays[i].ObjectId;
                            break;
                        case DetectorOutput.doMediumId:
                            vOutput[j] = detectedRays[i].MediumId;
                            break;
                        case DetectorOutput.doLastTau:
                            vOutput[j] = detectedRays[i].LastTau;
                            break;
                        case DetectorOutput.doIncidentDirectionA:
                            vOutput[j] = detectedRays[i].Direction.X;
                            break;
                        case DetectorOutput.doIncidentDirectionB:
                            vOutput[j] = detectedRays[i].Direction.Y;
                            break;
                        case DetectorOutput.doIncidentDirectionC:
                            vOutput[j] = detectedRays[i].Direction.Z;
                            break;
                        // Any output kind not listed yields 0.0.
                        default:
                            vOutput[j] = 0.0;
                            break;
                    }
                }
                container.Add(new PointProperty(vInput, vOutput), true);
            }
            return container;
        }

        /// <summary>
        /// Only the first nonnegative id is adopted and later ids are ignored: AddReference(3) then
        /// AddReference(5) both return 3. Calling it unowned with a negative id returns -1.
        /// </summary>
        public int AddReference(int _id = -1) {
            if (id < 0 && _id < 0)
                return -1;

            if (id < 0) {
                id = _id;
            }
            return id;
        }

        /// <summary>
        /// The reference is released only when _id matches the current owner; otherwise the current
        /// id is returned unchanged.
        /// </summary>
        public int RemoveReference(int _id) {
            if (id == _id)
                id = (-1);
            return id;
        }

    }
}
