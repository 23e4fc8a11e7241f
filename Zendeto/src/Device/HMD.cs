namespace Zendeto.Device
{
    /// <summary>
    /// The headset kind of Device; the device factory holds the chosen headset as one.
    /// </summary>
    public interface HMD : Device
    {
    }
}
