/*
 * Linux system class with only an empty constructor; no metrics or getters.
 */
using Zendeto.Metric;

namespace Zendeto.System{
	public class LinuxSystem{

		#region Metrics
		#endregion


		#region Getters
		#endregion
		public LinuxSystem(){
		}

		
	}
}
