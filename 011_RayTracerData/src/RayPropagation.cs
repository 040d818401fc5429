/*
 * Declares the moves, rotations and direction changes for rays; RayList applies each one to every
 * ray it holds.
 */
using RTMath;

namespace RayTracerData
{
    public interface RayPropagation
    {
        void ReverseDir();
        void Shift(Vector by);
        void ShiftTo(Vector to);
        void Aim(Vector newDirection);
        void Rotate(Coordinate c, double angle);
        void RotateX(double angle);
        void RotateY(double angle);
        void RotateZ(double angle);
    }
}
