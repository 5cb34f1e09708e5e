/*
 * Holds the id returned when a DNS record is created.
 */
namespace Abstractions.Integrations.Domeneshop;

public class ObjectId
{
    public int Id { get; set; }
}
