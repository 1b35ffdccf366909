/*
 * Downloads a comma-separated asset list from a server, parses it into groups of SResourceData
 * keyed by resource ID, and works out which entries still need downloading. Load starts the
 * request, and callers poll isDone and error before running SetUp as a coroutine. SetUp parses the
 * text, compares each entry's checkId with a ".v" stamp file stored beside its cached copy to fill
 * m_updateList, builds the path table and then sets m_isSetuped. Lookups work either by resource
 * ID and index or by path. Path lookups build the table lazily if SetUp has not built it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// サーバー上にあるURLを指定していくリスト
/// </summary>
public class AssetList
{
    /// <summary>
    /// One resource ID with its entries in the order they appeared in the list; an entry's position
    /// in resourceData is the uiObjId accepted by Get(EResourceID, uint).
    /// </summary>
    struct SData
    {
        public EResourceID resourceId;
        public SResourceData[] resourceData;

        public SData(EResourceID _id, SResourceData[] _data)
        {
            resourceId = _id;
            resourceData = _data;
        }

        public SData(EResourceID _id, List<SResourceData> _resourceList)
        {
            // Copies the list into a new array of the same length, so an empty list gives an empty
            // array rather than null.
            int howManyCount = _resourceList.Count;
            resourceId = _id;
            resourceData = new SResourceData[howManyCount];
            for(int i = 0; i < howManyCount; i++)
            {
                resourceData[i] = _resourceList[i];
            }
        }
    }

    /// <summary>
    /// Contents of the first non-empty line of the list text: the version number and the list type.
    /// </summary>
    struct SHeader
    {
        public int version;
        public EAssetListType assetListType;
    }

    /// <summary>
    /// Working group used only while parsing; because resourceList is a reference, a copy of this
    /// struct still adds into the same list that is stored in the group collection.
    /// </summary>
    struct SList
    {
        public EResourceID id;
        public List<SResourceData> resourceList;
    }

    /// <summary>
    /// Location of one entry: m_pathData[dataIndex].resourceData[resourceIndex].
    /// </summary>
    struct SReverseReferenceData
    {
        public int dataIndex;
        public int resourceIndex;
    }

    /// <summary>
    /// In-flight or finished download of the list; null before Load, which makes isDone false and
    /// error null.
    /// </summary>
    WWW m_serverData;
    SData[] m_pathData;
    /// <summary>
    /// Entries whose cached file or ".v" stamp is missing or whose stamp differs from the listed
    /// checkId; rebuilt on each SetUp.
    /// </summary>
    List<SResourceData> m_updateList;
    /// <summary>
    /// Maps each entry path to its location in m_pathData; rebuilt as a whole, never updated in
    /// place.
    /// </summary>
    Dictionary<string, SReverseReferenceData> m_reverseReferenceTable;
    SHeader m_serverHeader;
    SHeader m_localHeader;
    bool m_isSetuped;
    /// <summary>
    /// Base name taken from the request URL, used to build listVersionPath.
    /// </summary>
    string m_fileName;

    public AssetList()
    {

    }

    #region Get Set
    /// <summary>
    /// サーバーからデータの取得が完了したかを取得
    /// </summary>
    public bool isDone
    {
        get
        {
            if(m_serverData == null)
            {
                return false;
            }
            return m_serverData.isDone;
        }
    }

    public string error
    {
        get
        {
            if(m_serverData != null)
            {
                string error = m_serverData.error;
                if(error != null)
                {
                    return error;
                }
            }
            return null;
        }
    }

    public List<SResourceData> updateList
    {
        get
        {
            return m_updateList;
        }
    }

    public bool isSetuped
    {
        get
        {
            return m_isSetuped;
        }
    }
    #endregion

    public void Load(string serverPath, int version)
    {
        // Appends a random query value, such as "?A=0.37", so the URL differs on every call and a
        // response cached for an earlier URL is not reused.
        serverPath = serverPath + "?A=" + UnityEngine.Random.value;
        m_serverData = FileLoadWork.LoadFileWWW(serverPath);
        m_fileName = Path.GetFileNameWithoutExtension(serverPath);
        // isSetuped stays false until SetUp finishes for this new request.
        m_isSetuped = false;
    }

    public void Stop()
    {
        // Releases the request but keeps the reference, so isDone and error keep reading from the
        // disposed object.
        if(m_serverData != null)
        {
            m_serverData.Dispose();
        }
    }
    
    /// <summary>
    /// パスデータを作成する
    /// </summary>
    /// <param name="listCheck">リストファイルのチェックID</param>
    public IEnumerator SetUp(long? listCheck)
    {
        // When the download is unfinished or failed, the coroutine ends without parsing and
        // isSetuped is left unchanged.
        if(isDone && string.IsNullOrEmpty(error))
        {
            // Time budget per frame for the scan below, e.g. a targetFrameRate of 60 gives about
            // 0.0167 s; a value of -1 gives a negative budget, so the loop yields before every
            // entry.
            float fWaitTime = 1f / Application.targetFrameRate;
            float fTime = Time.realtimeSinceStartup;

            m_updateList = new List<SResourceData>();
            string str = Encoding.UTF8.GetString(m_serverData.bytes);
            // Null when the text has no data lines; in that case no entries are checked and the
            // path table is not built here, but isSetuped still becomes true.
            m_pathData = setUpPathData(str, out m_serverHeader);
            if(m_pathData != null)
            {
                // リストファイルの更新が必要か
                bool listUpdate = true;
                // With no listCheck, listUpdate stays true and every entry is checked.
                if(listCheck != null)
                {
                    string listCheckPath = listVersionPath;
                    if(File.Exists(listCheckPath))
                    {
                        // An empty or unreadable stamp file leaves checkId at 0, so a listCheck of
                        // 0 also counts as a match.
                        long checkId = 0;
                        try
                        {
                            string checkStr = File.ReadAllText(listCheckPath);
                            if(!string.IsNullOrEmpty(checkStr))
                            {
                                checkId = long.Parse(checkStr);
                            }
                        }
                        catch(System.Exception e)
                        {
                            if(UnityEngine.Debug.isDebugBuild)
                            {
                                UnityEngine.Debug.Log(e.Message);
                            }
                        }
                        // A match, e.g. a stamp of "1234" with listCheck 1234, skips the per-entry
                        // scan and leaves m_updateList empty.
                        if(listCheck == checkId)
                        {
                            listUpdate = false;
                        }
                    }
                }
                // ファイル単位リストのリストファイルは更新しなくてOK
                if(m_serverHeader.assetListType == EAssetListType.FILE_LIST)
                {
                    listUpdate = false;
                }

                // ファイルがDL済みかどうか
                if(listUpdate)
                {
                    // The scan can span several frames: whenever the time since the last yield
                    // passes the budget, the coroutine yields once and restarts the timer.
                    for(int i = 0, iMax = m_pathData.Length; i < iMax; i++)
                    {
                        for(int j = 0, jMax = m_pathData[i].resourceData.Length; j < jMax; j++)
                        {
                            if(Time.realtimeSinceStartup > fTime + fWaitTime)
                            {
                                fTime = Time.realtimeSinceStartup;
                                yield return null;
                            }

                            bool update = true;
                            // The cached copy is the entry path under the cache folder plus the
                            // extension for its data type.
                            string tempPath = FileLoadWork.GetCachePath(m_pathData[i].resourceData[j].path);
                            tempPath += FileLoadWork.GetFileTypeExtension(m_pathData[i].resourceData[j].type);
                            // The stamp path drops any extension from the entry path and adds
                            // ".v", so "chara/a01.png" and "chara/a01" both map to the cached
                            // "chara/a01.v".
                            string checkPath = m_pathData[i].resourceData[j].path;
                            if(!string.IsNullOrEmpty(Path.GetExtension(checkPath)))
                            {
                                string dirName = Path.GetDirectoryName(checkPath);
                                checkPath = dirName + "/" + Path.GetFileNameWithoutExtension(checkPath);
                            }
                            checkPath += ".v";
                            checkPath = FileLoadWork.GetCachePath(checkPath);
                            // If either the cached file or its stamp is missing, the entry stays
                            // marked for update.
                            if(File.Exists(tempPath) && File.Exists(checkPath))
                            {
                                long checkId = 0;
                                try
                                {
                                    string checkStr = File.ReadAllText(checkPath);
                                    if(!string.IsNullOrEmpty(checkStr))
                                    {
                                        checkId = long.Parse(checkStr);
                                    }
                                }
                                catch(System.Exception e)
                                {
                                    if(UnityEngine.Debug.isDebugBuild)
                                    {
                                        UnityEngine.Debug.Log(e.Message);
                                    }
                                }
                                // An entry with no checkId column (0) matches a stamp that is
                                // empty or unparsable, because both read as 0.
                                if(m_pathData[i].resourceData[j].checkId == checkId)
                                {
                                    update = false;
                                }
                            }
                            if(update)
                            {
                                // Entries are appended in group order, then file order.
                                m_updateList.Add(m_pathData[i].resourceData[j]);
                            }
                        }
                    }
                }
                // Rebuilt here so path lookups see the newly parsed m_pathData.
                createReverseReferenceData();
            }
            m_isSetuped = true;
        }
    }

    public void Save()
    {
    }

    public SResourceData Get(EResourceID resourceId, uint uiObjId)
    {
        // Returned unchanged when nothing is parsed, the ID has no group, or uiObjId is past the
        // end of that group.
        SResourceData resourceData = new SResourceData(null);
        if(m_pathData != null)
        {
            foreach(SData data in m_pathData)
            {
                // Parsing merges lines with the same ID into one group, so the first match is the
                // only one.
                if(data.resourceId == resourceId)
                {
                    if(uiObjId < (uint)data.resourceData.LongLength)
                    {
                        resourceData = data.resourceData[uiObjId];
                    }
                    break;
                }
            }
        }

        return resourceData;
    }

    /// <summary>
    /// 該当パスのデータがあるかを調べる
    /// </summary>
    /// <param name="path">該当パス</param>
    public bool isData(string path)
    {
        // If nothing has been parsed, the table built here is empty and the result is false.
        if(m_reverseReferenceTable == null)
        {
            createReverseReferenceData();
        }
        if(m_reverseReferenceTable.ContainsKey(path))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// パスからリソースデータを取得
    /// </summary>
    /// <param name="path">リソースの保存してあるパス</param>
    public SResourceData Get(string path)
    {
        if(m_reverseReferenceTable == null)
        {
            createReverseReferenceData();
        }

        SReverseReferenceData reverseData;
        // Unknown paths, and calls made before any parse, return the SResourceData(null)
        // placeholder.
        if(m_reverseReferenceTable.TryGetValue(path, out reverseData))
        {
            return m_pathData[reverseData.dataIndex].resourceData[reverseData.resourceIndex];
        }
        return new SResourceData(null);
    }

    /// <summary>
    /// そのリソースの数を返す
    /// </summary>
    public int GetNumResources( EResourceID resourceId )
	{
		// 0 both when nothing is parsed and when the ID has no group.
		if( m_pathData != null )
		{
            foreach(var data in m_pathData)
            {
                if(data.resourceId == resourceId)
                {
                    return data.resourceData.Length;
                }
            }
            return 0;
		}
		return 0;
	}

    /// <summary>
    /// どんなリソースを格納してあるかの数
    /// </summary>
    public int GetNumResourceCategory( )
    {
        if( m_pathData != null )
        {
            return m_pathData.Length;
        }
        return 0;
    }

    /// <summary>
    /// 引数のリソースカテゴリーを入れて中身のファイルパスを返す
    /// </summary>
    /// <param name="no">リソースカテゴリーの番号</param>
    /// <returns>リソースデータの配列</returns>
    public SResourceData[] GetResourceDataArray(int no)
    {
        if(m_pathData != null)
        {
            // Only the upper bound is compared; the array returned is the stored one, so writing
            // to its elements changes the list itself.
            if(no >= m_pathData.Length)
            {
                return null;
            }

            return m_pathData[no].resourceData;
        }
        return null;
    }
    
    /// <summary>
    /// 受け取ったデータをExcelで作ったテキストファイルから解析する
    /// </summary>
    /// <param name="assetList">受け取った管理ファイル</param>
    /// <returns>パスをとるすための情報</returns>
    private SData[] setUpPathData(string assetList, out SHeader header)
    {
        header = new SHeader();

        // 全角で入ると壊れるのでアスキーで統一する
        assetList = Utility.Utf8ToAscii(assetList);

        // Splitting on '\n' and trimming '\r' at 379 handles both LF and CRLF line endings.
        string[] line = assetList.Split('\n');
        
        List<SList> list = new List<SList>();

        bool isHeader = true;
        SList slist;
        slist.id = EResourceID.CHARA_2D;
        slist.resourceList = null;
        for(int i = 0, iMax = line.Length; i < iMax; i++)
        {
            // Skips blank lines, including the empty piece after a final newline.
            if(line[i].Length == 0) continue;

            string[] splitLine = line[i].TrimEnd('\r').Split(',');
            if(isHeader)
            {
                // A header version that does not parse throws, and nothing in SetUp catches it.
                header.version = int.Parse(splitLine[0]);
                header.assetListType = EAssetListType.NORMAL;
                try
                {
                    header.assetListType = (EAssetListType)(int)uint.Parse(splitLine[1]);
                }
                catch(System.Exception e)
                {
                    Debug.Log(e.Message);
                }
                isHeader = false;
            }
            else
            {
                // IDs and types are parsed as uint before the cast, so a negative number throws
                // instead of producing a negative enum value.
                EResourceID resourceId = (EResourceID)(int)uint.Parse(splitLine[0]);
                bool addList = false;
                // Lines with the same ID are merged even if they are not adjacent: the IDs 1,1,2,1
                // give two groups, with three entries for 1 and one for 2, ordered by first
                // appearance.
                if(list.Count == 0)
                {
                    addList = true;
                }
                else if(slist.id != resourceId)
                {
                    addList = true;
                    foreach(var searchData in list)
                    {
                        if(searchData.id == resourceId)
                        {
                            // The found copy still shares the group's list, so entries added at
                            // 457 land in the stored group.
                            slist = searchData;
                            addList = false;
                            break;
                        }
                    }
                }
                if(addList)
                {
                    slist = new SList();
                    slist.id = resourceId;
                    slist.resourceList = new List<SResourceData>();
                    list.Add(slist);
                }
                SResourceData addData;
                addData = new SResourceData();
                addData.path = splitLine[1];
                addData.type = (EResourceDataType)(int)uint.Parse(splitLine[2]);
                // checkId and fileSize are optional trailing columns; a missing or empty column
                // becomes 0.
                if(splitLine.Length >= 4)
                {
                    if(splitLine[3] == string.Empty)
                    {
                        addData.checkId = 0;
                    }
                    else
                    {
                        addData.checkId = long.Parse(splitLine[3]);
                    }
                }
                else
                {
                    addData.checkId = 0;
                }

                if(splitLine.Length >= 5)
                {
                    if(splitLine[4] == string.Empty)
                    {
                        addData.fileSize = 0;
                    }
                    else
                    {
                        addData.fileSize = long.Parse(splitLine[4]);
                    }
                }
                else
                {
                    addData.fileSize = 0;
                }
                slist.resourceList.Add(addData);
            }
        }

        // Text with only a header, or with no lines at all, gives null.
        if(list.Count == 0)
        {
            return null;
        }

        SData[] resourceData = new SData[list.Count];
        for(int i = 0; i < list.Count; i++)
        {
            resourceData[i] = new SData(list[i].id, list[i].resourceList);
        }

        return resourceData;
    }

    private void createReverseReferenceData()
    {
        // Starts from an empty table each time, so entries from an earlier parse do not remain.
        m_reverseReferenceTable = new Dictionary<string, SReverseReferenceData>();
        if(m_pathData != null)
        {
            for(int i = 0, iMax = m_pathData.Length; i < iMax; i++)
            {
                for(int j = 0, jMax = m_pathData[i].resourceData.Length; j < jMax; j++)
                {
                    SReverseReferenceData addData;
                    addData.dataIndex = i;
                    addData.resourceIndex = j;
                    // If two entries share a path, the later one overwrites the earlier one, and
                    // Get(path) returns the later one.
                    m_reverseReferenceTable[m_pathData[i].resourceData[j].path] = addData;
                }
            }
        }
    }

    public string listVersionPath
    {
        get
        {
            // The list's own stamp is the list base name plus ".v" under the cache folder, read by
            // SetUp for the listCheck comparison.
            return FileLoadWork.GetCachePath(Path.GetFileNameWithoutExtension(m_fileName) + ".v");
        }
    }

    public int GetVersion()
    {
        // Header version from the last parse; 0 until SetUp has parsed a list.
        return m_serverHeader.version;
    }

    public int GetLocalVersion()
    {
        return m_localHeader.version;
    }
}
