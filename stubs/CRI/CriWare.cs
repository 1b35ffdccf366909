// Stand-in for the CRIWARE Unity plug-in's common part (CriWare, CriWareInitializer): the streaming assets folder
// and the file system settings the library is initialised with.
using System.IO;
using UnityEngine;

public static class CriWare
{
	public static string streamingAssetsPath { get { return Application.streamingAssetsPath; } }
}

public class CriFsConfig
{
	public int numberOfLoaders = 16;
}

public class CriWareInitializer : MonoBehaviour
{
	public CriFsConfig fileSystemConfig = new CriFsConfig();
}
