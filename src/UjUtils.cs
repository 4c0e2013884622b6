using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Small helpers shared by the game: log hook, memory release, JavaScript string escaping.
/// </summary>
public static class UjUtils {
	/// <summary>
	/// What to release: fight data after a battle, loaded assets after bundle assignment, the
	/// system's hard cache, or everything.
	/// </summary>
	public enum eMemFree {
		All_MemoryCache,
		AssetMgr,
		HardCacheSystemMemory,
		MEM_FREE_ALLOC_FIGHT,
	}

	/// <summary>
	/// Routes every engine log message to the handler.
	/// </summary>
	public static void RegisterLogHandler(Application.LogCallback handler) {
		Application.RegisterLogCallback(handler);
	}

	/// <summary>
	/// Frees memory. All_MemoryCache also waits for finalizers, so objects freed by them are
	/// collected in the same call.
	/// </summary>
	public static void MemFree(eMemFree type) {
		GC.Collect();
		if (type == eMemFree.All_MemoryCache) {
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}
	}

	/// <summary>
	/// Escapes text for a single- or double-quoted JavaScript string literal, e.g. it's becomes
	/// it\'s and a line break becomes \n.
	/// </summary>
	public static string EncodeJsString(string s) {
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s) {
			switch (c) {
				case '\'': sb.Append("\\'"); break;
				case '\"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ' || c == '\u2028' || c == '\u2029') {
						sb.AppendFormat("\\u{0:x4}", (int)c);
					}
					else {
						sb.Append(c);
					}
					break;
			}
		}
		return sb.ToString();
	}
}
