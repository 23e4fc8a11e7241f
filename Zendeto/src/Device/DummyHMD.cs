/*
 * Stands in as the HMD when no headset SDK is found. It reports no device as present, and
 * CreateMetrics registers a device ID, the fixed model name and a latency average in the shared
 * MetricPool.
 */
using UnityEngine;
using Zendeto.Metric;
using Zendeto.Engine;
using Zendeto.Log;

namespace Zendeto.Device{
	internal class DummyHMD : HMD,Device{
        private int countCheckIfPresent = 0;

		public DummyHMD(){
		}

		/// <summary>
		/// Returns false on every read. While countCheckIfPresent is above zero, each read also
		/// lowers it by one.
		/// </summary>
		public bool IsPresent{
			get{
				//we pseudo simulate the device connection
                if (countCheckIfPresent > 0)
                {
                    countCheckIfPresent -=1 ;
                    return false;
                }
                else
                {
                    return false;
                }
			}
		}

		#region Metrics

		private ImmutableMetric deviceID;
		private ImmutableMetric deviceModel;
		private RealAverageMetric latency;

		/// <summary>
		/// DeviceID makes a new random string each time it is read, so the immutable metric keeps
		/// whichever 20-character value was read here.
		/// </summary>
		public void  CreateMetrics(){
			//define metrics
			deviceID = new ImmutableMetric("device_id", DeviceID);
			MetricPool.Instance.AddMetric (deviceID);

			deviceModel = new ImmutableMetric("deviceModel", DeviceModel);
			MetricPool.Instance.AddMetric (deviceModel);

			latency = new RealAverageMetric ("latency");
			MetricPool.Instance.AddMetric (latency);
        }

		#endregion

		#region Getters

		public string DeviceID{
			get {
				//Generate a length 20 string valid for a uniq ID
                return Controller.Instance.Toolbox.RandomString(20);
			}
		}


		public double Latency{
			get{
				return 0.0;
			}
		}
		#endregion


		public string DeviceType{
			get {
				return "HMD";
			}
		}

		public string DeviceModel{
			get {
				return "DummyHMD";
			}
		}
	};

}
