/// <summary>
/// Enumerates two build variants of the app, numbered from zero.
/// </summary>
public enum AppType
{
    GooglePlay_iOsFree,
    Amazon_iOsFull,
}
