/*
 * Holds one resource entry as a value type and exposes a static facade in which each member
 * forwards to one shared AssetListManager. ResourceThread.fnLoad shows the call order the manager
 * is driven in: clear, add asset lists, wait for isDone, load the version list and poll until
 * done, then run SetUp before reading paths or the update list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

//-------------------------------------------------------
// リソースパス
//-------------------------------------------------------
public struct SResourceData
{
	public string path;
	public EResourceDataType type;
	public long checkId;
	public long fileSize;
	public string[] splitName;

	/// <summary>
	/// Path-only constructor: type defaults to ASSET_BUNDLE, checkId and fileSize to zero, and
	/// splitName to null.
	/// </summary>
	public SResourceData(string _path)
	{
		path 		= _path;
		type 		= EResourceDataType.ASSET_BUNDLE;
		checkId 	= 0;
		fileSize 	= 0;
		splitName	= null;
	}

	public SResourceData(string _path, EResourceDataType _type, long _checkId, long _fileSize)
	{
		path 		= _path;
		type 		= _type;
		checkId 	= _checkId;
		fileSize 	= _fileSize;
		splitName	= null;
	}

	/// <summary>
	/// An entry is usable only when path is neither null nor empty, so a default(SResourceData)
	/// reports false.
	/// </summary>
	public bool IsEnable()
	{
		return string.IsNullOrEmpty(path) == false;
	}
}

//-------------------------------------------------------
// アセットリスト
//-------------------------------------------------------
public static class ResourcePath
{
	/// <summary>
	/// One manager instance shared by every caller for the lifetime of the type; ClearAssetList is
	/// the only reset shown here.
	/// </summary>
	private static AssetListManager m_assetManager = new AssetListManager();
	
	public static bool isDone
	{
		get { return m_assetManager.IsDone(); }
	}

	public static string error
	{
		get { return m_assetManager.GetError(); }
	}

	// ダウンロードリスト取得
	public static List<SResourceData> updateList
	{
		get { return m_assetManager.GetUpdateList(); }
	}

	// リソースパス取得
	public static SResourceData Get( EResourceID resourceId, uint uiObjId )
	{
		return m_assetManager.GetResourceData(resourceId, uiObjId);
	}

	// リソース数取得
	public static int GetNumResources( EResourceID resourceId )
	{
		return m_assetManager.GetNumResources(resourceId);
	}

	/// <summary>
	/// アセットリストを追加する
	/// </summary>
	/// <param name='assetListFileName'>
	/// アセットリストファイル名
	/// </param>
	/// <param name='assetListVersion'>
	/// アセットリストのバージョン番号
	/// </param>
	public static AssetList AddAssetList( string assetListFileName, int assetListVersion )
	{
		return m_assetManager.Add(assetListFileName, assetListVersion);
	}

	/// <summary>
	/// すべてのダウンロードを中止
	/// </summary>
	public static void Stop()
	{
		m_assetManager.StopAll();
	}

	/// <summary>
	/// リソース管理を準備する
	/// </summary>
	public static IEnumerator SetUp()
	{
		// Drains the manager's enumerator but yields null for each step instead of passing its
		// values on, so a caller advances one frame per inner step whatever the inner enumerator
		// yields.
		IEnumerator itr = m_assetManager.SetUpAll();
		while(itr.MoveNext()) yield return null;
	}

	/// <summary>
	/// 保存
	/// </summary>
	public static void Save()
	{
		m_assetManager.SaveAll();
	}

	/// <summary>
	/// アセットリストのバージョンを読み込む
	/// </summary>
	public static void LoadVersionList()
	{
		m_assetManager.LoadVersionList();
	}

	/// <summary>
	/// アセットリストのバージョン読み込みが終わったか
	/// </summary>
	public static bool IsDoneLoadVersionList()
	{
		return m_assetManager.IsDoneLoadVersionList();
	}

	/// <summary>
	/// アセットリストのバージョンを準備する
	/// </summary>
	public static bool SetupVersionList()
	{
		return m_assetManager.SetupVersionList();
	}

	/// <summary>
	/// 端末のアセットリストバージョンを保存する
	/// </summary>
	public static void SaveListVersion()
	{
		m_assetManager.SaveListVersion();
	}

	/// <summary>
	/// 端末のアセットリストバージョンを削除する
	/// </summary>
	public static void DeleteListVersion()
	{
		m_assetManager.DeleteListVersion();
	}

	/// <summary>
	/// アセットリストのバージョン番号を取得する
	/// </summary>
	/// <returns>
	/// アセットリストのバージョン番号
	/// nullを返したらまだバージョン番号が確定していないことを示しているのでもっかいリトライ
	/// </returns>
	/// <param name='path'>
	/// アセットリストのパス
	/// </param>
	public static long? GetListVersion(string path)
	{
		return m_assetManager.GetListVersion(path);
	}

	/// <summary>
	/// Forwards the path to the manager unchanged and returns its answer.
	/// </summary>
	public static bool IsAssetList( string path )
	{
		return m_assetManager.IsAssetList(path);
	}

	/// <summary>
	/// アセットリスト情報を作成する
	/// </summary>
	/// <returns></returns>
	public static List<AssetListInfoData> CreateAssetListInfo()
	{
		return m_assetManager.CreateAssetListInfo();
	}

	/// <summary>
	/// アセットリストをクリアする
	/// </summary>
	public static void ClearAssetList()
	{
		m_assetManager.Clear();
	}
}
