/*
 * Stores a latitude and longitude as doubles, readable and writable either through the properties
 * or through the get/set methods over the same values.
 */
using UnityEngine;

namespace FyberPlugin
{
	public class Location
	{
        public double Lat { get; set; }
        public double Long { get; set; }

        /// <summary>
        /// Stores any double unchecked, including out-of-range values or NaN.
        /// </summary>
        public void SetLongitude(double value)
        {
            Long = value;
        }

        public double GetLongitude()
        {
            return Long;
        }

        public double GetLatitude()
        {
            return Lat;
        }

        public void SetLatitude(double value)
        {
            Lat = value;
        }
	}
}
