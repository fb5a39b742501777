/*
 * Runs the device app end to end against ServerFixture, giving each test its own temporary folder
 * as external storage. Commands are packed the way the web page sends them. Input lines answer the
 * app's prompts in order. The tests then check the printed screen, the files in the Checkout
 * folder and the server log.
 */
using System.IO.Compression;
using System.Text;
using Fennotra.Native.BusinessLayer.Models;
using Xunit;

namespace Fennotra.Tests;

[Collection("server")]
public class ViewAndMailTests(ServerFixture server)
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so every fact gets a fresh storage
    /// folder.
    /// </summary>
    readonly string _storage = Directory.CreateTempSubdirectory("sdcard").FullName;

    string CheckoutFile(string name) => Path.Combine(_storage, "Fennotra Document", "Checkout", name);

    /// <summary>A command whose DataJsonStr is base64 of the gzip of the JSON, as the web page sends it.</summary>
    static string[] Packed(string action, string json)
    {
        // The gzip stream is disposed before ToArray is called, which flushes the compressed data
        // into the buffer. Reading the buffer earlier would give truncated data.
        var buffer = new MemoryStream();
        using (var gzip = new GZipStream(buffer, CompressionLevel.Optimal))
            gzip.Write(Encoding.UTF8.GetBytes(json));
        // The triple-dollar raw string keeps the JSON braces literal, so only {{{...}}} is
        // interpolated.
        return PhoneDevice.Command($$$"""{"Action":"{{{action}}}","Data":{"DataJsonStr":"{{{Convert.ToBase64String(buffer.ToArray())}}}"}}""");
    }

    /// <summary>
    /// The document name is always report.pdf, whatever the document id.
    /// </summary>
    static string[] View(long documentId, long userId, string key) =>
        Packed("ViewDocument", $$"""{"DocumentId":{{documentId}},"DocumentName":"report.pdf","UserId":{{userId}},"ActionStatusKey":"{{key}}"}""");

    [Fact]
    public void ViewDocumentChecksOutDownloadsAndOpens()
    {
        var screen = PhoneDevice.Run(server, _storage, "answer Allow\n", View(42, 7, "anna-42"));

        Assert.Contains("[activity] android.intent.action.VIEW content://com.fennotra.nativeapp.fileprovider/Fennotra%20Document/Checkout/report.pdf application/pdf", screen);
        Assert.Contains("label: Document checkout successfully.", screen);
        Assert.Equal("the report", File.ReadAllText(CheckoutFile("report.pdf")));
        Assert.Contains("anna-42: Open", server.Log.ToString());
    }

    [Fact]
    public async Task CheckoutRefusedOrReplaced()
    {
        // User 7 first checks out document 43 through the library. User 8's later attempt is then
        // refused, and the server logs an Unlock for key ben-43.
        Assert.True(await server.Documents().CheckoutDocument(new CheckoutDocRequest { DocumentId = 43, UserId = 7 }));

        var refused = PhoneDevice.Run(server, _storage, "answer Allow\n", View(43, 8, "ben-43"));
        Assert.Contains("User cannot checkout requested file.", refused);
        Assert.Contains("ben-43: Unlock", server.Log.ToString());
        Assert.False(File.Exists(CheckoutFile("report.pdf")));

        // When a local copy exists, the second answer decides the outcome: "No" keeps the local
        // copy, and "Yes" replaces it with the server's body.
        File.WriteAllText(CheckoutFile("report.pdf"), "mine");
        PhoneDevice.Run(server, _storage, "answer Allow\nanswer No\n", View(42, 7, "anna-42"));
        Assert.Equal("mine", File.ReadAllText(CheckoutFile("report.pdf")));

        PhoneDevice.Run(server, _storage, "answer Allow\nanswer Yes\n", View(42, 7, "anna-42"));
        Assert.Equal("the report", File.ReadAllText(CheckoutFile("report.pdf")));
        // Replacing the file leaves exactly one file in Checkout.
        Assert.Single(Directory.GetFiles(Path.GetDirectoryName(CheckoutFile("report.pdf"))));
    }

    [Fact]
    public void SendMailComposesTheExtractedAttachments()
    {
        var screen = PhoneDevice.Run(server, _storage, "answer Allow\n",
            Packed("SendMail", """{"Attachment":"docs.zip","EmailRecipients":["ann@example.org","bob@example.org"],"EmailSubject":"Docs","EmailBody":"Here they are"}"""));

        // The screen joins the recipients with ", ".
        Assert.Contains("Subject: Docs\nBody: Here they are\nTo: ann@example.org, bob@example.org\n", screen);
        // Each attachment extracted from docs.zip is listed with its MIME type.
        Assert.Contains("/a.txt (text/plain)", screen);
        Assert.Contains("/b.txt (text/plain)", screen);
    }
}
