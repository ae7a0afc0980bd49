/*
 * Contract for a plugin that is initialised, with or without a URL, then configured with banner
 * and interstitial ids, timings, package names and a test-device flag. showGooglePlus has three
 * overloads, each adding one string.
 */
namespace GPlugin
{
	public interface IGooglePlugin
	{
		void init();
		void init(string url);
		bool IsInitialized ();
		void execute(long delay);
		void showGooglePlus();
		void showGooglePlus(string appUrl);
		void showGooglePlus(string appUrl, string packageNameVictimList);
		void activeService();
		void setupPackageNameActive(string bannerPackage, string interPackage);
		/// <summary>
		/// Delay and period are longs; this interface does not fix their unit.
		/// </summary>
		void setupIntersititial(string interId, long delay, long period);
		void setupBanner(string bannerId, long showTime, long hideTime, long bannerDelay);
		void setDeviceTest(bool isDeviceTest);
	}
}
