/*
 * Running mean of real-valued samples fed through Update, reported as a rounded integer string.
 */
using System;

namespace Zendeto.Metric
{
    public class RealAverageMetric : AverageMetric
    {
        private double totalValue = 0;

        private int numberOfSample = 0;

        public RealAverageMetric(string key) : base(key)
        {
        }

        public override string Value
        {
            get
            {
                if (numberOfSample == 0)
                {
                    return "0";
                }
                else
                {
                    // Convert.ToInt32 rounds to nearest with midpoints to even: samples 1.5 and
                    // 2.0 give 3.5/2 = 1.75, shown as "2".
                    return Convert.ToInt32(totalValue / numberOfSample).ToString();
                }
            }
        }

        public override void Update(object sender, ValueContainer valueContainer)
        {
            // Other container kinds are ignored and do not count as samples.
            if (valueContainer is RealValueContainer)
            {
                totalValue += ((RealValueContainer)valueContainer).Value;
                numberOfSample++;
            }
        }
    }
}
