/*
 * Tests DomeneshopClient against the in-process API built by Program.Build, configured with
 * credentials id/secret and two domains: example.no gets id 1 and example.com gets id 2. xunit
 * makes a new class instance for each test, so InitializeAsync builds and starts a fresh server
 * for each test, and DNS records never carry over between tests. DisposeAsync releases the client
 * before the server.
 */
using System.Net;
using Abstractions.Integrations.Domeneshop;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Domeneshop.Tests;

public class DomeneshopClientTests : IAsyncLifetime
{
    private WebApplication api = null!;
    private DomeneshopClient client = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS pick a free port. The real address only exists after StartAsync, and
        // Connect reads it from api.Urls.
        api = Program.Build(["--urls", "http://127.0.0.1:0", "--ClientId", "id", "--ClientSecret", "secret", "--Domains", "example.no,example.com"]);
        await api.StartAsync();
        client = Connect("secret");
    }

    public async Task DisposeAsync()
    {
        client.Dispose();
        await api.DisposeAsync();
    }

    /// <summary>
    /// The base URL is the server address plus "/v0/", the prefix every API route uses.
    /// </summary>
    private DomeneshopClient Connect(string secret) => new(new() { ApiUrl = api.Urls.First() + "/v0/", ClientId = "id", ClientSecret = secret });

    private static DnsRecord Www(string type = "A", string data = "192.0.2.1") => new() { Host = "www", Type = type, Data = data };

    [Fact]
    public async Task GetsDomains()
    {
        Assert.Equal(["example.no", "example.com"], (await client.GetDomainsAsync()).Select(d => d.Name));
        Assert.Equal("example.com", (await client.GetDomainAsync(2))!.Name);
        // No domain has id 9, so the server answers 404, and the client is expected to throw
        // rather than return null.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.GetDomainAsync(9));
    }

    [Fact]
    public async Task CreatesAndGetsRecords()
    {
        var id = (await client.CreateDnsRecordAsync(1, Www()))!.Id;
        Assert.Equal("192.0.2.1", (await client.GetDnsRecordAsync(1, id))!.Data);
        Assert.Equal([id], (await client.GetDnsRecordsAsync(1)).Select(r => r.Id));
    }

    [Fact]
    public async Task UpdatesAndDeletesRecord()
    {
        var id = (await client.CreateDnsRecordAsync(1, Www()))!.Id;
        // Www() sets no Id, so the id of the created record is copied in to point the update at
        // that record.
        await client.UpdateDnsRecordAsync(1, Www(data: "192.0.2.2") with { Id = id });
        Assert.Equal("192.0.2.2", (await client.GetDnsRecordAsync(1, id))!.Data);
        await client.DeleteDnsRecordAsync(1, id);
        Assert.Empty(await client.GetDnsRecordsAsync(1));
    }

    [Fact]
    public async Task EnsuresRecordByHostAndType()
    {
        var created = await client.EnsureDnsRecordAsync(1, Www());
        // Same host and type with new data is expected to update the first record in place and
        // keep its Id. The TXT call differs in type, so it adds a second record.
        var updated = await client.EnsureDnsRecordAsync(1, Www(data: "192.0.2.2"));
        await client.EnsureDnsRecordAsync(1, Www("TXT", "text"));
        Assert.Equal(created.Id, updated.Id);
        Assert.Equal(["192.0.2.2", "text"], (await client.GetDnsRecordsAsync(1)).Select(r => r.Data));
    }

    [Fact]
    public async Task UpdatesDynamicDns()
    {
        Assert.True((await client.UpdateDynamicDnsAsync("home.example.com")).Success);
        var record = Assert.Single(await client.GetDnsRecordsAsync(2));
        // The server takes host "home" by removing ".example.com" from the hostname, and takes the
        // data from the caller's loopback address.
        Assert.Equal(("home", "A", "127.0.0.1"), (record.Host, record.Type, record.Data));
        // example.org matches no configured domain, so the server answers 404. The client reports
        // this in the result's Error and does not throw.
        var failed = await client.UpdateDynamicDnsAsync("home.example.org");
        Assert.False(failed.Success);
        Assert.IsType<HttpRequestException>(failed.Error);
    }

    [Fact]
    public async Task RefusesWrongSecret()
    {
        using var wrong = Connect("wrong");
        // The wrong secret gives a Basic header that does not match the server's, so every request
        // gets 401, and the status code is carried on the exception.
        var error = await Assert.ThrowsAsync<HttpRequestException>(wrong.GetDomainsAsync);
        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
    }
}
