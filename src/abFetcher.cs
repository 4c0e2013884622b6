using UnityEngine;
using System.Collections.Generic;

namespace UjAb
{
	/// <summary>
	/// Downloads one asset bundle from a URL. Poll IsReady (or IsDone), then use assetBundle if
	/// usable, and unload it when done with it.
	/// </summary>
	public class abFetcher
	{
		/// <summary>
		/// Fetchers whose bundle is not unloaded yet; all are unloaded when the application quits.
		/// </summary>
		private static readonly List<abFetcher> _openFetchers = new List<abFetcher>();

		private readonly string _url;
		private readonly bool _unloadAllLoadedObjects;
		private WWW _www;
		private AssetBundle _assetBundle = null;

		/// <param name="url">Bundle URL.</param>
		/// <param name="version">Bundle version, -1 for none. With the download cache on, a
		/// version is added to the URL so a new version is fetched anew.</param>
		/// <param name="unloadAllLoadedObjects">Passed to AssetBundle.Unload by unload(): true
		/// also destroys what was loaded from the bundle.</param>
		public abFetcher(string url, int version, bool unloadAllLoadedObjects)
		{
			_url = url;
			_unloadAllLoadedObjects = unloadAllLoadedObjects;
			if (version >= 0 && AppConfig.Use_Unity_Cache == 1)
				_www = new WWW(url + "?v=" + version);
			else
				_www = new WWW(url);
			_openFetchers.Add(this);
		}

		public string url {
			get { return _url; }
		}

		public bool IsDone()
		{
			return _www == null || _www.isDone;
		}

		/// <summary>
		/// True once the download has ended, whether or not it succeeded.
		/// </summary>
		public bool IsReady {
			get { return IsDone(); }
		}

		/// <summary>
		/// Empty while downloading and on success, never null.
		/// </summary>
		public string error {
			get {
				if (_www == null || !_www.isDone)
					return string.Empty;
				if (!string.IsNullOrEmpty(_www.error))
					return _www.error;
				if (assetBundle == null)
					return "not an asset bundle: " + _url;
				return string.Empty;
			}
		}

		public AssetBundle assetBundle {
			get {
				if (_assetBundle == null && _www != null && _www.isDone && string.IsNullOrEmpty(_www.error))
					_assetBundle = _www.assetBundle;
				return _assetBundle;
			}
		}

		public bool usable {
			get { return assetBundle != null; }
		}

		public void unload()
		{
			if (_assetBundle != null)
				_assetBundle.Unload(_unloadAllLoadedObjects);
			_assetBundle = null;
			_www = null;
			_openFetchers.Remove(this);
		}

		public static void onApplicationQuit()
		{
			foreach (abFetcher fetcher in _openFetchers.ToArray())
				fetcher.unload();
		}
	}
}
