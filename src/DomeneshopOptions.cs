namespace Abstractions.Integrations.Domeneshop;

public class DomeneshopOptions
{
    /// <summary>Defaults to the public v0 API; keep the trailing slash.</summary>
    public string? ApiUrl { get; set; }

    /// <summary>
    /// Sent with ClientSecret as HTTP Basic credentials on every request; both are read once at
    /// construction.
    /// </summary>
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
}
