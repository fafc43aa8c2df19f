/*
 * Holds a longitude and latitude pair as doubles, exposed through read-write properties with no
 * validation or range checks.
 */
using UnityEngine;

namespace FyberPlugin
{
	public class GeoPoint
	{
		private double longitude;

		private double latitude;

		public double Long
		{
			get
			{
				return this.longitude;
			}
			set
			{
				this.longitude = value;
			}
		}

		public double Lat
		{
			get
			{
				return this.latitude;
			}
			set
			{
				this.latitude = value;
			}
		}
	}
}
