/*
 * Exposes an Oculus headset as a device. IsPresent asks Hmd.Detect whether any headset is
 * connected. CreateMetrics reads the headset descriptor and registers its serial number, model
 * name and a latency average in the shared MetricPool. The metric fields stay null until
 * CreateMetrics runs.
 */
using Ovr;

namespace Zendeto.Device
{
	/// <summary>
	/// Zendeto device Oculus HMD.
	/// Implementación del dispositivo OculusHMD.
	/// </summary>
	public class OculusHMD : HMD, Device
	{
		private Metric.ImmutableMetric deviceID, deviceModel;
		private Metric.RealAverageMetric latency;
		
		public event Metric.ValueContainer.UpdateMetricHandler latencyUpdated;
		
		public OculusHMD()
		{
			OVRManager.capiHmd.GetDesc();
		}

		public bool IsPresent 
		{
			get
			{
				return (Hmd.Detect() > 0);
			}
		}

		public void CreateMetrics()
		{
			HmdDesc desc = OVRManager.capiHmd.GetDesc();
			
			deviceID = new Metric.ImmutableMetric("device_id",desc.SerialNumber);
			Metric.MetricPool.Instance.AddMetric (deviceID);
			
			deviceModel = new Metric.ImmutableMetric("deviceModel","Oculus "+DeviceModel);
			Metric.MetricPool.Instance.AddMetric (deviceModel);
			
			latency = new Metric.RealAverageMetric("latency");
			// Seeds the latency average with zero so the metric already holds a value when it is
			// added to the pool.
			latency.Update(this, new Metric.RealValueContainer(0));
			Metric.MetricPool.Instance.AddMetric (latency);
		}

		/// <summary>
		/// Maps the headset type to a short name, so DK2 gives "DK2" and CreateMetrics registers
		/// "Oculus DK2". Any unlisted type gives "Unknown".
		/// </summary>
		private string DeviceModel {
			get {
				HmdDesc desc = OVRManager.capiHmd.GetDesc();
				string type;
				switch(desc.Type)
				{
				case HmdType.DK1:
					type = "DK1";
					break;
				case HmdType.DK2:
					type = "DK2";
					break;
				case HmdType.DKHD:
					type = "DKHD";
					break;
				case HmdType.None:
					type = "None";
					break;
				case HmdType.Other:
					type = "Other";
					break;
				default:
					type = "Unknown";
					break;
				}
				return type;
			}
		}
	}
}
