using Xunit;

namespace Fennotra.Tests;

[Collection("server")]
public class AppTests(ServerFixture server)
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts with its own empty storage
    /// folder.
    /// </summary>
    readonly string _storage = Directory.CreateTempSubdirectory("sdcard").FullName;
    static string[] Export => PhoneDevice.Command("""{"Action":"Export","Data":{"fileName":"docs.zip"}}""");

    [Fact]
    public void NormalLaunchShowsMainPage()
    {
        Assert.Contains("== screen: MainPage ==", PhoneDevice.Run(server, _storage, "look\n"));
    }

    [Fact]
    public void ExportExtractsTheZipIntoThePickedFolder()
    {
        // Made first so the scripted "answer Exports" has a folder of that name to pick.
        Directory.CreateDirectory(Path.Combine(_storage, "Download", "Exports"));

        var screen = PhoneDevice.Run(server, _storage, "answer Allow\ntap Browse\nanswer Exports\nanswer Use this folder\ntap Export\n", Export);

        Assert.Contains("label: Document exported successfully.", screen);
        Assert.Equal("second", File.ReadAllText(Path.Combine(_storage, "Download", "Exports", "b.txt")));
    }

    [Fact]
    public void ExportWithoutFolderShowsMessageAndDownloadsNothing()
    {
        // Split gives one piece more than there are matches, so equal counts before and after mean
        // no new download was logged. The server's log is shared across the collection, which is
        // why counts are compared instead of checking that the text is absent.
        var downloadsBefore = server.Log.ToString().Split("Compressed/docs.zip").Length;

        var screen = PhoneDevice.Run(server, _storage, "answer Allow\ntap Export\nanswer OK\n", Export);

        Assert.Contains("Please select a specific directory to export document.", screen);
        Assert.Equal(downloadsBefore, server.Log.ToString().Split("Compressed/docs.zip").Length);
    }

    [Fact]
    public void SameTokenRunsTheCommandOnce()
    {
        // Export is a property that calls Command on each read, so reading it once gives both runs
        // the very same arguments.
        var launch = Export;
        var first = PhoneDevice.Run(server, _storage, "look\n", launch);
        var second = PhoneDevice.Run(server, _storage, "look\n", launch);

        Assert.Contains("ExportDocumentPage", first);
        Assert.DoesNotContain("ExportDocumentPage", second);
    }
}
