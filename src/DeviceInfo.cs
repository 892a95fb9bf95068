/*
 * Reports the device model and a semicolon-joined string of processor, graphics device and memory
 * size.
 */
using UnityEngine;


public class DeviceInfo
{
	public static string Info { get { return SystemInfo.processorType + ";" + SystemInfo.graphicsDeviceName + ";" + SystemInfo.systemMemorySize; } }
	public static string Model { get { return SystemInfo.deviceModel; } }
}
