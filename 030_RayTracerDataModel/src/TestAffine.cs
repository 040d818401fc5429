/*
 * Checks Affine transforms by hand: it applies rotations and shifts to vectors and prints the
 * original, the image and the inverse-transformed result for comparison. BackAndForth runs the
 * forward and inverse round trip. TestRotShift applies the same shift and rotation in both orders,
 * because the resulting images can differ. TestExt uses the RotateZ overload that takes an extra
 * vector and checks only the inverse mapping. Constructing the class runs both tests.
 */
using System;

namespace RayTracerDataModel
{
	class TestAffine
	{

		public static void Print(string s)
		{
			Console.WriteLine(s);
		}

		/// <summary>
		/// Converts degrees to radians; for example, 90 becomes π/2 ≈ 1.5708.
		/// </summary>
		public static double Radians(double x)
		{
			return x * Math.PI / 180.0;
		}

		/// <summary>
		/// If ApplyTransformationInverse truly undoes ApplyTransformation, v3 prints the same as v1
		/// up to floating-point rounding.
		/// </summary>
		public static void BackAndForth(Vector v1, Affine a, string s)
		{
			Vector v2 = a.ApplyTransformation(v1);
			Print("==================================");
			Print((s));
			Print("==================================");
			Print("Original = " + v1);
			Print("Image    = " + v2);
			Vector v3 = a.ApplyTransformationInverse(v2);
			Print("Back transform = " + v3);
		}

		public static void TestRotShift()
		{
			// ======================================
			//   Test shifts and rotations
			// ======================================
			// ======================== Simple rotation
			Vector v1 = new Vector(1, 1, 1, 1);
			Affine a = new Affine();
			a.RotateZ(Radians(45));

			BackAndForth(v1, a, "Simple Rotation about z");


			// =========================== Shift and Rotation
			Vector if5 = new Vector(0, 0, 0, 1);
			Affine a5 = new Affine();
			a5.Shift(new Vector(1, 0, 0, 0));
			a5.RotateZ(Radians(90));

			Vector v5 = a5.ApplyTransformation(if5);
			Print("==================================");
			Print("Shift and Rotation ");
			Print("==================================");
			Print("Original = " + if5);
			Print("Image    = " + v5);
			Vector iv5 = a5.ApplyTransformationInverse(v5);
			Print("Back transform = " + iv5);

			// :::::  now the other way of this transformation
			if5 = new Vector(0, 0, 0, 1);
			a5 = new Affine();
			a5.RotateZ(Radians(90));
			a5.Shift(new Vector(1, 0, 0, 0));

			v5 = a5.ApplyTransformation(if5);
			Print("==================================");
			Print("Shift and Rotation ");
			Print("==================================");
			Print("Original = " + if5);
			Print("Image    = " + v5);
			iv5 = a5.ApplyTransformationInverse(v5);
			Print("Back transform = " + iv5);
		}


		public static void TestExt()
		{
			Print("==================================");
			Print("External coordinate system");
			Print("==================================");

			Vector v1 = new Vector(0, 0, 0, 1);
			Vector v2 = new Vector(-1, 1, 0, 1);
			Vector v3 = new Vector(2, 0, 0, 1);
			Affine a = new Affine();
			// v3 = (2, 0, 0, 1) is given as the second argument of RotateZ, and the two points are
			// then mapped only through the inverse.
			a.RotateZ(Radians(90), v3);
			Vector r1 = a.ApplyTransformationInverse(v1);
			Vector r2 = a.ApplyTransformationInverse(v2);

			Print("Affine = " + a);
			Print("Original1 = " + v1);
			Print("Image1    = " + r1);
			Print("Original2 = " + v2);
			Print("Image2    = " + r2);

			Print("==================================");
			Print("External coordinate system 2");
			Print("==================================");

			// Same rotation as above, preceded by a shift of (0, 10, 0, 1), so comparing Image3
			// with Image2 shows how the earlier shift changes the inverse mapping.
			Affine a2 = new Affine();
			a2.Shift(new Vector(0.0, 10.0, 0.0, 1.0));
			a2.RotateZ(Radians(90), v3);

			Print("Affine 2 = " + a2);

			Vector r5 = a2.ApplyTransformationInverse(v2);
			Print("Original3 = " + v2);
			Print("Image3    = " + r5);
		}

		public TestAffine()
		{
			TestRotShift();
			TestExt();
		}
	}
}
