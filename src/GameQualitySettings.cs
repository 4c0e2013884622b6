/*
 * Reads GPU and memory figures from SystemInfo and stores them as a formatted summary in
 * gDefines.machineInfo. It then sets the Unity quality level to index 0, or to the last defined
 * level when memory and fill rate all pass fixed thresholds.
 */
using UnityEngine;

internal class GameQualitySettings
{
	//自动选取渲染质量
	public static void AutoChooseQualityLevel()
	{
		// 获取当前机器性能指标
		int shaderLevel = SystemInfo.graphicsShaderLevel;
		int fillrate = SystemInfo.graphicsPixelFillrate;
		int sRam = SystemInfo.systemMemorySize;
		int vRam = SystemInfo.graphicsMemorySize;

		gDefines.machineInfo = string.Format("os:{0},cpu:{1},count:{2},mem:{3},gpu:{4},ver:{5},vram:{6},fr:{7},sl:{8}", SystemInfo.operatingSystem, SystemInfo.processorType, SystemInfo.processorCount, sRam, SystemInfo.graphicsDeviceName,
			SystemInfo.graphicsDeviceVersion, vRam, fillrate, shaderLevel);
		int ql = 0;
		var qualitySize = QualitySettings.names.Length;
		int mlid = qualitySize - 1;
		int clib = ql;

		int rlib = clib;
		// fillrate/1024 is integer division: 9216 gives 9 and passes, while 8192 gives 8 and
		// fails. All three tests must hold.
		if (sRam > 4000 && vRam > 1000 && fillrate/1024 > 8)
		{
			rlib = mlid;
		}
        Debug.Log(string.Format("Game Quality Setting: {0}, shaderLevel={1}, fillrate={2}, vram={3}, sram={4}", rlib, shaderLevel, fillrate, vRam, sRam));
		// 改变当前质量级别
		QualitySettings.SetQualityLevel(rlib);
	}

}
