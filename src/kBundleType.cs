/// <summary>
/// Asset bundles kept by BundleLoader.
/// </summary>
public enum kBundleType
{
    commonData = 0
}
