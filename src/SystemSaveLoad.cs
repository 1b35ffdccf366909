/*
 * Saves the game's global state in two parts: a JSON body written RC4-encrypted to a file in the
 * cache folder, and a JSON metadata record in PlayerPrefs that holds the format version, user id,
 * return key and a SHA-256 of the body. Saving first copies the current file and PlayerPrefs entry
 * into a second generation, then writes new ones. Loading checks the metadata's version and hash
 * before it fills Common.GlobalWork, and falls back to the second generation if the first fails.
 * Every bool method here returns true on failure and false on success.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;

public class SystemSaveLoad
{
	/// <summary>
	/// Metadata stored as JSON under SYSTEM_SAVE_DATA_KEY. dataHash is the lowercase hex SHA-256 of
	/// the unencrypted body, so a mismatch on load means the file and this record do not belong
	/// together.
	/// </summary>
	public class SystemSaveData
	{
		public int varsion;
		public string userId;
		public string returnKey;
		public string dataHash;
	}
	
	/// <summary>
	/// Body serialized into the encrypted file. Its three fields mirror Common.GlobalWork and are
	/// copied to and from it as a set.
	/// </summary>
	public class SystemGameData
	{
		public GameSaveData gameSaveData;
		public GameScreen.RecordDataSaveBase recordDataSaveNormal;
		public GameScreen.RecordDataSaveRaid recordDataSaveRaid;
	}

	/// <summary>
	/// These strings serve both as PlayerPrefs keys and as file names in the cache folder. The _1
	/// variants hold the previous generation written by BackupGameData.
	/// </summary>
	public const string SYSTEM_SAVE_DATA_KEY = "IhY4r9SZEMNTwCA5";
	public const string SYSTEM_SAVE_DATA_KEY_1 = "ofuHY3UWZ0PAo6qe";
	public const string SYSTEM_GAME_DATA_KEY = "NwsrfYVIrPUm0ynG";
    public const string SYSTEM_GAME_DATA_KEY_1 = "BUspeJkR5QY5EBjA";
	public const string BATTLE_LOG_DATA_KEY = "vojJVyX6ugPDdUlb";

	/// <summary>
	/// 現在のゲームデータバージョン.
	/// </summary>
	public const int CURRENT_GAME_DATA_VERSION = 13010;

	/// <summary>
	/// ゲストユーザーID.
	/// </summary>
	private const int GUEST_USER_ID = 2147483647;

	/// <summary>
	/// Holds the metadata last parsed by LoadGameData or built by SaveGameDataCore, whether or not
	/// that load went on to succeed.
	/// </summary>
	private SystemSaveData	m_saveData;	//システムセーブデータ.
	
	/// <summary>
	/// Shared by every encrypt and decrypt call here, so the save and load paths must keep using
	/// the same bytes.
	/// </summary>
	private readonly byte[] SAVE_RC4_KEY = System.Text.Encoding.UTF8.GetBytes( "SAVE_RC4_KEY_PLACEHOLDER" );
	
	public SystemSaveLoad()
	{
	}

	public SystemSaveData saveData
	{
		get
		{
			return m_saveData;
		}
	}

	/// <summary>
	/// Resets to empty metadata and a fresh GameSaveData, and leaves the record globals untouched.
	/// </summary>
	public void SystemSaveDataInit()
	{
		//通常セーブデータ
		m_saveData = new SystemSaveData( );
		
		//ゲームセーブデータ
		Common.GlobalWork.s_gameSaveData = new GameSaveData();
	}

	/// <summary>
	/// Writes each digest byte as two lowercase hex digits, so the 32-byte SHA-256 becomes a
	/// 64-character string, the form stored in dataHash.
	/// </summary>
	private static string GetHashText(byte[] data)
	{
		SHA256 sha = SHA256.Create();
		byte[] hash = sha.ComputeHash(data);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}

		return sb.ToString();
	}

	/// <summary>
	/// Both names resolve inside the cache folder. A missing source is skipped silently, an
	/// existing destination is overwritten, and copy errors are only logged.
	/// </summary>
	private static void CopyFile(string srcfileName, string dstFileName)
	{
		string srcFile = FileLoadWork.GetCacheFolder() + "/" + srcfileName;
		string dstFile = FileLoadWork.GetCacheFolder() + "/" + dstFileName;

		if (File.Exists(srcFile))
		{
			try
			{
				File.Copy(srcFile, dstFile, true);
			}
			catch (Exception e)
			{
				// ファイルコピーに失敗しても後で復旧できるので無視しておく
				Debug.Log(e.Message);
			}
		}
	}

	/// <summary>
	/// Must run before the primary file is rewritten so that the _1 copies hold the last saved
	/// state. If the primary PlayerPrefs entry is absent, the backup entry becomes empty and a
	/// later load of it reports failure.
	/// </summary>
	private static void BackupGameData()
	{
		CopyFile(SystemSaveLoad.SYSTEM_GAME_DATA_KEY, SystemSaveLoad.SYSTEM_GAME_DATA_KEY_1);
		PlayerPrefs.SetString(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY_1, PlayerPrefs.GetString(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY, string.Empty));
	}

	/// <summary>
	/// Mirror of BackupGameData: it overwrites the primary file and PlayerPrefs entry with the
	/// previous generation.
	/// </summary>
	private static void RestoreGameData()
	{
		CopyFile(SystemSaveLoad.SYSTEM_GAME_DATA_KEY_1, SystemSaveLoad.SYSTEM_GAME_DATA_KEY);
		PlayerPrefs.SetString(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY, PlayerPrefs.GetString(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY_1, string.Empty));
	}

	/// <summary>
	/// Tries the primary pair, and tries the backup pair only if the primary fails. If the backup
	/// loads, its values are already in GlobalWork and it is copied over the primary before false
	/// is returned. If both fail, true is returned and GlobalWork keeps its previous contents.
	/// </summary>
	public bool LoadGameData()
	{
		bool bResult = false;
		
		bResult = LoadGameData(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY, SystemSaveLoad.SYSTEM_GAME_DATA_KEY);
		if (bResult)
		{
            bResult = LoadGameData(SystemSaveLoad.SYSTEM_SAVE_DATA_KEY_1, SystemSaveLoad.SYSTEM_GAME_DATA_KEY_1);
			if (bResult)
			{
				return bResult;
			}
			else
			{
				//1世代前から復帰させる
				RestoreGameData();
				PlayerPrefs.Save();
			}
		}

		return false;
	}
	
	/// <summary>
	/// Checks run in order: entry present, metadata parses, version equals
	/// CURRENT_GAME_DATA_VERSION, file reads and decrypts, hash of the decrypted bytes equals
	/// dataHash, body parses. Any failing step returns true before GlobalWork is touched. For
	/// example, metadata saved with version 13000 returns true without reading the file.
	/// </summary>
	public bool LoadGameData(string gameDataKey, string gameSaveDataKey)
	{
		string gameData = PlayerPrefs.GetString(gameDataKey, string.Empty);
		if (string.IsNullOrEmpty(gameData))
		{
			// 互換性のために成功時のみ新バージョンを作る
			return true;
		}

		try
		{
			m_saveData = LitJson.JsonMapper.ToObject<SystemSaveData>(gameData);
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// 互換性のために成功時のみ新バージョンを作る
			return true;
		}
		
		//バージョンを確認.
		if (CURRENT_GAME_DATA_VERSION != m_saveData.varsion)
		{
			//バージョンが違うので作り直し.
			return true;
		}
 
		//ハッシュデータを作成.
		string filePath = FileLoadWork.GetCacheFolder() + "/" + gameSaveDataKey;
		byte[] enData;
		try
		{
			enData = RC4.Decrypt(System.IO.File.ReadAllBytes(filePath), SAVE_RC4_KEY);	//読み込み
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// 互換性のために成功時のみ新バージョンを作る
			return true;
		}
		string fileHash = GetHashText(enData);
		
		//一致しているか確認する
		if (string.Compare(fileHash, m_saveData.dataHash) != 0)
		{
			//一致しない場合、ファイルデータを変更して起動した場合
			return true;
		}
		
		//データを復元
		SystemGameData gameSaveData = new SystemGameData();
		try
		{
			string sJson = System.Text.Encoding.ASCII.GetString(enData);
			gameSaveData = LitJson.JsonMapper.ToObject<SystemGameData>(sJson);
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// 互換性のために成功時のみ新バージョンを作る
			return true;
		}

		// グローバルワークに復元する
		try
		{
            // Reached only when every check passed, so all three globals are replaced together. A
            // field absent from the body leaves its global null.
            Common.GlobalWork.s_gameSaveData = gameSaveData.gameSaveData;
            Common.GlobalWork.s_recordDataSaveNormal = gameSaveData.recordDataSaveNormal;
            Common.GlobalWork.s_recordDataSaveRaid = gameSaveData.recordDataSaveRaid;
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// 互換性のために成功時のみ新バージョンを作る
			return true;
		}

		//設定なし.
		gameSaveData = null;

		//成功.
		return false;
	}

	/// <summary>
	/// ゲームデータの保存.
	/// ゲームデータの保存を行う
	/// </summary>
	public void SaveGameData()
	{
		//失敗した場合はセーブデータを消す
		if (SaveGameDataCore())
		{
			// Clearing only the primary metadata makes the next primary load fail at once, so
			// LoadGameData falls through to the backup taken at the start of SaveGameDataCore.
			PlayerPrefs.SetString(SYSTEM_SAVE_DATA_KEY, string.Empty);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The body file is written before the metadata. The hash is taken over the unencrypted ASCII
	/// bytes, which matches what LoadGameData hashes after decrypting.
	/// </summary>
	public bool SaveGameDataCore()
	{
		// はじめに古いゲームデータ群を退避
		BackupGameData();

		//キーのファイル保存.
		SystemGameData gameSaveData = new SystemGameData();
		gameSaveData.gameSaveData = Common.GlobalWork.s_gameSaveData;
		gameSaveData.recordDataSaveNormal = Common.GlobalWork.s_recordDataSaveNormal;
		gameSaveData.recordDataSaveRaid = Common.GlobalWork.s_recordDataSaveRaid;

		byte[] enData;
		try
		{
			string sJson = LitJson.JsonMapper.ToJson(gameSaveData);
			// ASCII here must match the ASCII decode on load, since the stored hash covers these
			// exact bytes.
			byte[] deData = System.Text.Encoding.ASCII.GetBytes(sJson);
			enData = deData;
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// データが消えてしまったが仕方がない・・・
			return true;
		}

		//ハッシュデータを作成
		string dataHash = GetHashText(enData);

		//ファイル保存.
		string filePath = FileLoadWork.GetCacheFolder() +"/"+ SYSTEM_GAME_DATA_KEY;
		try
		{
			System.IO.File.WriteAllBytes(filePath, RC4.Encrypt(enData, SAVE_RC4_KEY));
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			//データが消えてしまったが仕方がない・・・
			return true;
		}

		//キーを削除
		gameSaveData = null;

		m_saveData = new SystemSaveData( );
		m_saveData.varsion = CURRENT_GAME_DATA_VERSION;
		// A null UserID stores GUEST_USER_ID, which is the string "2147483647".
		if(NetworkManager.Instance.UserID != null)
		{
			m_saveData.userId = NetworkManager.Instance.UserID;
		}
		else
		{
			//未ログインはゲストユーザー登録.
			m_saveData.userId = GUEST_USER_ID.ToString( );
		}

		m_saveData.returnKey = Common.GlobalWork.m_return_key;
		m_saveData.dataHash = dataHash;

		// Written last, so the metadata names only a hash of a body file that has already been
		// written.
		string save = LitJson.JsonMapper.ToJson( m_saveData );
		PlayerPrefs.SetString(SYSTEM_SAVE_DATA_KEY, save);
		PlayerPrefs.Save();
		

		//成功.
		return false;
	}

	/// <summary>
	/// 行動履歴の取得.
	/// </summary>
	public bool LoadActionHistory()
	{
		//ファイルパスを作成.
		string filePath = FileLoadWork.GetCacheFolder() +"/"+ BATTLE_LOG_DATA_KEY;
		
		// A missing, unreadable or malformed history file returns true and leaves
		// s_recordDataSaveActionHistory as it was.
		byte[] enData;
		try
		{
			//読み込み.
			enData = RC4.Decrypt(System.IO.File.ReadAllBytes(filePath), SAVE_RC4_KEY);
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// アップグレードなどの場合にはファイルがないことがある。これは異常ではない
			return true;
		}

		//データロード
		try
		{
			Common.GlobalWork.s_recordDataSaveActionHistory = LitJson.JsonMapper.ToObject<GameScreen.RecordDataSaveActionHistory> (
					System.Text.Encoding.ASCII.GetString(enData));
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			// データが壊れているので、アップグレードなどの場合にはファイルがないことがある。これは異常ではない
			return true;
		}

		return	false;
	}

	/// <summary>
	/// 行動履歴の保存.
	/// </summary>
	public bool SaveActionHistory()
	{
		// Uses the same encoding and key as the game body but has no hash or metadata, so JSON
		// parsing on load is the only check on the file.
		byte[] enData = null;
		try
		{
			string json = LitJson.JsonMapper.ToJson(Common.GlobalWork.s_recordDataSaveActionHistory);
			byte[] deData = System.Text.Encoding.ASCII.GetBytes(json);
			enData = deData;
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			return true;
		}

		//ファイル保存.
		string filePath = FileLoadWork.GetCacheFolder() +"/"+ BATTLE_LOG_DATA_KEY;
		try
		{
			System.IO.File.WriteAllBytes(filePath, RC4.Encrypt(enData, SAVE_RC4_KEY));
		}
		catch (Exception e)
		{
			DebugLog.CrittercismLogHandledException(e);
			return true;
		}

		return	false;
	}
}
