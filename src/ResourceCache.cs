/*
 * Reference-counts resources loaded through ResourceManager, keyed by path. requestLoad reuses an
 * active entry, revives a released one, or starts a new load. release lowers the count, and at
 * zero it moves the entry to a released list instead of unloading it. organizeCache then unloads
 * the oldest released entries while active plus released entries exceed the size given to the
 * constructor. A path requested again soon after its release can therefore be reused without
 * reloading.
 */
using System.Collections.Generic;

public class ResourceCache {
	private class CacheContainer {
		public uint uid;
		public string path;
		public int refCnt;
	}

	/// <summary>
	/// Active entries with refCnt above zero, keyed by path.
	/// </summary>
	private Dictionary<string, CacheContainer> m_resourceList;
	/// <summary>
	/// Released entries still loaded for reuse, oldest first, since new ones are appended.
	/// </summary>
	private List<CacheContainer> m_cachedList;
	private bool m_resident;
	private int m_cacheSize;


	public ResourceCache( int size, bool bResident = true ) {
		m_resourceList = new Dictionary<string, CacheContainer>( size );
		m_cachedList = new List<CacheContainer>();
		m_resident = bResident;
		m_cacheSize = size;
	}

	public uint requestLoad( string path, EResourceDataType type, EResourceLocation location ) {
		CacheContainer container = null;

		//指定リソースが既にキャッシュに登録されていないか確認する
		container = searchResourceCache( path );
		if( container == null ) {
			//登録されて使われていない場合は、リソースキャッシュを登録する
			container = registerCache( path, type, location );
		}
		//登録されている場合は、参照カウントを加算する
		else {
			container.refCnt += 1;
		}

		return container.uid;
	}

	public bool isLoaded( uint uid ) {
		return ResourceManager.isLoaded( uid );
	}

	public void release( uint uid ) {
		unregisterCache( uid );
	}
	public uint getLoadResourceId( string path ) {
		CacheContainer container = searchResourceCache( path );

		if( container == null ) {
			// 0 means the path has no active entry; released entries are not searched.
			return 0u;
		}
		return container.uid;
	}

	public bool isLoadResource( uint uid ) {
		CacheContainer container = searchResourceCache( uid );

		if( container == null ) {
			return false;
		}
		return true;
	}

	public int getLoadCount() {
		return m_resourceList.Count;
	}

	public int getCacheCount() {
		return m_resourceList.Count + m_cachedList.Count;
	}

	private CacheContainer searchResourceCache( string path ) {
		CacheContainer container;

		if( m_resourceList.TryGetValue( path, out container ) ) {
			return container;
		}
		return null;
	}

	/// <summary>
	/// Scans active entries only, so a uid already moved to the released list is not found, and
	/// release on it does nothing.
	/// </summary>
	private CacheContainer searchResourceCache( uint uid ) {
		foreach( CacheContainer container in m_resourceList.Values ) {
			if( container.uid == uid ) {
				return container;
			}
		}
		return null;
	}

	private CacheContainer registerCache( string path, EResourceDataType type, EResourceLocation location ) {
		CacheContainer container = null;

		//開放済みキャッシュを検索
		foreach( CacheContainer cashedContainer in m_cachedList ) {
			if( cashedContainer.path == path ) {
				container = cashedContainer;
			}
		}

		//開放済みキャッシュから取得できた場合
		if( container != null ) {
			// Reviving resets the count to 1 without a new ResourceManager load, since the
			// released entry was never unloaded.
			container.refCnt = 1;
			m_cachedList.Remove( container );
			m_resourceList[container.path] = container;
			return container;
		}

		//新規キャッシュ
		uint uid = ResourceManager.requestLoad( path, type, location, m_resident );
		container = new CacheContainer();
		container.uid = uid;
		container.path = path;
		container.refCnt = 1;

		//リソースキャッシュに持たせる
		m_resourceList[container.path] = container;

		//リソースキャッシュ数が制限数を超える場合は、開放済みキャッシュを開放する
		organizeCache();

		return container;
	}

	private void unregisterCache( uint uid ) {
		CacheContainer container = searchResourceCache( uid );

		//リソースキャッシュから取得できた場合
		if( container != null ) {
			container.refCnt -= 1;

			//参照カウントが0の場合は、リソースキャッシュから除き、開放済みキャッシュへ移す
			if( container.refCnt <= 0 ) {
				m_resourceList.Remove( container.path );
				m_cachedList.Add( container );

				//開放済みキャッシュ数が制限数を超える場合は、開放済みキャッシュを開放する
				organizeCache();
			}
		}
	}

	//リソースキャッシュサイズが限界を超えた場合に、開放済みキャッシュを開放する
	private void organizeCache() {
		// With size 10, 8 active and 4 released entries, dcnt is 2, so the two oldest released
		// entries are unloaded. Active entries are never unloaded here, so the total may stay
		// above the limit.
		int dcnt = m_resourceList.Count + m_cachedList.Count - m_cacheSize;
		if( dcnt > 0 ) {
			for( int i = 0; i < dcnt; ++i ) {
				if( m_cachedList.Count < 1 ) {
					return;
				}
				ResourceManager.release( m_cachedList[0].uid, true );
				m_cachedList.RemoveAt( 0 );
			}
		}
	}

	/// <summary>
	/// Unloads only released entries; active ones and their counts stay.
	/// </summary>
	public void releaseAllCache() {
		foreach( CacheContainer container in m_cachedList ) {
			ResourceManager.release( container.uid, true );
		}
		m_cachedList.Clear();
	}

	public void releaseAll() {
		foreach( CacheContainer container in m_resourceList.Values ) {
			ResourceManager.release( container.uid, true );
		}
		m_resourceList.Clear();
		foreach( CacheContainer container in m_cachedList ) {
			ResourceManager.release( container.uid, true );
		}
		m_cachedList.Clear();
	}

	/// <summary>
	/// The finalizer unloads every entry still held, active or released.
	/// </summary>
	~ResourceCache() {
		foreach( CacheContainer container in m_resourceList.Values ) {
			ResourceManager.release( container.uid, true );
		}
		m_resourceList = null;
		foreach( CacheContainer container in m_cachedList ) {
			ResourceManager.release( container.uid, true );
		}
		m_cachedList = null;
	}
}
