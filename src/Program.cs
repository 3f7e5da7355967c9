/*
 * Scans Bluetooth LE advertisements for a set time, keeps devices whose advertised name contains
 * one of several substrings, and prints them as a JSON array. The Received handler adds to the
 * shared list under a lock while Main waits, and the list is read only after the watcher stops.
 */
using Windows.Devices.Bluetooth.Advertisement;

class Program
{
    static void Main(string[] args)
    {
        var devices = new System.Collections.Generic.List<DeviceInfo>();
        var stopEvent = new System.Threading.ManualResetEvent(false);

        var watcher = new BluetoothLEAdvertisementWatcher
        {
            ScanningMode = BluetoothLEScanningMode.Active
        };

        watcher.Received += (s, e) =>
        {
            try
            {
                var localName = e.Advertisement.LocalName;
                if (string.IsNullOrEmpty(localName)) return;

                // Matching is case-insensitive; any name containing "ai-cam" or "camera" also
                // passes on "cam".
                var lower = localName.ToLower();
                if (!lower.Contains("dravelia") && !lower.Contains("wary") &&
                    !lower.Contains("ai-cam") && !lower.Contains("camera") &&
                    !lower.Contains("cam")) return;

                // Twelve zero-padded uppercase hex digits serve as the dedupe key, so only the
                // first advertisement per address is kept.
                var addr = e.BluetoothAddress.ToString("X12");
                lock (devices)
                {
                    if (!devices.Exists(d => d.Address == addr))
                    {
                        devices.Add(new DeviceInfo(localName, addr, e.RawSignalStrengthInDBm));
                    }
                }
            }
            catch { }
        };

        watcher.Start();

        // Scan time in milliseconds comes from the optional first argument, defaulting to 10000;
        // stopEvent is never set, so this is a plain timeout.
        int timeoutMs = args.Length > 0 && int.TryParse(args[0], out int t) ? t : 10000;
        stopEvent.WaitOne(timeoutMs);

        watcher.Stop();
        System.Threading.Thread.Sleep(500);

        // Output JSON manually
        System.Console.Write("[");
        for (int i = 0; i < devices.Count; i++)
        {
            if (i > 0) System.Console.Write(",");
            var d = devices[i];
            // The address is hex and needs no escaping.
            System.Console.Write($"{{\"n\":{JsonString(d.Name)},\"a\":\"{d.Address}\",\"r\":{d.Rssi}}}");
        }
        System.Console.WriteLine("]");
    }

    static string JsonString(string s) =>
        "\"" + System.Text.RegularExpressions.Regex.Replace(s.Replace("\\", "\\\\").Replace("\"", "\\\""),
            "[\\x00-\\x1f]", m => $"\\u{(int)m.Value[0]:X4}") + "\"";
}

record DeviceInfo(string Name, string Address, int Rssi);
