/*
 * Builds the API client on a fresh HttpClient that it owns and disposes with itself.
 */
using Abstractions.Integrations.Domeneshop.Internal;

namespace Abstractions.Integrations.Domeneshop;

public class DomeneshopClient : DomeneShopClientBase, IDisposable
{
    public DomeneshopClient(DomeneshopOptions options) : base(new(), options)
    {
    }

    public void Dispose() => http.Dispose();
}
