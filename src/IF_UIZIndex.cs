/// <summary>
/// Anything with an integer ZIndex that others can both read and set.
/// </summary>
public interface IF_UIZIndex
{
    int ZIndex { get; set; }
}
