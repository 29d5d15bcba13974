// A data row that has a display text.
public interface IF_GetText
{
    /// <summary>
    /// A method, not a property, so a row may build its text per call.
    /// </summary>
    string GetText();
}
