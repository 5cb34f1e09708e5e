/*
 * Wraps a JSON REST API over one HttpClient. The constructor sets the base address, a fixed user
 * agent and Basic credentials, and each method then sends a relative request through that client.
 * Create, update and delete throw on a non-success status. The dynamic DNS update reports failure
 * in its result instead of throwing. EnsureDnsRecordAsync combines the list, create and update
 * calls into an upsert.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;

namespace Abstractions.Integrations.Domeneshop.Internal
{
    public abstract class DomeneShopClientBase : IDomeneShopClient
    {
        private const string API_URL = "https://api.domeneshop.no/v0/";
        private const string CLIENT_NAME = "Abstractions.Domeneshop.Client";
        private const string CLIENT_VERSION = "1.0";

        internal readonly HttpClient http;

        protected DomeneShopClientBase(HttpClient client, DomeneshopOptions options)
        {
            http = client;
            // A null ApiUrl falls back to the built-in endpoint, and every relative path below
            // resolves against this address.
            client.BaseAddress = new Uri(options.ApiUrl ?? API_URL);

            // Clearing first stops a user agent already set on the client from being sent
            // alongside this one.
            client.DefaultRequestHeaders.UserAgent.Clear();
            client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(CLIENT_NAME, CLIENT_VERSION));
            ConfigureHttpClient(options);
        }

        protected void ConfigureHttpClient(DomeneshopOptions options)
        {
            // The id and secret are joined as id:secret and base64-encoded for Basic auth; ASCII
            // encoding turns any non-ASCII character into '?'.
            var bytes = Encoding.ASCII.GetBytes($"{options.ClientId}:{options.ClientSecret}");
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(bytes));
        }

        public async Task<ObjectId?> CreateDnsRecordAsync(int domain, DnsRecord record)
        {
            using var response = await http.PostAsJsonAsync($"domains/{domain}/dns", record);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<ObjectId>();
        }

        /// <summary>
        /// A match is found with DnsRecord's == operator. With no match, the record is created and
        /// gets the new id; otherwise it takes the existing id and is sent with PUT. Either way the
        /// caller's own object is changed and returned.
        /// </summary>
        public async Task<DnsRecord> EnsureDnsRecordAsync(int domain, DnsRecord record)
        {
            var existing = (await GetDnsRecordsAsync(domain)).FirstOrDefault(r => r == record);
            if (existing == null)
            {
                var created = await CreateDnsRecordAsync(domain, record);
                record.Id = created!.Id;
                return record;
            }
            record.Id = existing.Id;
            return await UpdateDnsRecordAsync(domain, record);
        }

        public Task<DnsRecord?> GetDnsRecordAsync(int domain, int record)
        {
            return http.GetFromJsonAsync<DnsRecord>($"domains/{domain}/dns/{record}");
        }

        public Task<DnsRecord[]> GetDnsRecordsAsync(int domain)
        {
            return http.GetFromJsonAsync<DnsRecord[]>($"domains/{domain}/dns");
        }

        public Task<Domain?> GetDomainAsync(int domain)
        {
            return http.GetFromJsonAsync<Domain>($"domains/{domain}");
        }

        public Task<Domain[]> GetDomainsAsync()
        {
            return http.GetFromJsonAsync<Domain[]>("domains");
        }

        public async Task<DnsRecord> UpdateDnsRecordAsync(int domain, DnsRecord record)
        {
            // The response body is not read, so this returns the same object that was sent.
            using var response = await http.PutAsJsonAsync($"domains/{domain}/dns/{record?.Id}", record);
            response.EnsureSuccessStatusCode();
            return record;
        }

        public async Task DeleteDnsRecordAsync(int domain, int record)
        {
            using var response = await http.DeleteAsync($"domains/{domain}/dns/{record}");
            response.EnsureSuccessStatusCode();
        }

        public async Task<DynDnsRespose> UpdateDynamicDnsAsync(string hostname)
        {
            // Network errors and non-success statuses are caught and returned in the result.
            try
            {
                using var response = await http.GetAsync("dyndns/update?hostname="+hostname);
                response.EnsureSuccessStatusCode();
                return new DynDnsRespose(true);
            }
            catch (Exception ex)
            {
                return new DynDnsRespose(false) { Error = ex };
            }
        }
    }

}
