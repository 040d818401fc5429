/*
 * Derives two candidate sets of X, Y and Z rotation angles from an Inventor Matrix. The
 * constructor stores the matrix and the degree flag, then calls CalculateAngles, which fills all
 * six properties once. GetValue then converts each angle to degrees when the flag asks for it.
 * Later changes to the matrix do not update the properties.
 */
using System;
using Inventor;

namespace ralneDex.Controls
{
    #region Euler Angles

    public class EulerAngles
    {
        /// <summary>
        /// Angle X1
        /// </summary>
        public double X1 { get; set; }

        /// <summary>
        /// Angle Y1
        /// </summary>
        public double Y1 { get; set; }

        /// <summary>
        /// Angle Z1
        /// </summary>
        public double Z1 { get; set; }

        /// <summary>
        /// Angle X2
        /// </summary>
        public double X2 { get; set; }

        /// <summary>
        /// Angle Y2
        /// </summary>
        public double Y2 { get; set; }

        /// <summary>
        /// Angle Z2
        /// </summary>
        public double Z2 { get; set; }

        private Matrix _matrix = null;
        private bool _returnDegrees = false;
        public EulerAngles(Matrix argMatrix, bool argReturnDegrees)
        {
            _matrix = argMatrix;
            _returnDegrees = argReturnDegrees;
            CalculateAngles();
        }
        private void CalculateAngles()
        {
            // Away from ±1, Y has two solutions. For Cell[3,1] = 0.5, Y1 = -asin(0.5) = -π/6 and
            // Y2 = π - Y1 = 7π/6, and Y2 is not wrapped back into range. Because cos(Y2) =
            // -cos(Y1), X2 and Z2 come from the same cells with both arguments' signs flipped.
            if (_matrix.Cell[3, 1].Round(8) != 1 && _matrix.Cell[3, 1].Round(8) != -1)
            {
                Y1 = -Math.Asin(_matrix.Cell[3, 1]);
                X1 = Math.Atan2(_matrix.Cell[3, 2] / Math.Cos(Y1), _matrix.Cell[3, 3] / Math.Cos(Y1));
                Y2 = Math.PI - Y1;
                X2 = Math.Atan2(_matrix.Cell[3, 2] / Math.Cos(Y2), _matrix.Cell[3, 3] / Math.Cos(Y2));
                Z1 = Math.Atan2(_matrix.Cell[2, 1] / Math.Cos(Y1), _matrix.Cell[1, 1] / Math.Cos(Y1));
                Z2 = Math.Atan2(_matrix.Cell[2, 1] / Math.Cos(Y2), _matrix.Cell[1, 1] / Math.Cos(Y2));
            }
            else
            {
                // When Cell[3,1] rounds to ±1, cos(Y) is near 0 and the divisions above cannot be
                // used. Z1 is fixed at 0 and X1 is read straight from Cell[1,2] and Cell[1,3]. X2,
                // Y2 and Z2 stay 0 on this path.
                Z1 = 0;
                X1 = Math.Atan2(_matrix.Cell[1, 2], _matrix.Cell[1, 3]);
                if (_matrix.Cell[3, 1].Round(8) == -1)
                {
                    Y1 = Math.PI / 2;
                }
                else
                {
                    Y1 = -Math.PI / 2;
                }
            }
            // The branches above work only in radians; conversion happens here, once per value.
            X1 = GetValue(X1);
            Y1 = GetValue(Y1);
            Z1 = GetValue(Z1);
            X2 = GetValue(X2);
            Y2 = GetValue(Y2);
            Z2 = GetValue(Z2);
        }
        private double GetValue(double argValue)
        {
            if (_returnDegrees)
            {
                return (argValue * 180) / Math.PI;
            }
            else
            {
                return argValue;
            }
        }
    }

    #endregion

}
