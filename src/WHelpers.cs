/*
 * Adds a float extension telling whether a value lies strictly within Epsilon of another.
 */
using UnityEngine;

public static class WHelpers
{
    public static bool NearlyEqual(this float Value, float EqualValue, float Epsilon = 0.000001f)
    {
        float LowerBound = EqualValue - Epsilon;
        float HigherBound = EqualValue + Epsilon;
        return Value > LowerBound && Value < HigherBound;
    }
}
