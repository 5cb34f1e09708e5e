/*
 * Domain with a numeric id; the JSON field "domain" fills Name.
 */
using System.Text.Json.Serialization;

namespace Abstractions.Integrations.Domeneshop;

public class Domain
{
    public int Id { get; set; }

    [JsonPropertyName("domain")]
    public string? Name { get; set; }
}
