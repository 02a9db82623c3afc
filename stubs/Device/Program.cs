// The host's part of the Android stand-in: starts the app on a phone, or a tablet with --large,
// and reads device commands from standard input; not Android.
using System;
using System.Reflection;

var large = Array.IndexOf(args, "--large") >= 0;
var data = Array.IndexOf(args, "--data");
var device = new Stubs.Device.Device(Assembly.Load("Visits"), large, data >= 0 ? args[data + 1] : null);
Console.WriteLine(device.Start());
Console.WriteLine();
Console.WriteLine(device.Command("screen"));
string line;
while ((line = Console.ReadLine()) != null) {
	if (line.Trim() == "")
		continue;
	Console.WriteLine();
	Console.WriteLine("$ " + line);
	Console.WriteLine(device.Command(line));
}
