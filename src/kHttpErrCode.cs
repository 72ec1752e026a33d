/// <summary>
/// errCode of an HTTP reply. 0 is success; -99 is set locally when the request could not be made.
/// The name is used in the text key ui_httpErrorMessage_<name>.
/// </summary>
public enum kHttpErrCode
{
    networkError = -99,
    success = 0,
    accountTaken = 1001,
    accountNotFound = 1002,
    wrongPassword = 1003
}
