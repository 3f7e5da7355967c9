// Stand-in for the Windows Bluetooth LE radio, used off Windows. Each line of standard input is one
// advertisement, "ADDRESS RSSI NAME": the address in hex, colons optional; the name may be empty.
using System;
using System.Threading;

namespace Windows.Devices.Bluetooth.Advertisement;

public enum BluetoothLEScanningMode { Passive, Active }

public class BluetoothLEAdvertisement
{
    public string LocalName { get; set; } = "";
}

public class BluetoothLEAdvertisementReceivedEventArgs
{
    public BluetoothLEAdvertisement Advertisement { get; } = new();
    public ulong BluetoothAddress { get; set; }
    public short RawSignalStrengthInDBm { get; set; }
}

public class BluetoothLEAdvertisementWatcher
{
    volatile bool stopped;

    public BluetoothLEScanningMode ScanningMode { get; set; }

    public event Action<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

    public void Start() => new Thread(() =>
    {
        string line;
        while ((line = Console.ReadLine()) != null && !stopped)
        {
            var parts = line.Split(' ', 3);
            var e = new BluetoothLEAdvertisementReceivedEventArgs
            {
                BluetoothAddress = Convert.ToUInt64(parts[0].Replace(":", ""), 16),
                RawSignalStrengthInDBm = short.Parse(parts[1])
            };
            e.Advertisement.LocalName = parts.Length > 2 ? parts[2] : "";
            Received?.Invoke(this, e);
        }
    }) { IsBackground = true }.Start();

    public void Stop() => stopped = true;
}
