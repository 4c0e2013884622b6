using System.Collections.Generic;

/// <summary>
/// Background music of each proc: the title theme on the title and server pages and in the
/// tutorial, the main theme on every other screen. Battles play their sub-zone's own music.
/// </summary>
public static class DefMusic
{
	private const string TitleMusic = "a2d_ms0001";
	private const string MainMusic = "a2d_ms0002";

	public static readonly Dictionary<eProcID, string> MusicOnProc = MakeMusicOnProc();

	private static Dictionary<eProcID, string> MakeMusicOnProc()
	{
		Dictionary<eProcID, string> musicOnProc = new Dictionary<eProcID, string>();
		foreach (eProcID procID in System.Enum.GetValues(typeof(eProcID)))
		{
			musicOnProc[procID] = MainMusic;
		}
		musicOnProc[eProcID.TitlePage] = TitleMusic;
		musicOnProc[eProcID.ServerList] = TitleMusic;
		musicOnProc[eProcID.Education] = TitleMusic;
		return musicOnProc;
	}
}
