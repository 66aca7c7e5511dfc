/*
 * Two distance units, miles and kilometres, that a calculation can be told to use.
 */
namespace TsPlatform
{
    public enum GeoCodeCalcMeasurement
    {
        Miles,
        Kilometers
    }
}
