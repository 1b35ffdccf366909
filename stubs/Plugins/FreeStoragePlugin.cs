// Stand-in for the free-storage plug-in (FreeStoragePlugin): the free space, in whole megabytes, of the drive that
// holds the data folder (Application.persistentDataPath).
using System.IO;
using System.Linq;
using UnityEngine;

public static class FreeStoragePlugin
{
	public static long getMByte()
	{
		string path = Path.GetFullPath(Application.persistentDataPath);
		var drive = DriveInfo.GetDrives().Where(d => d.IsReady && path.StartsWith(d.RootDirectory.FullName))
			.OrderByDescending(d => d.RootDirectory.FullName.Length).FirstOrDefault();
		return drive == null ? 0 : drive.AvailableFreeSpace / (1024 * 1024);
	}
}
