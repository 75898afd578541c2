using System;

namespace DraftAngleAnalysisPlugin
{
    public class daaVector
    {
        public double x;
        public double y;
        public double z;

        public daaVector(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Angle to the other vector in radians. The cosine is kept within [-1, 1], so parallel
        /// vectors give 0 or pi rather than NaN from rounding.
        /// </summary>
        public double angleWith(daaVector other)
        {
            double cos = (x * other.x + y * other.y + z * other.z)
                / (Math.Sqrt(x * x + y * y + z * z) * Math.Sqrt(other.x * other.x + other.y * other.y + other.z * other.z));
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }
    }
}
