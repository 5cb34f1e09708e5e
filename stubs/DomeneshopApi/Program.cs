// Stand-in for the Domeneshop API (v0): Basic credentials from --ClientId/--ClientSecret, the
// domains named in --Domains (ids 1, 2, ...), DNS records kept in memory.
using System.Text;
using System.Text.Json.Nodes;

Program.Build(args).Run();

public partial class Program
{
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var config = app.Configuration;
        var auth = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes($"{config["ClientId"]}:{config["ClientSecret"]}"));
        var domains = (config["Domains"] ?? "").Split(',').Select((name, i) => new { id = i + 1, domain = name }).ToArray();
        var dns = domains.ToDictionary(d => d.id, d => new Dictionary<int, JsonObject>());
        var nextId = 0;

        app.Use((context, next) => context.Request.Headers.Authorization == auth ? next(context) : Results.Unauthorized().ExecuteAsync(context));
        // Only id and domain are listed for each domain here, while the Domeneshop API also
        // returns fields such as status, nameservers and dates.
        app.MapGet("/v0/domains", () => domains);
        var domain = app.MapGroup("/v0/domains/{id}");
        domain.MapGet("", (int id) => domains.FirstOrDefault(d => d.id == id) is { } d ? Results.Ok(d) : Results.NotFound());
        domain.MapGet("/dns", (int id) => dns.TryGetValue(id, out var records) ? Results.Ok(records.Values) : Results.NotFound());
        domain.MapGet("/dns/{recordId}", (int id, int recordId) =>
            dns.GetValueOrDefault(id)?.GetValueOrDefault(recordId) is { } r ? Results.Ok(r) : Results.NotFound());
        domain.MapPost("/dns", (int id, JsonObject record) =>
        {
            if (!dns.TryGetValue(id, out var records)) return Results.NotFound();
            record["id"] = ++nextId;
            records[nextId] = record;
            return Results.Created($"dns/{nextId}", new { id = nextId });
        });
        domain.MapPut("/dns/{recordId}", (int id, int recordId, JsonObject record) =>
        {
            if (dns.GetValueOrDefault(id)?.ContainsKey(recordId) != true) return Results.NotFound();
            record["id"] = recordId;
            dns[id][recordId] = record;
            return Results.NoContent();
        });
        domain.MapDelete("/dns/{recordId}", (int id, int recordId) =>
            dns.GetValueOrDefault(id)?.Remove(recordId) == true ? Results.NoContent() : Results.NotFound());
        // Only hostname is read and an A record is written from the caller's address; the
        // Domeneshop API also accepts a myip parameter and can set AAAA records.
        app.MapGet("/v0/dyndns/update", (string hostname, HttpContext context) =>
        {
            var d = domains.FirstOrDefault(d => hostname == d.domain || hostname.EndsWith("." + d.domain));
            if (d == null) return Results.NotFound();
            var host = hostname == d.domain ? "@" : hostname[..^(d.domain.Length + 1)];
            var record = dns[d.id].Values.FirstOrDefault(r => (string?)r["host"] == host && (string?)r["type"] == "A")
                ?? new JsonObject { ["id"] = ++nextId, ["host"] = host, ["type"] = "A" };
            record["data"] = context.Connection.RemoteIpAddress?.ToString();
            dns[d.id][(int)record["id"]!] = record;
            return Results.NoContent();
        });
        return app;
    }
}
