// Stand-ins for the headset SDKs (Oculus, GearVR, Cardboard); no device is rebuilt. With no headset
// plugged in, the call each headset class makes at construction throws, as it does where that SDK is
// not in the build. The host or a test plugs one in.
using System;

namespace Ovr
{
    public enum HmdType
    {
        None,
        DK1,
        DKHD,
        DK2,
        Other
    }

    public struct HmdDesc
    {
        public HmdType Type;
        public string SerialNumber;
    }

    public class Hmd
    {
        /// <summary>The headset plugged in, or null.</summary>
        public static Hmd plugged;
        private readonly HmdDesc desc;

        public Hmd(HmdType type, string serialNumber)
        {
            desc = new HmdDesc { Type = type, SerialNumber = serialNumber };
        }

        /// <summary>How many headsets are connected.</summary>
        public static int Detect()
        {
            return plugged == null ? 0 : 1;
        }

        public HmdDesc GetDesc()
        {
            return desc;
        }
    }
}

public static class OVRManager
{
    public static Ovr.Hmd capiHmd
    {
        get
        {
            if (Ovr.Hmd.plugged == null) throw new DllNotFoundException("Oculus SDK: no headset");
            return Ovr.Hmd.plugged;
        }
    }
}

public static class OVRDevice
{
    public static bool plugged;

    public static bool IsHMDPresent()
    {
        if (plugged == false) throw new DllNotFoundException("GearVR SDK: no headset");
        return true;
    }
}

public class Cardboard
{
    public static bool plugged;

    public static Cardboard SDK
    {
        get
        {
            if (plugged == false) throw new DllNotFoundException("Cardboard SDK: no headset");
            return new Cardboard();
        }
    }

    public bool InCardboard { get { return true; } }
}
