namespace Abstractions.Integrations.Domeneshop;

public class DomeneshopOptions
{
    /// <summary>
    /// Sent with ClientSecret as HTTP Basic credentials on every request; both are read once at
    /// construction.
    /// </summary>
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
}
