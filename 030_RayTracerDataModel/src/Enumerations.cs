/*
 * Named choices for plotting: drawing color, line style, marker symbol, line-or-symbol drawing,
 * and which coordinate plane a 2D window shows.
 */
namespace RayTracerDataModel
{
  using System;

  /// <summary>
  /// Specifies colors used in drawing.
  /// </summary>
  public enum Color
  {
    BLACK, BLUE, RED, GREEN, MAGENTA, GRAY, ORANGE, YELLOW, PINK, WHITE
  }

  public enum LineStyle
  {
    SOLID, DOTTED, DASHED, DASHDOTTED, DASHTRIPLEDOTTED, NOLINE
  }

  public enum Symbol
  {
    CROSS, DIAMOND, SQUARE, STAR, TRIANGLE, DOWNARROW, RIGHTARROW, X, LTRIANGLE
  }

  public enum Type
  {
    LINE, SYMBOL
  }

  public enum Window2D
  {
    XY, YZ, XZ
  }
}
