/*
 * Base types for named metrics: ImmutableMetric fixes its value at construction, while
 * MutableMetric subclasses change it through Update, whose signature matches
 * ValueContainer.UpdateMetricHandler.
 */
using System;

namespace Zendeto.Metric
{
    public abstract class Metric
    {
        protected String key;

        protected String value;

        public Metric(String key)
        {
            this.key = key;
        }

        public String Key
        {
            get { return key; }
        }

        /// <summary>
        /// Null unless a subclass sets the field or overrides this getter, as RealAverageMetric
        /// does.
        /// </summary>
        public virtual String Value
        {
            get { return value; }
        }
    }

    public abstract class MutableMetric : Metric
    {
        public MutableMetric(string key) : base(key)
        {
        }

        public abstract void Update(object sender, ValueContainer valueContainer);
    }

    public abstract class AverageMetric : MutableMetric
    {
        public AverageMetric(string key) : base(key)
        {
        }
    }

    class EventContainer
    {
    }

    public class ImmutableMetric : Metric
    {
        public ImmutableMetric(String key, String value) : base(key)
        {
            this.value = value;
        }
    }
}
