/*
 * Declares asynchronous operations on numeric domain and record ids: list and fetch domains,
 * create, fetch, list, update, ensure and delete DNS records, and run a dynamic DNS update for a
 * hostname.
 */
namespace Abstractions.Integrations.Domeneshop;

public interface IDomeneShopClient
{
    Task<ObjectId?> CreateDnsRecordAsync(int domain, DnsRecord record);
    Task<DnsRecord> EnsureDnsRecordAsync(int domain, DnsRecord record);
    Task<DnsRecord?> GetDnsRecordAsync(int domain, int record);
    Task<DnsRecord[]> GetDnsRecordsAsync(int domain);
    Task<Domain?> GetDomainAsync(int domain);
    Task<Domain[]> GetDomainsAsync();
    Task<DnsRecord> UpdateDnsRecordAsync(int domain, DnsRecord record);
    Task DeleteDnsRecordAsync(int domain, int record);
    Task<DynDnsRespose> UpdateDynamicDnsAsync(string hostname);
}
