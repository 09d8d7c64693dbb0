// Stand-in for the NativeShare plugin (the device's share sheet): prints what is shared and
// whether the shared file exists.
using System;
using System.IO;

public static class NativeShare
{
    public static void Share(string text, string filePath, float delay)
    {
        bool exists = !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        Console.WriteLine("[NativeShare] share \"" + text + "\" file=" + filePath
            + (exists ? " (exists)" : " (missing)") + " delay=" + delay.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
