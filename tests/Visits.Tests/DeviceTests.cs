using System.Reflection;
using Stubs.Device;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Visits.Tests
{
	public class DeviceTests
	{
		static Device Phone(string data = null) => new Device(Assembly.Load("Visits"), false, data);

		[Fact]
		public void StartShowsTabsGroupedListAndWelcomeOnce()
		{
			var data = Directory.CreateTempSubdirectory().FullName;
			var device = Phone(data);
			Assert.StartsWith("== SplashScreenActivity", device.Start());
			var screen = device.Command("screen");
			Assert.Contains("tabs: [list: List] map: Map info: Info about: About", screen);
			Assert.Contains("  B\n  [ ] Blue Gum Craft Market\n  [ ] Brookvale Heritage House\n  K\n  [ ] Kestrel Ridge", screen.ReplaceLineEndings("\n"));
			Assert.Contains("-- dialog: Welcome --", screen);
			Assert.DoesNotContain("dialog", device.Command("click OK"));

			device = Phone(data);
			device.Start();
			Assert.DoesNotContain("dialog", device.Command("screen"));
		}
	}
}
