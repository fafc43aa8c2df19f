using UnityEngine;

[System.Serializable]
public class DelayAction  {
    /// <summary>
    /// đây là delay 1 action của nhân vật máy
    /// số đơn vị là frame vd như 30 frame
    /// số frame thường là rand 1 số trong khoảng có sẵn
    /// </summary>
	public int minFrame;
	public int maxFrame;

	public int delay
	{
		get
		{
            // The int overload of Random.Range excludes maxFrame. For min 10 and max 30 the result
            // is 10..29, and equal bounds always give minFrame.
            return Random.Range(minFrame, maxFrame);
		}
	}
}
