// Stand-in for the phone's native plug-in: which apps are installed (none, unless a test adds one)
// and this app's version code.
using System.Collections.Generic;

public class VelroRoAPI
{
	public static readonly List<string> installedApps = new List<string>();

	public static bool isAppInstalled(string packageName)
	{
		return installedApps.Contains(packageName);
	}

	public static int getVersionCode()
	{
		return SPConstant.Version;
	}
}
