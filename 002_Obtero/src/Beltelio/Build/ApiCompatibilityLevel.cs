/*
 * API compatibility levels with explicit values: NET_2_0 is 200, NET_2_0_Subset 198.
 */
namespace Beltelio.Build
{
    public enum ApiCompatibilityLevel
    {
        NET_2_0 = 200,
        NET_2_0_Subset = 198,
    }
}
