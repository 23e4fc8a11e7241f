/*
 * Represents a GearVR headset that publishes its smartphone ID, a fixed model name and an averaged
 * latency to the shared metric pool.
 */
using UnityEngine;
using Zendeto.Metric;
using Zendeto.Device;

namespace Zendeto.Device {
	public class GearVRHMD : HMD, Device
	{		
		string smartphoneID;

		ImmutableMetric deviceID;
		ImmutableMetric deviceModel;
		/// <summary>
		/// Null until CreateMetrics runs, and each call to it adds fresh metric instances to the
		/// pool.
		/// </summary>
		RealAverageMetric latency;

		public GearVRHMD (string smartphoneID) {
			OVRDevice.IsHMDPresent (); 
			this.smartphoneID = smartphoneID;
		}	
		
		#region Implementation of HMD	
		
		public bool IsPresent{ 
			get { 
				return true; 
			} 
		}
		
		public void CreateMetrics () {
			deviceID = new ImmutableMetric("device_id", smartphoneID);
			MetricPool.Instance.AddMetric(deviceID);
			deviceModel = new ImmutableMetric("deviceModel","GearVR");
			MetricPool.Instance.AddMetric(deviceModel);
			latency = new RealAverageMetric("latency");
			MetricPool.Instance.AddMetric(latency);
		}
		
		#endregion		
	}
}
