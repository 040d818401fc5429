/*
 * Holds OpenCL C kernels that turn one detector's accumulated data into a 24-bit picture, plus a
 * greyscale blur. The source is joined into SourcesOpenCL.Program after the prefix, which supplies
 * the NormalizeParamId_* defines that NPARAM reads. The colour picture needs two launches in
 * order: Pixel_GetSpectralData writes each pixel's normalised colour into the image buffer, then
 * one Adjust kernel reads that colour back and scales it. Between the two passes the colour is
 * held only as 8-bit bytes, so it is quantised before it is scaled.
 */
namespace HoneyBadger
{
    public static partial class SourcesOpenCL
    {
        /// <summary>
        /// Each kernel handles pixel Offset + global id and writes bytes as value*255 + 0.5,
        /// truncated, so 0.5 becomes 128. Ratio gives 0 when MaxFluxValue is 0 or negative. In the
        /// heat map, v = 0 gives (r, g, b) = (0, 0, 0.5) and v = 0.5 gives (0.5, 1, 0.5) after
        /// clamping. In ShiftToWhite, flux at 1.5 times the maximum moves the colour halfway to
        /// white. In gaussian_blur, maskSize 1 reads a 3x3 mask at index a + 1 + (b + 1) * 3, and
        /// neighbours past the edge use the nearest edge pixel.
        /// </summary>
        private const string DetectorPictures = @"
// ---------------------------------------------------------------------------------------------
// Detector pictures. One work item per pixel of one detector; NormalizeParamId_Offset is the
// detector's first pixel in the shared buffers. Pixels are written as 24-bit B, G, R.
// ---------------------------------------------------------------------------------------------
#define NPARAM(name) (normalizeParams[NormalizeParamId_##name])

inline size_t PixelIndex(__global const real* normalizeParams)
{
    return (size_t)NPARAM(Offset) + get_global_id(0);
}

inline real Ratio(real value, real max)
{
    return max > R(0) ? clamp(value / max, R(0), R(1)) : R(0);
}

inline void WritePixel(__global uchar* image, size_t p, real r, real g, real b)
{
    image[3 * p] = (uchar)(clamp(b, R(0), R(1)) * R(255) + R(0.5));
    image[3 * p + 1] = (uchar)(clamp(g, R(0), R(1)) * R(255) + R(0.5));
    image[3 * p + 2] = (uchar)(clamp(r, R(0), R(1)) * R(255) + R(0.5));
}

inline vec3 ReadPixel(__global const uchar* image, size_t p)
{
    return (vec3)((real)image[3 * p + 2], (real)image[3 * p + 1], (real)image[3 * p]) / R(255);
}

// Flux scaled by MaxFluxValue as a heat map (blue - cyan - yellow - red).
__kernel void Pixel_NormalizeHeatMap(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real v = Ratio(detectorData[p * PIXEL_SIZE + PIXEL_FLUX], NPARAM(MaxFluxValue));
    WritePixel(image, p, R(1.5) - fabs(R(4) * v - R(3)), R(1.5) - fabs(R(4) * v - R(2)), R(1.5) - fabs(R(4) * v - R(1)));
}

// Flux scaled by MaxFluxValue as grey.
__kernel void Pixel_GrayScaleHeatMap(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real v = Ratio(detectorData[p * PIXEL_SIZE + PIXEL_FLUX], NPARAM(MaxFluxValue));
    WritePixel(image, p, v, v, v);
}

// Luminous flux scaled by MaxFluxValue (the host passes the lumen maximum there) as grey.
__kernel void Pixel_LumensGrayScale(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real v = Ratio(detectorData[p * PIXEL_SIZE + PIXEL_LUMENS], NPARAM(MaxFluxValue));
    WritePixel(image, p, v, v, v);
}

// First pass of the colour picture: the pixel's colour at full brightness.
__kernel void Pixel_GetSpectralData(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    __global const real* px = detectorData + p * PIXEL_SIZE;
    vec3 c = fmax((vec3)(px[PIXEL_RED], px[PIXEL_GREEN], px[PIXEL_BLUE]), (vec3)(R(0), R(0), R(0)));
    real m = fmax(c.x, fmax(c.y, c.z));
    if (m > R(0)) c /= m;
    WritePixel(image, p, c.x, c.y, c.z);
}

// Second pass: brightness by flux / MaxFluxValue.
__kernel void Pixel_AdjustDetectorData(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real s = Ratio(detectorData[p * PIXEL_SIZE + PIXEL_FLUX], NPARAM(MaxFluxValue));
    vec3 c = ReadPixel(image, p) * s;
    WritePixel(image, p, c.x, c.y, c.z);
}

// Second pass: like Pixel_AdjustDetectorData, but light beyond MaxFluxValue turns the colour
// towards white (fully white at twice the maximum).
__kernel void Pixel_AdjustDetectorData_ShiftToWhite(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real max = NPARAM(MaxFluxValue);
    real s = max > R(0) ? detectorData[p * PIXEL_SIZE + PIXEL_FLUX] / max : R(0);
    vec3 c = ReadPixel(image, p);
    if (s <= R(1)) c *= fmax(s, R(0));
    else c += ((vec3)(R(1), R(1), R(1)) - c) * fmin(s - R(1), R(1));
    WritePixel(image, p, c.x, c.y, c.z);
}

// Second pass: brightness by flux / MaxFluxValue times ScaleValue.
__kernel void Pixel_AdjustDetectorData_Scale(__global const real* detectorData, __global uchar* image, __global const real* normalizeParams)
{
    size_t p = PixelIndex(normalizeParams);
    real max = NPARAM(MaxFluxValue);
    real s = max > R(0) ? fmax(detectorData[p * PIXEL_SIZE + PIXEL_FLUX] / max, R(0)) * NPARAM(ScaleValue) : R(0);
    vec3 c = ReadPixel(image, p) * s;
    WritePixel(image, p, c.x, c.y, c.z);
}

// Grey value (mean of R, G, B) blurred with the (2 maskSize + 1)^2 mask. The picture comes as
// CLCalc.Program.Image2D holds it: 4 bytes (R, G, B, A) per pixel, row by row; global size is
// height by width, edges repeat.
__kernel void gaussian_blur(__global const uchar4* image, __global const float* mask, __global float* blurred, __global const int* maskSize)
{
    int y = get_global_id(0), x = get_global_id(1);
    int height = get_global_size(0), width = get_global_size(1);
    int m = maskSize[0];
    float sum = 0.0f;
    for (int b = -m; b <= m; b++)
        for (int a = -m; a <= m; a++)
        {
            uchar4 c = image[clamp(x + a, 0, width - 1) + clamp(y + b, 0, height - 1) * width];
            sum += mask[a + m + (b + m) * (2 * m + 1)] * ((float)c.x + (float)c.y + (float)c.z) / (3.0f * 255.0f);
        }
    blurred[x + y * width] = sum;
}
";
    }
}
