/*
 * Contract for a component exposing a presence flag and metric creation.
 */
using System;

namespace Zendeto.Device
{
    public interface Device
    {
        Boolean IsPresent
        {
            get;
        }

        void CreateMetrics();
    }
}
