/*
 * Keeps a set of asset lists, one per file name, each loaded from the local data folder, and
 * answers queries across all of them as one collection. Add opens or reopens a list by file name.
 * Callers then poll IsDone and GetError, run SetUpAll as a coroutine, and gather the combined
 * update list, or save or stop every list. Resource lookups treat the lists as one index space in
 * the order they were added. A downloaded version list, if a request is pending, is parsed by
 * SetupVersionList into a name-to-number map.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

public class AssetListManager {
	
	/// <summary>
	/// Insertion order matters: it sets the order GetUpdateList concatenates in and the global
	/// index space used by GetResourceData.
	/// </summary>
	private List<AssetListData> m_list;
	private UnityEngine.WWW m_versionListReq;
	/// <summary>
	/// Replaced whole each time SetupVersionList parses a response.
	/// </summary>
	private Dictionary<string,long> m_versionList = new Dictionary<string, long>();

	public AssetListManager () {
		m_list = new List<AssetListData>();
	}
	public void Clear(){
		m_list.Clear();
	}
	
	// リストのオープン
	public AssetList Add(string filename, int version){
		for(int i=0; i<m_list.Count; i++){
			// すでにオープン済みのため終了
			if(m_list[i].m_filename == filename){
				// A repeated file name gets a fresh AssetList in its existing entry, so the
				// manager never holds two entries for one name and drops the old list object.
				m_list[i].m_asset = new AssetList();
				//リストを読み込む
				LoadAssetList( m_list[i].m_asset, filename, version );
				return m_list[i].m_asset;
			}
		}
		
		AssetListData data = new AssetListData();
		data.m_filename = filename;
		data.m_asset = new AssetList();
		//リストを読み込む
		LoadAssetList( data.m_asset, filename, version );
		
		m_list.Add(data);
		
		return data.m_asset;
	}
	
	public List<AssetListInfoData> CreateAssetListInfo(){
		List<AssetListInfoData> list = new List<AssetListInfoData>();
		for(int i=0; i<m_list.Count; i++){
			AssetListInfoData data = new AssetListInfoData();
			data.filename = m_list[i].m_filename;
			data.version = m_list[i].m_asset.GetVersion();
			
			list.Add(data);
		}
		return list;
	}
	
	//リストを読み込む(ローカル.asset_listから)
	private void LoadAssetList(AssetList list, string filename, int version){
		// The list is read from the data folder joined with the file name by a slash.
		string path = FileLoadWork.GetDataFolder() + "/" + filename;

		list.Load(path, version);
	}
	
	//すべてのAssetListの読み込みが完了したかどうか
	public bool IsDone(){
		// With no lists this returns true.
		for(int i=0; i<m_list.Count; i++){
			if(!m_list[i].m_asset.isDone)
				return false;
		}
		return true;
	}
	
	public string GetError(){
		// Only the first error in insertion order is reported.
		for(int i=0; i<m_list.Count; i++){
			if(m_list[i].m_asset.error != null){
				return m_list[i].m_asset.error;
			}
		}
		return null;
	}
	
	//すべてのアセットリストからアップデート一覧を取得して出力する
	public List<SResourceData> GetUpdateList(){
		// Null means no lists at all; an empty result means lists exist but none contributed
		// entries.
		if(m_list.Count == 0)
			return null;

		List<SResourceData> sresult = new List<SResourceData>();

		for(int i=0; i<m_list.Count; i++){
			// Lists with an error add nothing; they are only logged, and only in debug builds.
			if(string.IsNullOrEmpty(m_list[i].m_asset.error)){
				foreach(SResourceData sdata in m_list[i].m_asset.updateList){
					sresult.Add(sdata);
				}
			}else if(UnityEngine.Debug.isDebugBuild){
				UnityEngine.Debug.LogError("AssetList Error:"+m_list[i].m_asset.error);
			}
		}
		
		return sresult;
	}
	
	//AssetListの情報をすべてセーブする
	public void SaveAll(){
		for(int i=0; i<m_list.Count; i++){
			m_list[i].m_asset.Save();
		}
	}
	
	//AssetListのすべてロードを停止させる
	public void StopAll(){
		for(int i=0; i<m_list.Count; i++){
			m_list[i].m_asset.Stop();
		}
	}
	
    public System.Collections.IEnumerator SetUpAll()
    {
		//読み込み通信を開始する
		for(int i=0; i<m_list.Count; i++){
			// Lists already set up are skipped, so SetUpAll can be run again; lists are set up one
			// after another, yielding once per step of each inner enumerator.
			if(!m_list[i].m_asset.isSetuped ){
				
				System.Collections.IEnumerator itr = m_list[i].m_asset.SetUp(GetListVersion(m_list[i].m_filename));
				while(itr.MoveNext()){
					yield return null;
				}
			
			}
		}
	}
	
	public void LoadVersionList(){
	}
	
	public bool IsDoneLoadVersionList(){
		// No pending request counts as finished.
		if(m_versionListReq == null)
			return true;

		return m_versionListReq.isDone;
	}

	//バージョンリストがダウンロードされたかどうか
	public bool SetupVersionList(){
		if(m_versionListReq == null){
			return true;
		}
		if( !m_versionListReq.isDone ){
			return false;
		}

		// Each non-empty line is read as "name,number"; a repeated name keeps the last value. The
		// request is disposed and cleared only after parsing, so later calls return true at once.
		string str = Utility.Utf8ToAscii(Encoding.UTF8.GetString(m_versionListReq.bytes));
		str = Utility.Utf8ToAscii(str);
		m_versionList = new Dictionary<string, long>();
		string[] dels = str.Split('\n');
		foreach(string s in dels){
			if(s.Length == 0)
				continue;

			string[] ss = s.Split(',');
			m_versionList[ss[0]] = long.Parse(ss[1]);
		}
		m_versionListReq.Dispose();
		m_versionListReq = null;
		return true;
	}
	
	public void SaveListVersion(){
	}
	
	//バージョン情報を削除する
	public void DeleteListVersion(){
		for(int i=0;i<m_list.Count;i++){
			string path = m_list[i].m_asset.listVersionPath;
			// Only version files that exist are deleted.
			if(File.Exists(path) ){
				File.Delete(path);
			}
		}
	}
	
	//バージョン情報を取得する
	public long? GetListVersion(string path){
		return null;
	}

	public bool IsAssetList(string path){
		for(int i=0; i<m_list.Count; i++){
			if( m_list[i].m_asset.isData(path) )
				return true;
		}
		return false;
	}

	// アセットリストから指定したデータを取ってくる
	public SResourceData GetResourceData(EResourceID resourceId, uint uiObjId){
		// インデックスをずらす
		uint total_idx = 0;
		
		for(int i=0; i<m_list.Count; i++){
			
			// The global id is shifted by the counts of earlier lists. Example: list A holds 3
			// entries of this type and B holds 5; id 4 is tried in A as 4, and if that entry is
			// not enabled, B is tried with 4 - 3 = 1.
			uint idx = (uint)(uiObjId - total_idx);
			if(idx < 0)
				break;
			
			SResourceData data = m_list[i].m_asset.Get(resourceId,idx);
			if(data.IsEnable()){
				// 見つかったデータを返す
				return data;
			}
			
			total_idx += (uint)(m_list[i].m_asset.GetNumResources(resourceId));						
		}
		// When no list yields an enabled entry, an entry built from null is returned.
		return new SResourceData(null);
	}
	
	// アセットリストの中のデータ数を取ってくる
	public int GetNumResources(EResourceID resourceId){
		int ret_val = 0;
		for(int i=0; i<m_list.Count; i++){
			ret_val += m_list[i].m_asset.GetNumResources(resourceId);			
		}
		return ret_val;
	}
	
	//1個分のリストの管理用
	private class AssetListData {
		public string m_filename;
		public AssetList m_asset;
	};
};
