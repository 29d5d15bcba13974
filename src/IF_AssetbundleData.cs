// A data row whose resources stand in an asset bundle of their own.
public interface IF_AssetbundleData
{
    /// <summary>
    /// Read-only: the row names its bundle and callers only read it.
    /// </summary>
    string AssetBundleName { get; }
}
