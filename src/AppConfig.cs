/// <summary>
/// Fixes the build type and target platform at compile time as constants, with platform codes
/// grouped by family in thousands.
/// </summary>
public class AppConfig
{
	public enum BuildEnum
	{
		Release = 0,
		Debug = 1,
	}

	public enum PlatformEnum
	{
		None = 0,
		AndroidGoogle = 1001,
		AndroidAmazon = 1002,
		AndroidOuya = 1003,
		AndroidiDTGV = 1004,
		iOS = 2001,
		MacOS = 2002,
		WindowPhone8 = 3001,
		Windows8 = 3002
	}
	
	public const BuildEnum Build = BuildEnum.Release;

	public const PlatformEnum Platform = PlatformEnum.AndroidGoogle;
}
