/*
 * iOS SDK target choice, device or simulator, numbered from 1.
 */
namespace Beltelio.Build
{
    public enum iOSSdkVersion
    {
        DeviceSDK = 1,
        SimulatorSDK = 2,
    }
}
