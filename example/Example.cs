/*
 * Command-line sample that reads an API URL, client id, secret and hostname from its four
 * arguments, updates that hostname's dynamic DNS, then prints each domain with its DNS records.
 */
#:project ../src/Domeneshop.csproj
#:property PublishAot=false
using Abstractions.Integrations.Domeneshop;

using var client = new DomeneshopClient(new() { ApiUrl = args[0], ClientId = args[1], ClientSecret = args[2] });
var update = await client.UpdateDynamicDnsAsync(args[3]);
Console.WriteLine(update.Success ? $"Updated {args[3]}" : update.Error?.Message);
foreach (var domain in await client.GetDomainsAsync())
{
    Console.WriteLine(domain.Name);
    foreach (var record in await client.GetDnsRecordsAsync(domain.Id))
        Console.WriteLine($"  {record.Host} {record.Type} {record.Data}");
}
