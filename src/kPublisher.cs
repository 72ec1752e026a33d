/// <summary>
/// Store the build is published in. Sent to the server as an int (resversion?platform=).
/// </summary>
public enum kPublisher
{
    editor = 0,
    iOSAppStore = 1,
    androidTaptap = 2
}
