/*
 * Result of a dynamic DNS update: a success flag and an optional exception.
 */
namespace Abstractions.Integrations.Domeneshop;

public record DynDnsRespose(bool Success)
{
    public Exception? Error { get; init; }
}
