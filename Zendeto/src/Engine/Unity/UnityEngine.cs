/*
 * Adapts the engine to Unity by supplying a console logger plugin, a device ID and a set of
 * metrics. The constructor creates a GameObject carrying UnityGateway, and CreateMetrics must run
 * after it because it looks up that component to subscribe the frame-rate average to its events.
 * The other metrics snapshot hardware and quality settings once, when CreateMetrics runs.
 * UnityGateway counts frames in Update and, after each refresh window, raises FrameRateUpdated
 * with frames per second.
 */
using UnityEngine;
using System;

using Zendeto.Log;
using Zendeto.Metric;

namespace Zendeto.Engine.Unity {
    public class UnityEngine : Engine {

        private UnityLoggerPlugin loggerPlugin = null;
        private GameObject unityGateway = null;
        /// <summary>
        /// Fed only through FrameRateUpdated, so it receives one value per refresh window rather
        /// than one per frame.
        /// </summary>
        private RealAverageMetric frameRate;

        private ImmutableMetric graphicsDeviceVendor;
        private ImmutableMetric graphicsDeviceName;
        private ImmutableMetric graphicsMemorySize;
        private ImmutableMetric processorCount;
        private ImmutableMetric processorType;
        private ImmutableMetric systemMemorySize;
        private ImmutableMetric operatingSystem;
        private ImmutableMetric qualityLevel;

        public UnityEngine() {

            if(Application.isEditor) {
            }

            loggerPlugin = new UnityLoggerPlugin();

            // The gateway GameObject gives this class a per-frame Update hook.
            unityGateway = new GameObject();
            unityGateway.AddComponent<UnityGateway>();
        }

        public void CreateMetrics() {
            frameRate = new RealAverageMetric("frameRate");
            // Each raised event passes its value container to the metric's Update.
            unityGateway.GetComponent<UnityGateway>().FrameRateUpdated += frameRate.Update;
            MetricPool.Instance.AddMetric(frameRate);
            graphicsDeviceVendor = new ImmutableMetric("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
            MetricPool.Instance.AddMetric(graphicsDeviceVendor);
            graphicsDeviceName = new ImmutableMetric("graphicsDeviceName", SystemInfo.graphicsDeviceName);
            MetricPool.Instance.AddMetric(graphicsDeviceName);
            // Numeric values are stored as text through ToString, like the string-valued metrics.
            graphicsMemorySize = new ImmutableMetric("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
            MetricPool.Instance.AddMetric(graphicsMemorySize);
            processorCount = new ImmutableMetric("processorCount", SystemInfo.processorCount.ToString());
            MetricPool.Instance.AddMetric(processorCount);
            processorType = new ImmutableMetric("processorType", SystemInfo.processorType);
            MetricPool.Instance.AddMetric(processorType);
            systemMemorySize = new ImmutableMetric("systemMemorySize", SystemInfo.systemMemorySize.ToString());
            MetricPool.Instance.AddMetric(systemMemorySize);
            operatingSystem = new ImmutableMetric("operatingSystem", SystemInfo.operatingSystem);
            MetricPool.Instance.AddMetric(operatingSystem);
            qualityLevel = new ImmutableMetric("qualityLevel", QualitySettings.GetQualityLevel().ToString());
            MetricPool.Instance.AddMetric(qualityLevel);
        }

        public LoggerPlugin LoggerPlugin {
            get { return loggerPlugin; }
        }

        public String GetSystemID() {
            // Unity's device identifier serves as the system ID.
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}

public class UnityGateway : MonoBehaviour {

    int frameCounter = 0;
    float timeCounter = 0.0f;
    float lastFramerate = 0.0f;
    float refreshTime = 0.5f;

    void Start() {
        // Keeps the gateway alive across scene loads so frame-rate events keep coming.
        DontDestroyOnLoad(this);
    }

    void HandleLog (string logString, string stackTrace, LogType type) {
        Logger.Instance.Log(Logger.Type.SYSTEM, logString);
    }

    /// <summary>
    /// At 60 fps, deltaTime is about 0.0167, so timeCounter reaches 0.5 after about 30 frames. The
    /// next call takes the else branch and yields 30 / 0.5 = 60. That frame's deltaTime is not
    /// added to either counter.
    /// </summary>
    void Update() {
        if (timeCounter < refreshTime) {
            timeCounter += Time.deltaTime;
            frameCounter++;
        }

        else {
            lastFramerate = frameCounter / timeCounter;
            frameCounter = 0;
            timeCounter = 0.0f;

            // Nothing is subscribed until CreateMetrics runs, so raising the event is skipped
            // until then.
            if (FrameRateUpdated != null) {
                FrameRateUpdated(this, new RealValueContainer (lastFramerate));
            }
        }
    }

    public event ValueContainer.UpdateMetricHandler FrameRateUpdated;

}
