using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The title's asset download: the server's asset list names a CPK, the game installs it into the data folder.</summary>
	public class DownloadTests
	{
		const int ScreenTouch = 5;	// screenTitle.eButtonLocalId.ScreenTouch

		internal static byte[] Cpk(string entry = "readme.txt", string text = "hello")
		{
			using (var m = new MemoryStream()) {
				using (var zip = new ZipArchive(m, ZipArchiveMode.Create, true))
				using (var w = new StreamWriter(zip.CreateEntry(entry).Open())) w.Write(text);
				return m.ToArray();
			}
		}

		/// <summary>An asset list with one CPK (id BINDER, type CPK, check id 7, the file's size unless given), served with the file.</summary>
		internal static void ServeOneCpk(GameServer.GameServerHost server, byte[] cpk, bool withFile = true, int checkId = 7, long size = -1)
		{
			server.ServePack("data/pack.cpk", cpk, checkId, size);
			if (!withFile) server.Assets.Remove("data/pack.cpk");
		}

		[Fact]
		public void DownloadInstallsTheListedCpkAndGoesHome()
		{
			byte[] cpk = Cpk();
			using (GameRun run = new GameRun(server => ServeOneCpk(server, cpk))) {
				StartTests.ToHome(run);
				string data = Path.Combine(Application.persistentDataPath, "data");
				Assert.Equal(cpk, File.ReadAllBytes(Path.Combine(data, "pack.cpk")));
				Assert.Equal("7", File.ReadAllText(Path.Combine(data, "pack.v")));
				Assert.Equal(5, ResourceManager.binder.GetFileSize("readme.txt"));	// bound after the download
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>On first play the title fetches only the tutorial list; the main list's CPK comes in the background
		/// (screenBackgroundDownload) while the first play goes on.</summary>
		[Fact]
		public void FirstPlayInstallsTheMainListInTheBackground()
		{
			byte[] cpk = Cpk();
			using (GameRun run = new GameRun(server => { ServeOneCpk(server, cpk); server.Api.Player.TutorialFlags = new Dictionary<uint, long>(); })) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => {
					if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, ScreenTouch);
					return run.Alive<screenBackgroundDownload>();
				}, 3000, "the background download");
				run.Until(() => !run.Alive<screenBackgroundDownload>(), 3000, "the background download's end");
				Assert.True(run.Alive<screenMyPage>() && !run.Alive<screenHome>());
				Assert.Equal(cpk, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data", "pack.cpk")));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A listed file the server lacks (404): the download error dialog; retry (button 1) once the server has it.</summary>
		[Fact]
		public void MissingFileShowsTheErrorDialogAndRetryInstallsIt()
		{
			byte[] cpk = Cpk();
			using (GameRun run = new GameRun(server => ServeOneCpk(server, cpk, false))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => {
					if (DialogButton(1) == null) run.Host.Click((int)eButtonUniqueId.Title, ScreenTouch);
					return DialogButton(1) != null;
				}, 3000, "the download error dialog");
				Assert.True(run.Called("GET /DownloadData/Android/v13010/data/pack.cpk"));
				Assert.False(run.Alive<screenMyPage>());
				run.Server.Assets["data/pack.cpk"] = cpk;
				Assert.True(run.Host.ClickDialogButton(1));
				run.Until(() => run.Alive<screenHome>(), 3000, "the home screen after the retry");
				Assert.Equal(cpk, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data", "pack.cpk")));
				Assert.Empty(run.Exceptions);
			}
		}

		internal static int Gets(GameRun run, string file) => run.Server.Requests.FindAll(r => r.StartsWith("GET") && r.EndsWith(file)).Count;

		/// <summary>The next start keeps an installed pack whose .v matches the list's check id; a new check id on the
		/// server fetches it again and binds the new content.</summary>
		[Fact]
		public void InstalledPackIsKeptWhileItsVersionMatchesAndFetchedAgainWhenItChanges()
		{
			byte[] cpk = Cpk();
			using (GameRun run = new GameRun(server => ServeOneCpk(server, cpk))) {
				StartTests.ToHome(run);
				run.Reboot();
				StartTests.ToHome(run);
				Assert.Equal(1, Gets(run, "data/pack.cpk"));
				ServeOneCpk(run.Server, Cpk("news.txt", "new"), checkId: 8);
				run.Reboot();
				StartTests.ToHome(run);
				Assert.Equal(2, Gets(run, "data/pack.cpk"));
				Assert.Equal("8", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data", "pack.v")));
				Assert.Equal(3, ResourceManager.binder.GetFileSize("news.txt"));
				Assert.Equal(-1, ResourceManager.binder.GetFileSize("readme.txt"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A list whose size (plus the 100 MB margin) exceeds the free storage: the storage dialog names the size
		/// needed in MB, nothing is fetched, and closing it quits the app.</summary>
		[Fact]
		public void ShortStorageShowsTheStorageDialogAndQuitsWithoutDownloading()
		{
			long size = 1L << 50;	// 1 PB
			using (GameRun run = new GameRun(server => ServeOneCpk(server, Cpk(), size: size))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => {
					if (DialogButton(0) == null) run.Host.Click((int)eButtonUniqueId.Title, ScreenTouch);
					return DialogButton(0) != null;
				}, 3000, "the storage dialog");
				Assert.Contains(ResourceManager.getUseMegaByteDownloadSize(size).ToString(), Player.PlayerHost.Dump());
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => Application.isQuitRequested, 120, "the quit");
				Assert.Equal(0, Gets(run, "data/pack.cpk"));
				Assert.False(run.Alive<screenMyPage>());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A pack that arrives broken (not an archive) fails to bind: the pack and its .v are deleted and the
		/// resource error dialog returns to the title; the next tap fetches it again.</summary>
		[Fact]
		public void BrokenPackIsDeletedAndFetchedAgainAfterTheErrorDialog()
		{
			byte[] cpk = Cpk();
			using (GameRun run = new GameRun(server => ServeOneCpk(server, new byte[] { 1, 2, 3, 4, 5 }))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => {
					if (DialogButton(0) == null) run.Host.Click((int)eButtonUniqueId.Title, ScreenTouch);
					return DialogButton(0) != null;
				}, 3000, "the resource error dialog");
				Assert.Contains("RESOURCE_ERROR_UNKNOWN_00", Player.PlayerHost.Dump());
				Assert.Empty(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "data")));
				ServeOneCpk(run.Server, cpk);
				Assert.True(run.Host.ClickDialogButton(0));
				StartTests.ToHome(run);
				Assert.Equal(2, Gets(run, "data/pack.cpk"));
				Assert.Equal(5, ResourceManager.binder.GetFileSize("readme.txt"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The open common dialog's button of that index (its value carries the dialog's id), or null.</summary>
		internal static UIButtonMessage DialogButton(int index)
		{
			foreach (GameObject go in Player.PlayerHost.ActiveObjects())
				if (go.name.StartsWith("button_" + index + "_") && go.GetComponents<UIButtonMessage>().Length > 0) return go.GetComponent<UIButtonMessage>();
			return null;
		}
	}
}
