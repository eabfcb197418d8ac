// Stand-in for the Dundas chart library (Dundas.Charting.WinControl), which no registry serves:
// the enumerations that the plug-ins and their chart designers use.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>Bar is drawn as Column, Spline as Line, SplineArea as Area.</summary>
    public enum SeriesChartType
    {
        Point, FastPoint, Line, Spline, StepLine, FastLine, Bar, Column, StackedColumn, Area, SplineArea, StackedArea,
        StackedArea100, Pie, Doughnut
    }

    public enum AxisType { Primary, Secondary }

    public enum AxisEnabled { Auto, True, False }

    public enum GradientType
    {
        None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter
    }

    public enum ChartValueTypes { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    [Flags]
    public enum LabelsAutoFitStyle
    {
        None = 0, IncreaseFont = 1, DecreaseFont = 2, OffsetLabels = 4, LabelsAngleStep30 = 8,
        LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64
    }

    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

    /// <summary>Titles are placed at the top or the bottom; Left and Right count as Top.</summary>
    public enum Docking { Top, Right, Bottom, Left }

    public enum LegendDocking { Top, Right, Bottom, Left }

    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf, EmfDual, EmfPlus }

    public enum BorderSkinStyle { None, Emboss, Raised, Sunken, FrameThin1, FrameTitle1 }

    public enum ChartElementType { Nothing, Title, PlottingArea, DataPoint, LegendArea, LegendItem }

    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public enum MarkerStyle { None, Square, Circle }

    public enum ChartColorPalette { None, Dundas, Excel, Pastel, Light }
}
