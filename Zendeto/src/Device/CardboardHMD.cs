/*
 * Models a phone-based headset as a device that always reports itself present; CreateMetrics
 * registers its identifier, model and averaged latency in the shared metric pool.
 */
namespace Zendeto.Device {
	public class CardboardHMD : HMD, Device {

		private string smartphoneID;
		private Metric.ImmutableMetric deviceID;
		private Metric.ImmutableMetric deviceModel;
		private Metric.RealAverageMetric latency;

		public CardboardHMD(string smartphoneID) {
			if (global::Cardboard.SDK.InCardboard) {
			}
			this.smartphoneID = smartphoneID;
		}

		public bool IsPresent
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The metric fields stay null until this runs; each call creates new metric objects and
		/// hands them to the shared pool.
		/// </summary>
		public void CreateMetrics() {
			deviceID = new Metric.ImmutableMetric("device_id", smartphoneID);
			Metric.MetricPool.Instance.AddMetric(deviceID);
			deviceModel = new Metric.ImmutableMetric("deviceModel", "Google Cardboard");
			Metric.MetricPool.Instance.AddMetric(deviceModel);
			latency = new Metric.RealAverageMetric("latency");
			Metric.MetricPool.Instance.AddMetric(latency);
		}

	}
	
}
