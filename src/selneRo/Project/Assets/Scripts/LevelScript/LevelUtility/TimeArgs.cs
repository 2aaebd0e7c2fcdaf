/*
 * Event arguments holding time plus countop, which starts at -99; Clear restores -99 and time 0,
 * matching a fresh instance.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
	public class TimeArgs : TEventArgs<TimeArgs>, IClear
	{
        public int time;

        public int countop =-99;

		public TimeArgs () { }

		public void Clear ()
		{
            countop = -99;
            time = 0;
		}
	}
}
