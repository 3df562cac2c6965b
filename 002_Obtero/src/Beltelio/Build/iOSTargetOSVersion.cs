/*
 * Lists iOS target versions, each valued as major times 100 plus minor.
 */
namespace Beltelio.Build
{
	public enum iOSTargetOSVersion
	{
		Unknown,
		iOS_4_0 = 400,
		iOS_4_1 = 401,
		iOS_4_2 = 402,
		iOS_5_0 = 500,
		iOS_6_0 = 600,
	}
}
