using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The title's own branches: its background from the server, its buttons (full re-download, the back key's quit).</summary>
	public class TitleTests
	{
		/// <summary>The title stands and waits for a tap (eStateTitle.Normal).</summary>
		static bool AtTitle(GameRun run) => run.Screen<screenTitle>() is screenTitle title && Get(title, "stateTitle_").ToString() == "Normal";

		static int Logins(GameRun run) => run.Server.Requests.Count(r => r == "Logins/createPlayer");

		/// <summary>Clients/getTitleScreen names background 12: its CRC text and bundle are fetched and the bundle is kept
		/// under the CRC's name; the next start reads it from there.</summary>
		[Fact]
		public void TheTitleBackgroundIsDownloadedOnceAndThenReadFromTheCache()
		{
			byte[] bundle = { 1, 2, 3, 4 };
			using (GameRun run = new GameRun(server => {
				server.Api.TitleBgId = 12;
				server.Assets["TitleBg/UI_back_title_00012.txt"] = Encoding.ASCII.GetBytes("c0ffee\r\n");
				server.Assets["TitleBg/UI_back_title_00012_c0ffee.assetbundle"] = bundle;
			})) {
				run.Until(() => AtTitle(run), 900, "the title");
				Assert.Equal(bundle, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "TitleBg", "UI_back_title_00012_c0ffee")));
				run.Reboot();
				run.Until(() => AtTitle(run), 900, "the title after the restart");
				Assert.Equal(2, DownloadTests.Gets(run, "UI_back_title_00012.txt"));
				Assert.Equal(1, DownloadTests.Gets(run, "UI_back_title_00012_c0ffee.assetbundle"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The re-download button asks first; yes (button 1) deletes the downloaded data, so the installed CPK is
		/// fetched again on the way home.</summary>
		[Fact]
		public void ReDownloadDeletesTheDownloadedDataAndFetchesItAgain()
		{
			byte[] cpk = DownloadTests.Cpk();
			using (GameRun run = new GameRun(server => DownloadTests.ServeOneCpk(server, cpk))) {
				StartTests.ToHome(run);
				Assert.Equal(1, DownloadTests.Gets(run, "data/pack.cpk"));
				run.Reboot();
				run.Until(() => AtTitle(run), 900, "the title after the restart");
				string stray = Path.Combine(Application.persistentDataPath, "data", "stray.bin");
				File.WriteAllText(stray, "x");
				int logins = Logins(run);
				run.Host.Click((int)eButtonUniqueId.Title, 7);	// ReDownload
				run.Until(() => DownloadTests.DialogButton(1) != null, 60, "the re-download dialog");
				Assert.Equal(logins, Logins(run));	// no login before the answer
				Assert.True(run.Host.ClickDialogButton(1));
				run.Until(() => run.Alive<screenHome>(), 3000, "the home screen after the re-download");
				Assert.False(File.Exists(stray));
				Assert.Equal(2, DownloadTests.Gets(run, "data/pack.cpk"));
				Assert.Equal(cpk, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data", "pack.cpk")));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The back key on the title asks before quitting: cancel (button 0) stays, the red button 1 quits.</summary>
		[Fact]
		public void TheBackKeyAsksAndQuitsOnlyOnYes()
		{
			using (GameRun run = new GameRun()) {
				run.Until(() => AtTitle(run), 900, "the title");
				run.Host.Click((int)eButtonUniqueId.System, (int)eButtonSystemLocalId.Back);
				run.Until(() => DownloadTests.DialogButton(1) != null, 60, "the quit dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => AtTitle(run), 120, "the title after cancel");
				Assert.False(Application.isQuitRequested);
				run.Host.Click((int)eButtonUniqueId.System, (int)eButtonSystemLocalId.Back);
				run.Until(() => DownloadTests.DialogButton(1) != null, 60, "the quit dialog again");
				Assert.True(run.Host.ClickDialogButton(1));
				run.Until(() => Application.isQuitRequested, 120, "the quit");
				Assert.False(run.Called("Logins/createPlayer"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>An asset list saved with CRLF line ends, a pack's line ending in an empty check id, is read: the
		/// pack is installed and the game goes home.</summary>
		[Fact]
		public void AnAssetListWithCrlfLineEndsIsRead()
		{
			byte[] cpk = DownloadTests.Cpk(), more = DownloadTests.Cpk("more.txt");
			using (GameRun run = new GameRun(server => {
				DownloadTests.ServeOneCpk(server, cpk);
				server.Assets["data/more.cpk"] = more;
				server.Assets[Common.GlobalWork.assetListPathList[0]] = Encoding.ASCII.GetBytes("1,0\r\n18,data/pack.cpk,9,7," + cpk.Length + "\r\n18,data/more.cpk,9,\r\n");
			})) {
				StartTests.ToHome(run);
				Assert.Equal(more, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data", "more.cpk")));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
