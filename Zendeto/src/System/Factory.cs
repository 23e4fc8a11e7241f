/*
 * System factory with only an empty constructor; it builds and stores nothing.
 */
using Zendeto.Metric;

namespace Zendeto.System{
	internal class Factory{
		
		public Factory(){
		}
	}
}
