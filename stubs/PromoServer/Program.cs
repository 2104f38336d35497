// Replaces the promo server that PromoMgr asks, which is not here. It answers the promotion list of
// a language from promos.json beside it and serves the pictures in pics/, on 127.0.0.1 at the port
// given on the command line. The game reaches it through http_proxy, so requests come in proxy form,
// with an absolute URL on the request line, which Kestrel takes as it takes a path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

string root = AppContext.BaseDirectory;
var promos = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(root, "promos.json")));
WebApplication app = WebApplication.Create();

app.MapGet("/index/index/promolist", (string AppID, string lang) =>
    Results.Json(new { state = "1", msg = "ok", data = promos.TryGetValue(lang ?? "en", out JsonElement list) ? list : promos["en"] }));

app.MapGet("/pics/{name}", (string name) =>
{
    string path = Path.Combine(root, "pics", Path.GetFileName(name));
    return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
});

app.Run($"http://127.0.0.1:{args[0]}");
