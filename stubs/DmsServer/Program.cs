// Stand-in for the Fennotra web server (account lookup), the document server (sign-in, user
// lookup, checkout, downloads) and the hub that passes reports to the web page. It serves a data
// folder (--data) on the address given by --urls and prints one line for each call it takes.
// A session lives --session-minutes (20 unless given).
//   users.json     [{"username", "password", "accountcode", "id"}]
//   accounts.json  [{"AccountCode", then the fields the account lookup answers}]
//   keys.json      {"<ActionStatusKey>": {"DocumentId", "UserId"}}: the checkout each key stands for
//   documents/<id> each document's content;  zips/<name> each zip by name
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

DmsServer.Create(args).Run();

public record Login(string Username, string Password, string AccountCode);
public record Lookup(string AccountCode);
public record Checkout(long DocumentId, long UserId);
public record ActionStatus(int Action, string ActionStatusKey);

public static class DmsServer
{
    public static WebApplication Create(string[] args, TextWriter log = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        log ??= Console.Out;
        var data = app.Configuration["data"] ?? "data";
        JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, name)));
        var sessionLifetime = TimeSpan.FromMinutes(double.Parse(app.Configuration["session-minutes"] ?? "20"));
        var sessions = new ConcurrentDictionary<string, (long UserId, DateTime Issued)>();
        var locks = new ConcurrentDictionary<long, long>();
        var hubReports = new ConcurrentQueue<string>();
        app.Use(async (context, next) =>
        {
            await next(context);
            lock (log) log.WriteLine($"{context.Request.Method} {context.Request.Path} {context.Response.StatusCode} {context.Items["note"]}");
        });

        app.MapPost("/api/GetFennotraServerEndpoint", (Lookup lookup) =>
            (JsonNode)Load("accounts.json").AsArray().FirstOrDefault(a => (string)a["AccountCode"] == lookup.AccountCode)?.DeepClone()
            ?? new JsonObject { ["IsValid"] = false, ["Message"] = $"Unknown account code {lookup.AccountCode}" });

        app.MapPost("/DMS/Authentication", (Login login, HttpContext context) =>
        {
            context.Items["note"] = context.Request.Headers["X-JD-AuthRequest"].ToString();
            var user = Load("users.json").AsArray().FirstOrDefault(u => (string)u["username"] == login.Username
                && (string)u["password"] == login.Password && (string)u["accountcode"] == login.AccountCode);
            if (user == null)
                return Results.Text("Invalid user name or password", statusCode: 401);
            var sessionId = Guid.NewGuid().ToString("N");
            sessions[sessionId] = ((long)user["id"], DateTime.UtcNow);
            return Results.Json(new { sessionId, isAuthenticated = true, message = "Signed in" });
        });

        app.MapGet("/DMS/User/AuthUserForSession/{sessionId?}", (string sessionId) =>
            sessionId != null && sessions.TryGetValue(sessionId, out var session) && DateTime.UtcNow - session.Issued < sessionLifetime
                ? Results.Json(new { sessionId, userId = session.UserId })
                : Results.Text("Unknown session", statusCode: 401));

        app.MapPost("/DMS/Document/Checkout", (Checkout checkout, HttpContext context) =>
        {
            var holder = locks.GetOrAdd(checkout.DocumentId, checkout.UserId);
            context.Items["note"] = $"document {checkout.DocumentId} held by user {holder}";
            return holder == checkout.UserId;
        });

        app.MapPost("/DMS/Document/CheckoutActionStatus", (ActionStatus status, HttpContext context) =>
        {
            var action = status.Action switch { 0 => "None", 1 => "Open", 2 => "Unlock", _ => status.Action.ToString() };
            context.Items["note"] = $"{status.ActionStatusKey}: {action}";
            var key = Load("keys.json")[status.ActionStatusKey ?? ""];
            if (action == "Unlock" && key != null)
                locks.TryRemove(KeyValuePair.Create((long)key["DocumentId"], (long)key["UserId"]));
            return true;
        });

        app.MapGet("/DMS/Document/File/{id}", (string id) => Download(Path.Combine(data, "documents", id)));
        app.MapGet("/DMS/Document/Compressed/{name}", (string name) => Download(Path.Combine(data, "zips", name)));

        app.MapPost("/hub/{report:regex(^(UpdatePrintDocumentsStatus|UpdateExportDocumentsStatus|SendSelectedDirectory)$)}",
            async (string report, HttpRequest request, HttpContext context) =>
            {
                var body = await new StreamReader(request.Body).ReadToEndAsync();
                hubReports.Enqueue(report + " " + body);
                context.Items["note"] = body;
                return new { error = false, message = $"{report} recorded ({hubReports.Count} reports)" };
            });
        return app;
    }

    static IResult Download(string path) =>
        File.Exists(path) ? Results.File(Path.GetFullPath(path)) : Results.Text($"{Path.GetFileName(path)} not found", statusCode: 404);
}
