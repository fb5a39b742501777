using System.Diagnostics;
using Xunit;

namespace Fennotra.Tests;

/// <summary>
/// Runs the device stand-in as the user does, in a process of its own (each launch a fresh app),
/// against the server stand-in, with external storage in a folder of the test's own.
/// </summary>
public static class PhoneDevice
{
    public static string Run(ServerFixture server, string storage, string input, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Device.dll"));
        foreach (var arg in args)
            start.ArgumentList.Add(arg);
        start.Environment["FENNOTRA_SERVER_URL"] = server.Url + "/";
        start.Environment["EXTERNAL_STORAGE"] = storage;
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(60_000), "the app did not end");
        Assert.Equal(0, process.ExitCode);
        return output.Result;
    }

    public static string[] Command(string json) => ["--es", "Command", json, "--es", "Token", Guid.NewGuid().ToString()];
}
