/*
 * Event arguments carrying wave and maxWave; Clear zeroes both, as a new instance starts.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
	public class WaveArgs : TEventArgs<WaveArgs>, IClear
	{
        public int wave;
        public int maxWave;

		public WaveArgs () { }

		public void Clear ()
		{
            wave = 0;
            maxWave = 0;
		}
	}
}
