using UnityEngine;
using EldaTor;

/// <summary>
/// Picture and music behind the screens, shown through the background proc.
/// </summary>
public class BackgroundMgr
{
	private const string TitleBackground = "main_page";
	private const string MainBackground = "main_back";

	public BackgroundMgr()
	{
	}

	public bool BakcgroundVisable
	{
		set
		{
			MainBaseBehaviour.procMgr.backgroundWnd.visible = value;
		}
	}

	/// <summary>
	/// Shows the sprite (loaded from Resources with fromResources, else through the atlas download)
	/// and, when a music name is given, plays it unless it is already the track playing.
	/// </summary>
	public void Show(string spriteName, string musicName = null, bool fromResources = false)
	{
		MainBaseBehaviour.procMgr.backgroundWnd.SetBackground(spriteName, fromResources);

		if (!string.IsNullOrEmpty(musicName) && !AudioMgr.Instance.GetMusicName(AudioMgr.eMusic.music).Equals(musicName))
		{
			AudioMgr.Instance.PlayMusic(musicName, true);
		}
	}

	/// <summary>
	/// The background and music of the current proc: the title picture on the title and server
	/// pages, the main backdrop elsewhere, with the proc's music from DefMusic.
	/// </summary>
	public void ShowByProcID()
	{
		eProcID procID = MainBaseBehaviour.procMgr.curProcID;
		string spriteName = MainBackground;
		if (procID == eProcID.TitlePage || procID == eProcID.ServerList)
		{
			spriteName = TitleBackground;
		}
		Show(spriteName, DefMusic.MusicOnProc[procID], true);
	}
}
