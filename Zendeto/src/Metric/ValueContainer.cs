/*
 * Typed payloads carry one integer, float or string value to metric updates. The base derives from
 * EventArgs so it can serve as the argument of the (sender, e) UpdateMetricHandler delegate, whose
 * shape matches MutableMetric.Update.
 */
using System;

namespace Zendeto.Metric
{
    public abstract class ValueContainer : EventArgs
    {
        protected ValueContainer()
        {
        }

        public delegate void UpdateMetricHandler(Object sender, ValueContainer e);
    }

    public class IntegerValueContainer : ValueContainer
    {
        private int value;

        public IntegerValueContainer(int value)
        {
            this.value = value;
        }

        public int Value
        {
            get { return value; }
        }
    }

    public class RealValueContainer : ValueContainer
    {
        /// <summary>
        /// Stored as a float, which RealAverageMetric widens into a double total when summing.
        /// </summary>
        private float value;

        public RealValueContainer(float value)
        {
            this.value = value;
        }

        public float Value
        {
            get { return value; }
        }
    }

    public class StringValueContainer : ValueContainer
    {
        private string value;

        public StringValueContainer(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }
    }
}
