// A record that has an ID of its own (an item, a marble, a fish in an aquarium): lists find it by that ID.
public interface IF_GetID
{
    /// <summary>
    /// A 64-bit value, so lookups compare IDs as long, not int.
    /// </summary>
    long ID { get; }
}
