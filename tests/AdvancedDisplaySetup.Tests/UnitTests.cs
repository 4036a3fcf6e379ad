/*
 * Checks Length and Angle: conversion to and from each unit, arithmetic, equality operators
 * including null operands, formatting, and rejection of undefined units.
 */
using System;
using System.Globalization;
using Tobii.EyeX.AdvancedDisplaySetup;
using Tobii.EyeX.AdvancedDisplaySetup.Extensions;
using Tobii.EyeX.Configuration.Common;
using Xunit;

public class UnitTests
{
    [Theory]
    [InlineData(LengthUnit.Meters, 0.25)]
    [InlineData(LengthUnit.Millimeters, 250)]
    [InlineData(LengthUnit.Centimeters, 25)]
    [InlineData(LengthUnit.Inches, 9.8425)]
    public void LengthConvertsBetweenUnits(LengthUnit unit, double quarterMetre)
    {
        // Each row gives the same quarter metre in one unit, for example 250 mm or 25 cm. It must
        // convert to metres, and metres must convert back, within 6 decimal places.
        var length = Length.FromSpecifiedLengthUnit(quarterMetre, unit);

        Assert.Equal(0.25, length.AsMeters, 6);
        Assert.Equal(quarterMetre, Length.FromMeters(0.25).AsSpecifiedLengthUnit(unit), 6);
    }

    [Fact]
    public void LengthArithmeticAndEquality()
    {
        // 10 cm + 5 mm - 0.005 m: 0.1 + 0.005 - 0.005 = 0.1 m, which must compare equal to 10 cm.
        var sum = Length.FromCentimeters(10) + Length.FromMillimeters(5) - Length.FromMeters(0.005);

        Assert.True(sum == Length.FromCentimeters(10));
        Assert.True(sum != Length.FromCentimeters(10.1));
        Assert.Equal("10 cm", Length.FromCentimeters(10).ToString());
        // 42 is not a defined LengthUnit member, so conversion must throw NotSupportedException.
        Assert.Throws<NotSupportedException>(() => Length.Zero.AsSpecifiedLengthUnit((LengthUnit)42));
    }

    [Fact]
    public void AngleConvertsAndComparesByValue()
    {
        var right = Angle.FromRadians(Math.PI / 2);

        Assert.Equal(90, right.AsDegrees, 9);
        Assert.Equal(Math.PI / 2, Angle.FromDegrees(90).AsSpecifiedAngleUnit(AngleUnit.Radians), 9);
        Assert.Equal(90, right.AsSpecifiedAngleUnit(AngleUnit.Degrees), 9);
        Assert.True(right == Angle.FromDegrees(90));
        Assert.True(Angle.Zero != right);
        // The operators must accept null on either side without throwing, and two nulls compare
        // equal.
        Assert.False(right == null);
        Assert.True((Angle)null == null);
        // Parsed with the current culture, so ToString is expected to give the bare number in that
        // culture.
        Assert.Equal(-12.5, double.Parse(Angle.FromDegrees(-12.5).ToString(), CultureInfo.CurrentCulture));
        Assert.Throws<NotSupportedException>(() => right.AsSpecifiedAngleUnit((AngleUnit)42));
    }
}
