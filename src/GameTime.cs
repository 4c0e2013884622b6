using System;

/// <summary>
/// The server's clock as seen from the client. Timestamps are seconds since 1970-01-01 on the same
/// basis as DefConst.GetNowTimeStamp. Setting serverTime records how far the server's clock is
/// from the client's, and every later timestamp is corrected by that offset; before it is set the
/// two clocks are taken as equal.
/// </summary>
public class GameTime {
	private static GameTime _instance = null;
	public static GameTime instance {
		get {
			if (_instance == null) {
				_instance = new GameTime();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Server seconds minus client seconds at the last sync.
	/// </summary>
	private int _offset = 0;

	private static DateTime Epoch {
		get { return new DateTime(1970, 1, 1).ToLocalTime(); }
	}

	/// <summary>
	/// Syncs the clock to a server timestamp taken now.
	/// </summary>
	public int serverTime {
		set { _offset = value - DefConst.GetNowTimeStamp(); }
	}

	/// <summary>
	/// The client's own clock now.
	/// </summary>
	public DateTime clientTime {
		get { return DateTime.Now; }
	}

	public int getNowTimeStamp() {
		return DefConst.GetNowTimeStamp() + _offset;
	}

	/// <summary>
	/// The server timestamp of a moment given on the client's clock.
	/// </summary>
	public long getDateTime2TimeStamp(DateTime time) {
		return (long)(time - Epoch).TotalSeconds + _offset;
	}

	/// <summary>
	/// The moment on the client's clock of a server timestamp.
	/// </summary>
	public DateTime serverTime2ClientTime(int timeStamp) {
		return Epoch.AddSeconds(timeStamp - _offset);
	}

	/// <summary>
	/// Seconds from now until a server timestamp; negative once it has passed.
	/// </summary>
	public int calcServerTimeLeft(int endTimeStamp) {
		return endTimeStamp - getNowTimeStamp();
	}

	/// <summary>
	/// Seconds as "h:mm:ss" cut to its first fields: 1 gives "h", 2 "h:mm", 3 "h:mm:ss".
	/// Example: 5025 s with 2 fields gives "1:23".
	/// </summary>
	public string SecConvertToTimeString(int seconds, int fieldCount) {
		if (seconds < 0) {
			seconds = 0;
		}
		int hour = seconds / 3600;
		int min = (seconds % 3600) / 60;
		int sec = seconds % 60;
		string str = hour.ToString();
		if (fieldCount >= 2) {
			str += ":" + min.ToString("00");
		}
		if (fieldCount >= 3) {
			str += ":" + sec.ToString("00");
		}
		return str;
	}
}
