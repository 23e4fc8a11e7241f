/*
 * Contract exposing metric creation, a system ID string and a logger plugin.
 */
namespace Zendeto.Engine
{
    public interface Engine
    {
        void CreateMetrics();
        string GetSystemID();
        Log.LoggerPlugin LoggerPlugin { get; }
    }
}
