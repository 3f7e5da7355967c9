/*
 * Runs the built program as a child process, feeds it advertisement lines on standard input and
 * compares all it prints with one expected JSON array.
 */
using System.Diagnostics;
using Xunit;

public class ProgramTests
{
    static string Run(string input)
    {
        var start = new ProcessStartInfo("dotnet", "Program.dll 1000")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using var program = Process.Start(start)!;
        program.StandardInput.Write(input);
        // Closing input gives the reader end of stream, which ends the watcher's read loop.
        program.StandardInput.Close();
        return program.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void PrintsCameraAdvertisementsAsJson() =>
        Assert.Equal("[{\"n\":\"Dravelia Cam\",\"a\":\"000000001A2B\",\"r\":-60},{\"n\":\"WARY 2\",\"a\":\"AABBCCDDEEFF\",\"r\":-71}]\n",
            Run("1A2B -60 Dravelia Cam\nAA:BB:CC:DD:EE:FF -71 WARY 2\n"));

    /// <summary>
    /// Expects other names and the empty name dropped, only address 7's first advertisement kept,
    /// and quotes and backslashes escaped.
    /// </summary>
    [Fact]
    public void SkipsOtherNamesKeepsFirstAdvertisementAndEscapes() =>
        Assert.Equal("[{\"n\":\"Cam \\\"A\\\\B\\\"\",\"a\":\"000000000007\",\"r\":-41}]\n",
            Run("5 -50 Kitchen TV\n6 -50 \n7 -41 Cam \"A\\B\"\n7 -42 Other cam\n"));
}
