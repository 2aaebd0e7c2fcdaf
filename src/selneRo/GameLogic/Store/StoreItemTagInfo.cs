/*
 * Holds a store item tag with an optional start and end time parsed from strings, and reports
 * whether the current server time falls inside that window. The parsed times are shifted lazily by
 * any change in the server's time-zone offset when they are read.
 */
using System;

namespace selneRo.GameLogic.Store {
    public class StoreItemTagInfo {
        private string _strStartTime;
        private string _strEndTime;
        public StoreItemTagInfo(BaseStoreItem.Tag tag) {
            this.tag = tag;
        }

        public BaseStoreItem.Tag tag { get; private set; }

        public string strStartTime {
            get {
                return _strStartTime;
            }
            internal set {
                _strStartTime = value;
                // A string that fails to parse leaves the time at DateTime.MinValue, which isValid
                // treats as no bound.
                System.DateTime.TryParse(_strStartTime, out _startTime);
            }
        }

        public string strEndTime {
            get {
                return _strEndTime;
            }
            internal set {
                _strEndTime = value;
                System.DateTime.TryParse(_strEndTime, out _endTime);
            }
        }
        int mOffsetTimeZone = 0;
        /// <summary>
        /// Shifts both set times by the change in offset, in hours, since the last call; e.g.
        /// offset 0 then 8 moves 10:00 to 18:00, and a later 7 moves it back one hour.
        /// </summary>
        void UpdateTime() {
            if (mOffsetTimeZone != GameStrategy.ServerTime.offsetTimeZone) {
                int delta = GameStrategy.ServerTime.offsetTimeZone - mOffsetTimeZone;
                if (_startTime != DateTime.MinValue) _startTime = _startTime.AddHours(delta);
                if (_endTime != DateTime.MinValue) _endTime = _endTime.AddHours(delta);
                mOffsetTimeZone = GameStrategy.ServerTime.offsetTimeZone;
            }
        }

        DateTime _startTime;
        public DateTime startTime {
            get {
                UpdateTime();
                return _startTime;
            }
        }

        DateTime _endTime;
        public DateTime endTime {
            get {
                UpdateTime();
                return _endTime;
            }
        }

        public bool isValid {
            get {
                // Valid when the start is unset or already passed and the end is unset or still
                // ahead, both compared with the current server time.
                return ((_startTime == DateTime.MinValue) || (startTime.CompareTo(GameStrategy.ServerTime.CurServerTime) < 0))
                    && ((_endTime == DateTime.MinValue) || (endTime.CompareTo(GameStrategy.ServerTime.CurServerTime) > 0));
            }
        }
    }
}
