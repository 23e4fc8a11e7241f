/*
 * Fallback engine used when the Unity engine can't be built. It logs through DummyLoggerPlugin,
 * creates no metrics and returns a random system ID.
 */
using UnityEngine;
using Zendeto.Metric;

namespace Zendeto.Engine{
    /*
			Generic class for generic engine
	*/
    public class DummyEngine : Engine
    {

        private DummyLoggerPlugin loggerPlugin;
        
        public DummyEngine()
        {

            //pseudo simulate
            loggerPlugin = new DummyLoggerPlugin();
        }

		public Log.LoggerPlugin LoggerPlugin{
			get {
				return loggerPlugin;
			}
		}	

        public void CreateMetrics(){
			//nothing
        }

		/// <summary>
		/// Each call builds a new Toolbox, so each call gives a separate 20-character ID.
		/// </summary>
		public string GetSystemID(){
			return new Toolbox().RandomString(20);
		}

    }
}
