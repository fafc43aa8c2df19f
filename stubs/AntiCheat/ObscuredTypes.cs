// Stands in for the anti-cheat package's obscured types (namespace CodeStage.AntiCheat.ObscuredTypes),
// which can't be had here. The real types keep the value encrypted in memory; these keep it as it is.
// Only the implicit conversions the game uses; all arithmetic goes through them.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		private int hiddenValue;

		private ObscuredInt(int value)
		{
			hiddenValue = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hiddenValue;
		}

		public override string ToString()
		{
			return hiddenValue.ToString();
		}
	}

	[Serializable]
	public struct ObscuredFloat
	{
		private float hiddenValue;

		private ObscuredFloat(float value)
		{
			hiddenValue = value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.hiddenValue;
		}

		public override string ToString()
		{
			return hiddenValue.ToString();
		}
	}
}
