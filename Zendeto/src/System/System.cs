namespace Zendeto.System
{
    /// <summary>
    /// Because this namespace exists, a bare System inside Zendeto resolves here rather than to
    /// the framework.
    /// </summary>
    class System
    {
    }
}
