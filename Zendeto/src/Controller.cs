using UnityEngine;
using System;
using Zendeto.Metric;

namespace Zendeto{
	/*
		Main class
	*/
	public sealed class Controller{

		#region main control interval
		/// <summary>
		/// Both intervals are in milliseconds: metrics are resent and a ping goes out every 20 s
		/// once a headset is found, and presence is polled every 2 s until then.
		/// </summary>
		private const int mainLoopInterval = 20000;
		private const int checkIfHMDConnectedInterval = 2000;
		#endregion

		#region singleton pattern
		//A static variable gets instantiated only once in the duration of an application.
		private static volatile Controller instance;

		//ThreadSafe version of the singleton pattern
		private static object syncRoot = new object();
		#endregion

		#region Optionnal Network INIT params
		/*
			Identification 
		*/

		//appID and appSecret could be registered here :  
		private string appID;
		private string appSecret;

		#endregion

		#region Optionnal Ad Unit Params

		#endregion 

		/*
			Managers
		*/
		private Device.Factory deviceFactory;
		private Engine.Factory engineFactory;

		/*
			Wrappers
		*/

		private NativeWrapper nativeWrapper;

		private Toolbox toolbox;

		public Toolbox Toolbox{
			get {
				return toolbox;
			}
		}

		/*
			Timers
		*/
		private global::System.Threading.Timer checkIfHMDConnectedTimer;
		private global::System.Threading.Timer mainTimer;
		

		/// <summary>
		/// Order matters: the engine must exist before its logger plugin is registered and before
		/// the device factory, which passes it to the headset constructors.
		/// </summary>
		private Controller(){
			toolbox = new Toolbox();
			engineFactory = new Engine.Factory();
			Log.Logger.Instance.AddPlugin(engineFactory.Engine.LoggerPlugin);
			deviceFactory = new Device.Factory(engineFactory.Engine);
			nativeWrapper = new NativeWrapper();
		}

		//Instance Getter
		public static Controller Instance{
			get {
				//for extra performance, we don't lock controller instance in race condition (initial lock)
				if (Controller.instance == null) {
					//but inside, we lock if we aren't sure that not other Controller.Instance has inited the port
					lock (syncRoot) {
						// Second check under the lock so two threads racing past the first check
						// cannot both build a Controller.
						if (Controller.instance == null) {
							Controller.instance = new Controller ();
						}
					}
				}
				return Controller.instance;
			}
		}

        //Starter for configured Apps
		public void Start(string appID, string appSecret){
            // Either credential missing or empty stops start-up entirely: no engine metrics and no
            // polling timer, only a warning.
            if (appID == null || appID == "") {
                Log.Logger.Instance.Log(Log.Logger.Type.WARNING, "App ID is not defined, please check Zendeto VR parameters");
			} else if (appSecret == null || appSecret == "") {
                Log.Logger.Instance.Log(Log.Logger.Type.WARNING, "App Secret is not defined, please check Zendeto VR parameters");
            }else{
                //Metrics of the eninge are send at initial step but they are not needed by the plugin
                //then we could send them as the application is started
				this.appID = appID;
				this.appSecret = appSecret;
                // Credentials are stored before the timer starts because the poll callback reads
                // them from the fields.
                engineFactory.Engine.CreateMetrics();

				// Due time 0 makes the first presence check run at once on a thread-pool thread,
				// then every 2 s.
				checkIfHMDConnectedTimer = new global::System.Threading.Timer(checkIfHMDConnected, this, 0, checkIfHMDConnectedInterval);
            }
		}

		private void checkIfHMDConnected(object parameter){
			// Runs on a pool thread, and with a long-running check two callbacks can overlap; under
			// the lock, only the first to find no mainTimer starts analytics.
			lock (syncRoot) {
				if (deviceFactory.Hmd.IsPresent) {
					if (mainTimer == null) {
						StartAnalytics(appID, appSecret);
					}
					// Period -1 stops further polling once analytics has started.
					checkIfHMDConnectedTimer.Change(-1, -1);
				}
			}

		}

		/// <summary>
		/// Device metrics must be created and all metrics set before connecting, so the first
		/// connection carries them.
		/// </summary>
		private void StartAnalytics(string appID, string appSecret){
			deviceFactory.Hmd.CreateMetrics();

			SendAllMetrics();
			nativeWrapper.Connect (appID, appSecret);
			// First ping comes one full interval after connecting, not immediately.
			mainTimer = new global::System.Threading.Timer(pingLoop, this, mainLoopInterval, mainLoopInterval);    
		}

		/// <summary>
		/// Static metrics are sent once here; the dynamic ones are resent on every ping.
		/// </summary>
		private void SendAllMetrics(){
			foreach (Zendeto.Metric.Metric metric in MetricPool.Instance.GetListOfStaticMetrics()) {
				nativeWrapper.SetMetric (metric.Key, metric.Value);
			}
			SendRecurrentMetrics ();
		}

		private void SendRecurrentMetrics(){
			nativeWrapper.SetInternalMetrics ();
			foreach (Zendeto.Metric.Metric metric in MetricPool.Instance.GetListOfDynamicMetrics()) {
				nativeWrapper.SetMetric (metric.Key, metric.Value);
			}

		}

		private void pingLoop(object parameter){
			SendRecurrentMetrics ();
			nativeWrapper.Ping ();
		}
	}
}
