using System.Reflection;
using Stubs.Device;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Visits.Tests
{
	/// <summary>
	/// Each task as a person does it on the device that the start command runs.
	/// </summary>
	public class DeviceTests
	{
		/// <summary>
		/// Starts a device and clicks OK so the test begins on the main tabs with the welcome
		/// dialog out of the way. The text returned by start and by the first screen command is not
		/// used.
		/// </summary>
		static Device Start(bool large = false, string data = null)
		{
			var device = new Device(Assembly.Load("Visits"), large, data);
			device.Start();
			device.Command("screen");
			device.Command("click OK");
			return device;
		}

		/// <summary>
		/// Keeps the lines indented by two spaces that carry no '#' id tag, trims them and joins
		/// them with '|'. '  [ ] Blue Gum Craft Market' gives '[ ] Blue Gum Craft Market', while '
		/// Planning a visit #textview' is dropped. A screen with no such lines gives an empty
		/// string.
		/// </summary>
		static string Rows(string screen)
		{
			return string.Join("|", screen.Split('\n').Where(l => l.StartsWith("  ") && !l.Contains('#')).Select(l => l.Trim()));
		}

		[Fact]
		public void StartShowsTabsGroupedListAndWelcomeOnce()
		{
			// A fresh folder makes this a first start, so the welcome dialog shows; the second
			// device below reuses the folder.
			var data = Directory.CreateTempSubdirectory().FullName;
			var device = new Device(Assembly.Load("Visits"), false, data);
			Assert.StartsWith("== SplashScreenActivity", device.Start());
			var screen = device.Command("screen");
			Assert.StartsWith("== MainActivity ==\ntabs: [list: List] map: Map info: Info about: About", screen);
			// Centres come sorted under letter headings. The dialog's message and OK button are
			// indented too, so they end the rows.
			Assert.Equal("B|[ ] Blue Gum Craft Market|[ ] Brookvale Heritage House|K|[ ] Kestrel Ridge Nature Centre|[ ] Kettle Stone Observatory|[ ] Kingfisher Pond Visitor Centre|Browse the centres in the list, find them on the map and read the visitor info before you go.|(OK)", Rows(screen));
			Assert.Contains("-- dialog: Welcome --", screen);
			Assert.DoesNotContain("dialog", device.Command("click OK"));

			// A new device on the same data folder shows no dialog, so the dismissal is kept in
			// that folder.
			device = new Device(Assembly.Load("Visits"), false, data);
			device.Start();
			Assert.DoesNotContain("dialog", device.Command("screen"));
		}

		[Fact]
		public void SearchFiltersByTitleUnderHeadingsAndCancelRestores()
		{
			var device = Start();
			// Matching ignores case and looks anywhere in a title. 'KE' matches Kestrel, Kettle
			// and the 'ke' in Market, while Brookvale and Kingfisher drop out; a heading stays
			// only while a row under it matches.
			var screen = device.Command("type searchBox KE");
			Assert.Equal("B|[ ] Blue Gum Craft Market|K|[ ] Kestrel Ridge Nature Centre|[ ] Kettle Stone Observatory", Rows(screen));
			Assert.Contains("(Cancel) #cancelButton", screen);
			// With no match even the headings go, so Rows is empty.
			Assert.Equal("", Rows(device.Command("type searchBox zzz")));
			screen = device.Command("click cancelButton");
			// Cancel brings back all seven rows: two headings and five centres.
			Assert.Equal(7, Rows(screen).Split('|').Length);
			// '[]' is how the stub EditText renders empty text without the '|' cursor, so the box
			// is cleared and has lost focus.
			Assert.Contains("[] #searchBox", screen);
			Assert.DoesNotContain("cancelButton", screen);
		}

		[Fact]
		public void CentrePageOpensWithPhoneLinkAndMapLinkGivesGeoIntent()
		{
			var device = Start();
			// Kept to show that back returns to this filtered list unchanged.
			var list = device.Command("type searchBox ke");
			// The heading row K is found as text but opens no centre page.
			Assert.DoesNotContain("CentreInfoActivity", device.Command("tap K"));
			var screen = device.Command("tap Kettle Stone Observatory");
			// The page's address is the centres folder, so its relative links resolve there.
			Assert.StartsWith("== CentreInfoActivity: Kettle Stone Observatory ==\nweb: file:///android_asset/en/centres/\n  title: Kettle Stone Observatory", screen);
			Assert.Contains("link: 012 345 6793 -> tel:012 345 6793", screen);
			// No 'shortTitle' text reaches the rendered page.
			Assert.DoesNotContain("shortTitle", screen);
			Assert.EndsWith("> intent android.intent.action.VIEW data=geo:-33.3168,26.5147?z=19&q=-33.3168,26.5147(Kettle Stone)", device.Command("link map://"));
			// The relative leaflet.pdf resolves against the page's folder to the PDF's full asset
			// address, which is handed to an embedded viewer address.
			Assert.Contains("gview?embedded=true&url=file:///android_asset/en/centres/leaflet.pdf", device.Command("link leaflet.pdf"));
			// The phone number keeps its spaces in the dial intent.
			Assert.EndsWith("data=tel:012 345 6793", device.Command("link tel:012 345 6793"));
			Assert.Equal(list, device.Command("back"));
		}

		[Fact]
		public void MapShowsOnePinPerCentreFittedAndInfoWindowOpensCentre()
		{
			var device = Start();
			var screen = device.Command("tab map");
			// The camera is fitted around the pins, and these are the centre and zoom that fitting
			// gives for the five centres.
			Assert.Contains("map (resumed): camera -33.3122,26.5225 zoom 16.5", screen);
			// Splitting on 'icon map_pin' gives one more piece than there are pins: six pieces,
			// five pins, one per centre.
			Assert.Equal(5, screen.Split("icon map_pin").Length - 1);
			Assert.Contains("pin m1 \"Blue Gum\" at -33.3149,26.5302 icon map_pin", screen);
			// The marker command opens the centre page for the pin with that title.
			Assert.StartsWith("== CentreInfoActivity: Blue Gum Craft Market", device.Command("marker Blue Gum"));
			// Back, or leaving the tab and returning, gives the identical map screen, camera
			// included.
			Assert.Equal(screen, device.Command("back"));
			device.Command("tab list");
			Assert.Equal(screen, device.Command("tab map"));
		}

		[Fact]
		public void VisitorInfoWalksGroupsTopicsAndLinks()
		{
			var device = Start();
			var tab = device.Command("tab info");
			// Info cells sit in padded layouts; the first is drawn with the top gradient and the
			// last with the bottom one.
			Assert.Contains("  [LinearLayout padding=20,20,20,0]\n    [LinearLayout #innerFrame background=gradient_cell_top]\n      Planning a visit #textview", tab);
			Assert.Contains("background=gradient_cell_bottom]\n      Regional events #textview", tab);
			// A topic that is an outside address opens the browser instead of a page.
			Assert.EndsWith("> intent android.intent.action.VIEW data=https://www.example.org/events", device.Command("tap Regional events"));
			Assert.StartsWith("== VisitorInfoActivity: Planning a visit", device.Command("tap Planning a visit"));
			Assert.StartsWith("== VisitorInfoTopicActivity: Opening hours ==\nweb: file:///android_asset/en/info/visit/opening.html", device.Command("tap Opening hours"));
			device.Command("back");
			device.Command("back");
			Assert.StartsWith("== VisitorInfoTopicActivity: Practical information", device.Command("tap Practical information"));
			// From a topic page, a link to a group index opens that group, an .html link opens a
			// topic, and an outside address opens the browser.
			Assert.StartsWith("== VisitorInfoActivity: Planning a visit", device.Command("link visit/index.xml"));
			device.Command("back");
			Assert.StartsWith("== VisitorInfoTopicActivity: Local history", device.Command("link history.html"));
			device.Command("back");
			Assert.EndsWith("data=https://www.example.org/transport", device.Command("link https://www.example.org/transport"));
			// With every page closed by back, the info tab renders just as it did first.
			Assert.Equal(tab, device.Command("back"));
		}

		[Fact]
		public void AboutRunsSetupAndRoutesLinks()
		{
			var device = Start();
			var tab = device.Command("tab about");
			Assert.Contains("web: file:///android_asset/en/about/about.html", tab);
			// The about page's setup call is the last line printed, because the stub WebView
			// records and prints a javascript: address instead of running it.
			Assert.EndsWith("> script: javascript:(function() { setup('1.0.3', '2026-12-01');})()", tab);
			// about: links belong to the app: contact and share build plain-text SEND intents with
			// recipient, subject and body.
			Assert.EndsWith("> intent android.intent.action.SEND type=plain/text android.intent.extra.EMAIL=[info@example.org] android.intent.extra.SUBJECT=Visits feedback android.intent.extra.TEXT=Hello, I have a question about the Visits guide.", device.Command("link about:contact"));
			Assert.Contains("SEND type=plain/text android.intent.extra.EMAIL=[friend@example.com]", device.Command("link about:share"));
			Assert.EndsWith("> intent android.intent.action.VIEW data=https://www.example.org/", device.Command("link https://www.example.org/"));
			Assert.StartsWith("== DetailsActivity: Details ==\nweb: file:///android_asset/en/about/details.html", device.Command("link details.html"));
			Assert.EndsWith("> intent android.intent.action.VIEW data=https://www.example.org/privacy", device.Command("link https://www.example.org/privacy"));
			// Back from the details page returns to the main screen with the about tab still
			// selected.
			Assert.StartsWith("== MainActivity ==\ntabs: list: List map: Map info: Info [about: About]", device.Command("back"));
		}

		[Fact]
		public void TabletListTabShowsCheckedCentreBesideItsPageAndAboutDialog()
		{
			var device = Start(large: true);
			var screen = device.Command("screen");
			// On a tablet, About is a button rather than a tab. The side panel with its Centres
			// title shows beside Brookvale Heritage House's page.
			Assert.Contains("tabs: [list: List] map: Map info: Info\n(About) #about_button\n(Centres) #show_side_panel_button\nBrookvale Heritage House #rhs_title\nCentres #lhs_title", screen);
			Assert.StartsWith("B|[ ] Blue Gum Craft Market|[x] Brookvale Heritage House|K|[ ] Kestrel Ridge Nature Centre|[ ] Kettle Stone Observatory|[ ] Kingfisher Pond Visitor Centre|title: Brookvale", Rows(screen));
			screen = device.Command("tap Kettle Stone Observatory");
			Assert.Contains("Kettle Stone Observatory #rhs_title\nweb: file:///android_asset/en/centres/\n  title: Kettle Stone Observatory", screen);
			// Choosing a centre closes the side panel, so its title no longer shows.
			Assert.DoesNotContain("#lhs_title", screen);
			// Reopening the panel shows the check moved to the chosen centre.
			Assert.Contains("[ ] Brookvale Heritage House|K|[ ] Kestrel Ridge Nature Centre|[x] Kettle Stone Observatory", Rows(device.Command("click show_side_panel_button")));
			// Back closes the reopened panel before it leaves the activity, restoring the screen
			// seen after the tap.
			Assert.Equal(screen, device.Command("back"));
			// About opens as a dialog 1200 px wide on a 1600 px screen.
			Assert.Contains("-- dialog, 1200 of 1600 px wide --\n  web: file:///android_asset/en/about/about.html", device.Command("click about_button"));
			Assert.EndsWith("android.intent.extra.EMAIL=[info@example.org] android.intent.extra.SUBJECT=Visits feedback android.intent.extra.TEXT=Hello, I have a question about the Visits guide.", device.Command("link about:contact"));
			Assert.Equal(screen, device.Command("back"));
			// With the dialog closed, one more back ends the only activity.
			Assert.StartsWith("== no activity", device.Command("back"));
		}

		[Fact]
		public void TabletInfoTabStartsOnMergedGroupAndChecksWhatShows()
		{
			var device = Start(large: true);
			var screen = device.Command("tab info");
			// The info tab starts on its first group with the panel open and that group checked.
			// Its topics are merged into one page at the group's folder: the first topic gives the
			// title, and a later topic's text follows in the same page.
			Assert.Contains("(Visitor info) #show_side_panel_button\nPlanning a visit #rhs_title\nVisitor info #lhs_title", screen);
			Assert.Contains("[x] Planning a visit\n  [ ] Practical information", screen);
			Assert.Contains("web: file:///android_asset/en/info/visit/\n  title: Opening hours\n  text: Opening hours Most centres open at nine", screen);
			Assert.Contains("Tickets and passes A day pass covers every centre.", screen);
			screen = device.Command("tap Practical information");
			Assert.Contains("Practical information #rhs_title\nweb: file:///android_asset/en/info/practical.html", screen);
			Assert.DoesNotContain("#lhs_title", screen);
			Assert.Contains("[ ] Planning a visit\n  [x] Practical information", device.Command("click show_side_panel_button"));
			// An outside-address topic still opens the browser on a tablet.
			Assert.EndsWith("data=https://www.example.org/events", device.Command("tap Regional events"));
			// A link from the practical page to the group index shows the merged group, and
			// reopening the panel shows that group checked.
			Assert.Contains("web: file:///android_asset/en/info/visit/\n  title: Opening hours", device.Command("link visit/index.xml"));
			screen = device.Command("click show_side_panel_button");
			Assert.Contains("Planning a visit #rhs_title", screen);
			Assert.Contains("[x] Planning a visit\n  [ ] Practical information", screen);
		}

		[Fact]
		public void RotationKeepsTabSelectionPagesAndCamera()
		{
			var device = Start();
			var map = device.Command("tab map");
			// Rotating leaves the map screen identical, camera included.
			Assert.Equal(map, device.Command("rotate"));
			var page = device.Command("marker Kettle Stone");
			// A centre page survives rotation, and back still returns to the same map.
			Assert.Equal(page, device.Command("rotate"));
			Assert.Equal(map, device.Command("back"));
			device.Command("tab info");
			var group = device.Command("tap Planning a visit");
			Assert.Equal(group, device.Command("rotate"));

			device = Start(large: true);
			device.Command("tap Kingfisher Pond Visitor Centre");
			var screen = device.Command("rotate");
			Assert.Contains("Kingfisher Pond Visitor Centre #rhs_title", screen);
			Assert.Contains("[x] Kingfisher Pond Visitor Centre", screen);
			// Splitting on '\nweb: ' and dropping the first piece leaves one piece per web view,
			// so exactly one page shows after rotation.
			Assert.Single(screen.Split("\nweb: ").Skip(1));
			device.Command("tab info");
			device.Command("tap Local history");
			screen = device.Command("rotate");
			// Rotation keeps the info tab selected, and keeps the chosen topic checked and shown
			// with the panel open.
			Assert.Contains("tabs: list: List map: Map [info: Info]", screen);
			Assert.Contains("Local history #rhs_title\nVisitor info #lhs_title", screen);
			Assert.Contains("[x] Local history", screen);
			Assert.Single(screen.Split("\nweb: ").Skip(1));
		}

		[Fact]
		public void LanguageChangeSwitchesContentAndBackAgain()
		{
			var device = Start();
			device.Command("tab map");
			device.Command("marker Kettle Stone");
			// Changing language on a centre page reloads it from the af assets with the translated
			// title.
			Assert.StartsWith("== CentreInfoActivity: Ketelklip Sterrewag ==\nweb: file:///android_asset/af/centres/", device.Command("locale af"));
			// The map intent's label is translated too.
			Assert.EndsWith("data=geo:-33.3168,26.5147?z=19&q=-33.3168,26.5147(Ketelklip)", device.Command("link map://"));
			var screen = device.Command("back");
			// Tab labels are translated, and the map tab stays selected.
			Assert.Contains("tabs: list: Lys [map: Kaart] info: Inligting about: Oor", screen);
			Assert.Contains("pin m2 \"Ketelklip\"", screen);
			device.Command("tab list");
			// Search runs on the translated titles: 'v' matches Spruitvallei, Valkrant and
			// Visvangerdam, under headings S and V.
			Assert.Equal("S|[ ] Spruitvallei Erfenishuis|V|[ ] Valkrant Natuursentrum|[ ] Visvangerdam Besoekersentrum", Rows(device.Command("type searchBox v")));
			Assert.Contains("Beplan een besoek #textview", device.Command("tab info"));
			screen = device.Command("tab about");
			Assert.Contains("web: file:///android_asset/af/about/about.html", screen);
			// The feedback subject is not translated.
			Assert.Contains("SUBJECT=Visits feedback", device.Command("link about:contact"));
			Assert.StartsWith("== DetailsActivity: Besonderhede ==\nweb: file:///android_asset/af/about/details.html", device.Command("link details.html"));
			// Switching back to en on the details page means back shows the English about tab
			// again.
			device.Command("locale en");
			screen = device.Command("back");
			Assert.Contains("tabs: list: List map: Map info: Info [about: About]\nweb: file:///android_asset/en/about/about.html", screen);

			device = Start(large: true);
			device.Command("tap Kettle Stone Observatory");
			// On a tablet, the panel title and the chosen centre's title switch language in place.
			Assert.Contains("Ketelklip Sterrewag #rhs_title\nSentrums #lhs_title", device.Command("locale af"));
		}
	}
}
