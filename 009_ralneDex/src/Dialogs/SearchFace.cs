/*
 * Holds one face found by a search, together with its proxy, the underlying face, its area and a
 * normal vector. It also reports the angle between that normal and another vector in degrees.
 * Callers supply every value through the constructor or the setters.
 */
using System;
using Inventor;

namespace ralneDex.Dialogs;

public class SearchFace
{
    private FaceProxy _item;
    private Face _nativeObject;
    private double _area = 0.0;

    public FaceProxy Item
    {
        get => _item; set => _item = value;
    }
    public Face NativeObject
    {
        get => _nativeObject; set => _nativeObject = value;
    }
    public double Area
    {
        get => _area; set => _area = value;
    }
    public double[] Normal
    {
        get => _normal; set => _normal = value;
    }

    private double [] _normal = new double[3];

    public SearchFace(double area, double [] normal, FaceProxy item, Face nativeObject)
    {
        this.Item = item;
        this.NativeObject = nativeObject;
        // Stores the caller's array reference, so it replaces the three-element default array
        // allocated for _normal.
        this.Normal = normal;  
        Area = area;
    }

    public double AngleTo(double[] otherVector)
    {
        // The result of FX64_Math.AngleTo is scaled by 180/PI, so a value of PI/2 becomes 90.
        return (FX64_Math.AngleTo(Normal, otherVector) / System.Math.PI * 180d);
    }
}
