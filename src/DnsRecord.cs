namespace Abstractions.Integrations.Domeneshop;

/// <summary>
/// Equal when Host and Type are equal; Id, Ttl and Data are not compared.
/// </summary>
public record DnsRecord
{
    public int? Id { get; set; }
    public string? Host { get; set; }
    public int? Ttl { get; set; }
    public string? Type { get; set; }
    public string? Data { get; set; }

    public virtual bool Equals(DnsRecord? other) => other is not null && Host == other.Host && Type == other.Type;

    public override int GetHashCode() => HashCode.Combine(Host, Type);
}
