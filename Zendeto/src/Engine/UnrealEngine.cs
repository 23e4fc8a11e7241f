/*
 * Class with only an empty constructor; it holds no state and implements no interface.
 */
using Zendeto.Metric;

namespace Zendeto.Engine{
	public class UnrealEngine{

		#region Metrics
		
		#endregion


		#region Getters
		#endregion
		public UnrealEngine(){
		}
	}
}
