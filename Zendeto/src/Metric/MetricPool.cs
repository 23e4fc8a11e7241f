/*
 * A single shared registry splits metrics by kind, putting immutable ones in the static list and
 * mutable ones in the dynamic list. Callers read both lists through read-only wrappers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zendeto.Metric
{
    public class MetricPool
    {
        private static volatile MetricPool instance;

        private List<Metric> staticMetrics;

        private List<Metric> dynamicMetrics;

        private static object syncRoot = new object();

        private MetricPool()
        {
            this.staticMetrics = new List<Metric>();
            this.dynamicMetrics= new List<Metric>();
        }

        public static MetricPool Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new MetricPool();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// A metric deriving from Metric but from neither subclass matches no test and is not
        /// stored, and a duplicate is added again.
        /// </summary>
        public void AddMetric(Metric metric)
        {
            if (metric is ImmutableMetric)
            {
                staticMetrics.Add(metric);
            }

            if (metric is MutableMetric)
            {
                dynamicMetrics.Add(metric);
                
            }
        }

        public IList<Metric> GetListOfDynamicMetrics()
        {
            // AsReadOnly wraps the list rather than copying it, so later AddMetric calls show up
            // in views already handed out.
            return this.dynamicMetrics.AsReadOnly();
        }

        public IList<Metric> GetListOfStaticMetrics()
        {
            return this.staticMetrics.AsReadOnly();
        }
    }
}
