/*
 * Saves a game snapshot as a binary file and reads it back through a tree of Data nodes.
 * SystemSaveData owns three top-level nodes: a header, the game data and a footer. To save,
 * WriteInit builds the tree from a GameSaveData and sizes it, Write lays every node into one
 * buffer of exactly that size, and WriteBinary puts it on disk. To load, Read parses bytes into a
 * fresh tree, IsEnableData checks the hash, the user id and the checksum, and Reflection copies
 * the values into a GameSaveData. Composite nodes store their byte size and their element counts
 * ahead of their contents, so the reader can build the variable-length parts before reading them.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the top-level node list and file size between calls. The list comes from WriteInit or
/// Read, and later calls index into it, so one instance must go through WriteInit then Write, or
/// Read then IsEnableData, GetReturnKey or Reflection.
/// </summary>
public class SystemSaveData
{
	public SystemSaveData()
	{
	}

    /// 初期化書き込み
	public void WriteInit( byte[] aHash , GameSaveData gameSaveData )
	{
		// The hash bytes given here are stored rotated in the header. IsEnableData later compares
		// them against the hash passed to Read, so both sides must supply the same bytes.
		DataHeader	pHeader	= new DataHeader( aHash );
		DataGame	pGame	= new DataGame( gameSaveData );
		DataFooter	pFooter	= new DataFooter();

		// The list order must match the top-level DataIndex enum (HEADER=0, GAME=1, FOOTER=2),
		// because GetReturnKey and Reflection fetch nodes by those numbers. The footer must stay
		// last because its checksum covers every byte written before it.
		m_DataList	= new List<Data>();
		m_DataList.Add( pHeader );
		m_DataList.Add( pGame );
		m_DataList.Add( pFooter );

		// Top-level nodes are laid out back to back, so the file size is a plain sum. For example,
		// a 60-byte header, a 400-byte game node and an 8-byte footer give 468. Each node's
		// WriteInit must run before its GetSize, because string lengths and list counts are only
		// known afterwards.
		m_FileSize	= 0;
		foreach( var data in m_DataList )
		{
			data.WriteInit();
			m_FileSize	+= data.GetSize();
		}
	}

	/// バイナリ配列をもとにデータを書き込む
	public bool WriteBinary( byte[] aBuf )
	{
		// The file path is the cache folder, a '/', and the fixed relative path from GetPath.
		// File.WriteAllBytes replaces any existing file. I/O exceptions are not caught here, so
		// the method reaches its true result only when the write completes.
		string		pPath		= FileLoadWork.GetCacheFolder() + '/' + SystemSaveData.GetPath();
		string		pPathFolder	= Path.GetDirectoryName( pPath );

		if( Directory.Exists( pPathFolder ) == false )
		{
			Directory.CreateDirectory( pPathFolder );
		}

		File.WriteAllBytes( pPath , aBuf );

		return true;
	}

	/// 実書き込み
	public bool Write()
	{
		// Uses m_FileSize from WriteInit, so WriteInit must have run on this instance first. pos
		// advances by each node's GetSize, which keeps nodes contiguous. A failing node returns
		// before anything reaches disk.
		byte[]		aData	= new byte[ m_FileSize ];
		uint		pos		= 0;

		foreach( var data in m_DataList )
		{
			// Data.Write reports false when a SetData type mismatch marked a node in that subtree
			// during WriteInit, or when a child failed to write.
			if( data.Write( ref aData , pos ) == false )
			{
				DebugLog.Print( "Write Battle Data Failed" , DebugLog.Category.IO );
				return false;
			}
			
			pos += data.GetSize();
		}

		// The result of WriteBinary is not checked; success here means only that every node
		// serialized into the buffer.
		WriteBinary( aData );

		DebugLog.Print( "Write Battle Data Done" , DebugLog.Category.IO );
		return true;
	}

	/// 読み込み
	public bool Read( byte[] aData , byte[] aHash )
	{
		// Builds the tree with the read-side constructors. DataGame gets no target object.
		// DataFooter gets the whole byte array and computes the expected checksum at once from
		// every byte except the last four.
		DataHeader	pHeader	= new DataHeader( aHash );
		DataGame	pGame	= new DataGame();
		DataFooter	pFooter	= new DataFooter( aData );
		
		m_DataList	= new List<Data>();
		m_DataList.Add( pHeader );
		m_DataList.Add( pGame );
		m_DataList.Add( pFooter );

		// The cursor advances by GetReadSize. For nodes with a size prefix that is the size stored
		// in the file, so padding inside a node is skipped rather than parsed.
		uint		aSize	= ( uint )aData.Length;

		uint		pos		= 0;
		foreach( var data in m_DataList )
		{
			if( data.Read( aData , pos ) == false )
			{
				DebugLog.Print( "Read Battle Data Failed" , DebugLog.Category.IO );
				return false;
			}
			// ReadEnd runs after each top-level node is read. For DataHeader it copies the stored
			// version into the shared static s_m_Ver before the game node is parsed.
			data.ReadEnd();
			
			pos += data.GetReadSize();
			
			//	全体のサイズを超えたらぬける
			if( pos >= aSize )
			{
				// Once the cursor reaches the end of the data, the remaining nodes are not read
				// and keep their unread state, and Read still returns true.
				break;
			}
		}

		DebugLog.Print( "Read Battle Data Done" , DebugLog.Category.IO );
		return true;
	}

	/// データが有効かどうか取得
	public bool IsEnableData()
	{
		// Checks the nodes in list order and stops at the first invalid one: the header (hash
		// length, hash bytes, user id), then the game node, then the footer checksum.
		foreach( var data in m_DataList )
		{
			if( data.IsEnableData() == false )
			{
				DebugLog.Print( "Disable Battle Data" , DebugLog.Category.IO );
				return false;
			}
		}

		DebugLog.Print( "Enable Battle Data" , DebugLog.Category.IO );
		return true;
	}

	/// ロード用キーを取得
	public string GetReturnKey()
	{
		// Valid only after WriteInit or Read has filled m_DataList. The cast relies on the HEADER
		// slot holding a DataHeader.
		var pHeader = m_DataList[ ( int )DataIndex.HEADER ] as DataHeader;
		return pHeader.GetReturnKey();
	}

	/// 書き込みデータの反映
	public void Reflection( GameSaveData gameSaveData )
	{
		//ゲームデータ
		var pGame	= m_DataList[ ( int )DataIndex.GAME ] as DataGame;
		// The game node gets its target before any reflection runs. This lets DataGame.reflection
		// write scalars into it and hand its nested lists and dictionaries to child nodes, which
		// fill them when their own reflection runs.
		pGame.SetWriteData( gameSaveData );

		//すべての反映
		foreach( var data in m_DataList )
		{
			data.Reflection();
		}
	}

	/// <summary>
	/// Relative file path that WriteBinary appends to the cache folder.
	/// </summary>
	public static string GetPath()
	{
		return c_m_Path;
	}

	//フィールド

	const string	c_m_Path	= "513674928640269/609850712385";
	//嘘がばれたくないのでちゃんと暗号みたいにする」

	//書き込むデータ
	uint			m_FileSize;
	/// <summary>
	/// Null until WriteInit or Read creates it.
	/// </summary>
	List<Data>		m_DataList;

	//==============================================
	//	データクラス
	//==============================================

	/// データクラス
	abstract class Data
	{
		/// <summary>
		/// Base node of the serialized tree. A node's bytes are, in order: an optional 4-byte
		/// total-size prefix, the header children (usually counts or lengths), its own payload from
		/// write(), and its children in list order. On read, the header children are parsed before
		/// readInit, so the counts they hold decide how many children to create.
		/// </summary>
		public Data()
		{
			m_ChildDataList	= new List<Data>();
			m_HeaderChildDataList	= new List<Data>();
		}

		/// サイズ取得
		public uint GetSize()
		{
			// Total byte span of the node. The child sums come from WriteInit, so before it a
			// composite node reports only its prefix and payload. Example: a ValueString holding
			// "abc" is 4 (prefix) + 4 (length uint) + 4 (3 bytes padded to 4) + 0 = 12.
			return getHeaderSize() + getSize() + getChildDataSize();
		}
		
		public uint GetReadSize()
		{
			// Set by Read. For a prefixed node it is the size stored in the file; otherwise it is
			// GetSize(). Parents advance their read cursor by this value.
			return m_ReadDataSize;
		}

		/// 初期化書き込み用取得データ作成
		public void WriteInit()
		{
			// writeInit runs first so the subclass can fill header values and add children before
			// anything is counted. calcSize then fixes the payload size; strings and bit arrays
			// also put their length into header child 0 at this point, before the header children
			// are sized below.
			writeInit();
			calcSize();

			//	ヘッダデータ
			foreach( var data in m_HeaderChildDataList )
			{
				data.WriteInit();
				// Sizes are added into fields that start at zero, so each instance expects a
				// single WriteInit.
				m_HeaderChildDataSize += data.GetSize();
			}
			
			//子データ
			foreach( var data in m_ChildDataList )
			{
				data.WriteInit();
				m_ChildDataSize += data.GetSize();
			}
		}

		/// データ書き込み
		public bool Write( ref byte[] aData , uint index )
		{
			// The prefix is this node's full GetSize, written as the four bytes BitConverter gives
			// for a uint, in the platform's native byte order.
			if( m_bHeader )
			{
				//ヘッダ書き込み
				Array.Copy( BitConverter.GetBytes( GetSize() ) , 0 , aData , index , getHeaderCurrentSize() );
				index	+= getHeaderCurrentSize();
				//ヘッダデータ
				writeHeaderChildData( ref aData , index );
				// The payload and the children both start at this offset. Each node type here
				// fills only one of them: ValueInt has a payload and no children, while DataGame
				// has children and no payload.
				index	+= getHeaderChildSize();
			}
			//データ書き込み
			write( ref aData , index );
			//子
			writeChildData( ref aData , index );

			// False once a type mismatch flagged this node, or once a header child or child failed
			// to write.
			return m_bSuccess;
		}

		/// データ読み込み
		public bool Read( byte[] aData , uint index )
		{
			uint		aSize	= ( uint )aData.Length;

			// Reading that starts at or past the end of the buffer fails at once.
			if( index >= aSize )
			{
				return false;
			}
			
			if( m_bHeader )
			{
				// The prefix is read as Int32 and reinterpreted as uint. A node whose declared
				// span runs past the buffer end is rejected before any of its contents are read.
				m_ReadDataSize	= ( uint )BitConverter.ToInt32( aData , ( int )index );
				if( index + m_ReadDataSize > aSize )
				{
					return false;
				}
				// Skips the 4-byte prefix. Each header child then moves the cursor by its own read
				// size.
				index	+= getHeaderCurrentSize();
				//	ヘッダデータ
				foreach( var data in m_HeaderChildDataList )
				{
					if( data.Read( aData , index ) == false )
					{
						return false;
					}
					index	+= data.GetReadSize();
					if( index > aSize )
					{
						return false;
					}
				}
			}
			else
			{
				// Nodes without a prefix use their computed fixed size as their span, for example
				// 4 for ValueInt and 1 for ValueByte.
				m_ReadDataSize	= GetSize();
			}
			
			//読み込み前に中のものを構築（子供の数とかはここで構築するようにする）
			readInit();

			//データ読み込み
			readData( aData , index );
			//子
			foreach( var data in m_ChildDataList )
			{
				// Children are read from the same offset readData used, mirroring the write
				// layout.
				if( data.Read( aData , index ) == false )
				{
					return false;
				}
				index	+= data.GetReadSize();
				if( index > aSize )
				{
					return false;
				}
			}

			// m_bSuccess is never reset, so a type mismatch flagged earlier on this instance still
			// makes Read return false.
			return m_bSuccess;
		}

		/// データが有効化取得
		public bool IsEnableData()
		{
			// Checks the header children first, then this node's own isEnableData, then its
			// children. The first false ends the check.
			if( m_bHeader )
			{
				foreach( var data in m_HeaderChildDataList )
				{
					if( data.IsEnableData() == false )
					{
						return false;
					}
				}
			}

			if( isEnableData() == false )
			{
				return false;
			}
			else
			{
				//子を見る
				foreach( var data in m_ChildDataList )
				{
					if( data.IsEnableData() == false )
					{
						return false;
					}
				}
			}

			return true;
		}

		/// 反映
		public void Reflection()
		{
			// A parent reflects before its children. Composite nodes rely on this: their
			// reflection passes a target list, dictionary or object to a child through SetData,
			// and the child's own reflection then clears and refills it.
			reflection();

			foreach( var data in m_ChildDataList )
			{
				data.Reflection();
			}
		}

		/// データ設定
		public void SetData<T>( T value )
		{
			// The value must be non-null, because GetType is called on it, and its runtime type
			// must equal getValueType exactly, so a subclass instance is rejected. On mismatch
			// nothing is stored and the node is flagged, which makes Write and Read return false.
			if( value.GetType() != getValueType() )
			{
				DebugLog.Print( "SetData error Different Type" , DebugLog.Category.IO );
				m_bSuccess = false;
				return;
			}

			//受け渡し用変数
			Packet<T>	pPacket	= new Packet<T>( value );

			// Packet<T> carries the typed value through the untyped virtual setData, whose
			// override casts it back to the same T.
			setData( pPacket );
		}

		/// データ取得
		public void GetData<T>( ref T value )
		{
			// The incoming value is used only for its runtime type, so callers pass a non-null
			// placeholder such as string.Empty or 0. On mismatch the value is left unchanged.
			if( value.GetType() != getValueType() )
			{
				DebugLog.Print( "GetData error Different Type" , DebugLog.Category.IO );
				m_bSuccess = false;
				return;
			}

			//受け渡し用変数
			Packet<T>	pPacket	= new Packet<T>();

			getData( pPacket );
			// Node types that do not override getData leave the packet empty, so the value becomes
			// default(T).
			value	= pPacket.GetValue();
		}

		/// <summary>
		/// Hook called by SystemSaveData.Read after a top-level node is read; it does nothing by
		/// default.
		/// </summary>
		public virtual void ReadEnd() {}

		//格納メソッド
		protected void addHeaderChildData( Data data )
		{
			m_HeaderChildDataList.Add( data );
		}

		/// <summary>
		/// Each MemberBase creates a fresh node. The static member tables can therefore be shared
		/// by every instance without nodes sharing state.
		/// </summary>
		protected void addHeaderChildData( MemberBase[] aMember )
		{
			foreach( var member in aMember )
			{
				addHeaderChildData( member.CreateInstance() );
			}
		}
		
		
		protected void addChildData( Data data )
		{
			m_ChildDataList.Add( data );
		}

		protected void addChildData( MemberBase[] aMember )
		{
			foreach( var member in aMember )
			{
				addChildData( member.CreateInstance() );
			}
		}

		/// <summary>
		/// Inserting or removing a child shifts the positions of later children, and subclasses
		/// address children by computed positions.
		/// </summary>
		protected void insertChildData( Data data , int index )
		{
			m_ChildDataList.Insert( index , data );
		}

		//取得メソッド
		protected int getNumChildData()
		{
			return m_ChildDataList.Count;
		}

		protected void removeChildData( int index )
		{
			m_ChildDataList.RemoveAt( index );
		}

		/// <summary>
		/// Only the upper bound is checked, and callers chain a call on the result, so the index
		/// must exist.
		/// </summary>
		protected Data getHeaderChildData( int index )
		{
			if( index >= m_HeaderChildDataList.Count )
			{
				return null;
			}

			return m_HeaderChildDataList[ index ];
		}

		/// <summary>
		/// Returns null past the end; the subclasses compute positions from their enums and stored
		/// counts and call methods on the result directly.
		/// </summary>
		protected Data getChildData( int index )
		{
			if( index >= m_ChildDataList.Count )
			{
				return null;
			}
			
			return m_ChildDataList[ index ];
		}

		/// ヘッダサイズ
		protected uint getHeaderSize()
		{
			// Prefix plus header children. On the read side the header-child total is not
			// accumulated, so there this is just the 4-byte prefix.
			return getHeaderCurrentSize() + getHeaderChildSize();
		}

		protected uint getReadSize()
		{
			return m_ReadDataSize - getHeaderSize();
		}

		/// 子データサイズ
		protected uint getChildDataSize()
		{
			return m_ChildDataSize;
		}

		//ヘッダを無効に
		protected void disableHeader()
		{
			// Used by Value, so primitives are written with no size prefix and Read falls back to
			// GetSize for their span.
			m_bHeader	= false;
		}

		//データの受け渡しに使うメソッド
		protected virtual System.Type getValueType(){ return typeof( int ); }
		/// <summary>
		/// The base type defaults to int with empty transfer methods. Subclasses override
		/// getValueType together with setData and getData, using the matching Packet&lt;T&gt; cast.
		/// </summary>
		protected virtual void setData( PacketBase packet ){}
		protected virtual void getData( PacketBase packet ){}


		//仮想関数
		protected virtual uint getSize()		{ return 0; }
		
		/// <summary>
		/// Runs inside WriteInit after writeInit. Nodes with a variable-length payload set their
		/// size here.
		/// </summary>
		protected virtual void calcSize(){}

		protected virtual void writeInit(){}
		protected virtual void writeHeader( ref byte[] aData , uint index ){}
		protected virtual void write( ref byte[] aData , uint index ){}

		/// <summary>
		/// Runs after the header children are read and before the payload and children, so counts
		/// stored in the header are already available.
		/// </summary>
		protected virtual void readInit(){}
		protected virtual void readData( byte[] aData , uint index ){}

		/// <summary>
		/// Defaults to valid; only nodes with stored checks override it.
		/// </summary>
		protected virtual bool isEnableData(){ return true; }

		protected virtual void reflection(){}
	
		//	ヘッダサイズ取得
		uint getHeaderCurrentSize()
		{
			// The prefix is 4 bytes (Int32) when the header is enabled, otherwise 0.
			return m_bHeader ? ( uint )Marshal.SizeOf( typeof( System.Int32 ) ) : 0;
		}

		//	ヘッダデータサイズ取得		
		uint getHeaderChildSize()
		{
			return m_HeaderChildDataSize;
		}

		//ヘッダデータ
		void writeHeaderChildData( ref byte[] aData , uint index )
		{
			// Header children are written back to back. The first failure marks this node and
			// stops writing the rest.
			foreach( var data in m_HeaderChildDataList )
			{
				if( data.Write( ref aData , index ) == false )
				{
					m_bSuccess	= false;
					return;
				}
				index	+= data.GetSize();
			}
		}

		/// 子データの書き込み
		void writeChildData( ref byte[] aData , uint index )
		{
			// Children are written back to back from the payload offset. The first failure marks
			// this node so the parent's Write returns false.
			foreach( var data in m_ChildDataList )
			{
				if( data.Write( ref aData , index ) == false )
				{
					m_bSuccess	= false;
					return;
				}
				index	+= data.GetSize();
			}
		}

		//定数
		protected const int				c_m_Ver	= 0x00010000;	///バージョン

		//読み込んだバージョン
		protected static int			s_m_Ver	= 0x00010000;

		//フィールド
		List<Data>		m_ChildDataList;
		List<Data>		m_HeaderChildDataList;
		/// <summary>
		/// Sum of child sizes, accumulated in WriteInit.
		/// </summary>
		uint			m_ChildDataSize;
		/// <summary>
		/// Sum of header-child sizes, accumulated in WriteInit.
		/// </summary>
		uint			m_HeaderChildDataSize;
		uint			m_ReadDataSize;
		/// <summary>
		/// On by default; Value turns it off for primitive leaves.
		/// </summary>
		bool			m_bHeader			= true;
		/// <summary>
		/// Cleared by a type mismatch or a child write failure and never set back to true.
		/// </summary>
		bool			m_bSuccess			= true;
	};

	//	ヘッダ
	class DataHeader : Data
	{
		/// <summary>
		/// Number of bit positions encode and decode rotate each hash byte by.
		/// </summary>
		private const int	c_m_Key			= 0x03;						///識別用データ
		/// <summary>
		/// Equals Int32.MaxValue. It is stored as the user id when there is none, and isEnableData
		/// accepts it for any current user.
		/// </summary>
		private const int c_m_GuestId = 2147483647;
		//フィールド
		byte[]				m_aData;

		/// <summary>
		/// Header child 0 (a ValueInt) holds the hash byte count. The children are version, user
		/// id, key string and a reserved int, then one ValueByte per hash byte, plus zero padding
		/// to a multiple of 4 on write.
		/// </summary>
		public DataHeader( byte[] aData )
		{
			m_aData		= aData;

			//ヘッダ
			addHeaderChildData( new ValueInt() );

			//データ
			addChildData( s_m_aMember );
		}
		
		/// <summary>
		/// Must match the order of s_m_aMember. _TOTAL (4) is also the position of the first hash
		/// byte child.
		/// </summary>
		enum DataIndex
		{
			VERSION		= 0 ,	//データバージョン
			USER_ID		= 1 ,	//ユーザーID
			KEY			= 2 ,	//識別用キー
			RESERVE00	= 3 ,	//予約

			_TOTAL		,
		};

		static readonly MemberBase[] s_m_aMember
			= new MemberBase[]
		{
			new Member< ValueInt >() ,
			new Member< ValueInt >() ,
			new Member< ValueString >() ,
			new Member< ValueInt >() ,
		};


		public string GetReturnKey()
		{
			// GetData needs a non-null placeholder of the right type, hence string.Empty.
			string str = string.Empty;
			getChildData( ( int )DataIndex.KEY ).GetData( ref str );
			return str;
		}

		public override void ReadEnd()
		{
			// s_m_Ver is static, so the version read here is visible to every Data type read
			// afterwards.
			getChildData( ( int )DataIndex.VERSION ).GetData( ref s_m_Ver );
		}

		//初期化書き込み
		protected override void writeInit()
		{
			int ByteSize = m_aData.Length;
			getHeaderChildData( 0 ).SetData( ByteSize );
			// RESERVE00 is not set and stays at its default of 0.
			getChildData( ( int )DataIndex.VERSION ).SetData( c_m_Ver );
			string userId;
			// The user id string must parse as Int32; Int32.Parse throws on a non-numeric id.
			if( NetworkManager.Instance.UserID != null )
			{
				userId = NetworkManager.Instance.UserID;
			}
			else
			{
				userId = c_m_GuestId.ToString();
			}
			getChildData( ( int )DataIndex.USER_ID ).SetData( Int32.Parse( userId ) );
			getChildData( ( int )DataIndex.KEY ).SetData( Common.GlobalWork.m_return_key );
			for( int i = 0; i < ByteSize; ++i )
			{
				// Each hash byte is stored rotated left by c_m_Key bits. For example, 0x81
				// (10000001) becomes 0x0C (00001100).
				addChildData( new ValueByte( encode( m_aData[ i ] ) ) );
			}
			// Example: 6 hash bytes give 6 % 4 = 2, so 2 zero bytes are added for 8 in total. The
			// header count still says 6, so readInit creates only 6 byte children; the padding is
			// skipped because the parent advances by the stored size prefix.
			int suurplus = ByteSize % 4;
			//4バイト境界に収める
			if( suurplus > 0 )
			{
				for( int i = 0; i < ( 4 - suurplus ); ++i )
				{
					addChildData( new ValueByte() );
				}
			}
		}

		/// <summary>
		/// The four fixed members already exist from the constructor. This adds exactly as many
		/// byte children as the stored count.
		/// </summary>
		protected override void readInit()
		{
			int ByteSize = 0;
			getHeaderChildData( 0 ).GetData( ref ByteSize );
			for( int i = 0; i < ByteSize; ++i )
			{
				addChildData( new ValueByte() );
			}
		}

		/// <summary>
		/// Valid only if the stored count equals the length of the hash given to Read, every
		/// decoded byte matches it, and the stored user id is either the guest id or the current
		/// user id.
		/// </summary>
		protected override bool isEnableData()
		{
			int ByteSize = 0;
			byte pVal = 0;
			getHeaderChildData( 0 ).GetData( ref ByteSize );

			//データサイズが変わってたら無効
			if( ByteSize != m_aData.Length )
			{
				return false;
			}

			int index = ( int )DataIndex._TOTAL;
			for( int i = 0; i < ByteSize; ++i )
			{
				// Byte children start right after the fixed members, at position 4 + i. decode
				// rotates right, so 0x0C comes back as 0x81.
				getChildData( index + i ).GetData( ref pVal );
				//キー違ったら無効
				if( decode( pVal ) != m_aData[ i ] )
				{
					return false;
				}
			}

			//アカウントチェック
			int userId = 0;
			getChildData( ( int )DataIndex.USER_ID ).GetData( ref userId );
			// A non-guest id fails when the current user id is null or different. A current id
			// that is not numeric makes Int32.Parse throw.
			if( userId != c_m_GuestId && ( NetworkManager.Instance.UserID == null || userId != Int32.Parse( NetworkManager.Instance.UserID ) ) )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// encode rotates left and decode rotates right by the same count, so decode(encode(b)) ==
		/// b for every byte.
		/// </summary>
		byte encode( byte val )
		{
			return (byte)( ( val << c_m_Key ) | ( val >> ( 8 - c_m_Key ) ) );
		}
		byte decode( byte val )
		{
			return (byte)( ( val >> c_m_Key ) | ( val << ( 8 - c_m_Key ) ) );
		}
	};

	//	データ
	//	ゲームのデータ
	class DataGame : Data
	{
		/// <summary>
		/// Set by the writing constructor or by SetWriteData. When built for reading it stays null
		/// until Reflection supplies a target.
		/// </summary>
		private GameSaveData	m_gameSaveData;

		/// <summary>
		/// Builds the same fixed child layout for reading as for writing.
		/// </summary>
		public DataGame()
		{
			m_gameSaveData = null;
			addChildData(s_m_aMember);
		}

		public DataGame(GameSaveData gameSaveData)
		{
			m_gameSaveData = gameSaveData;
			addChildData(s_m_aMember);
		}

		/// <summary>
		/// Positions must match s_m_aMember, which fixes both the byte order of the fields and the
		/// value type each slot accepts.
		/// </summary>
		enum DataIndex
		{
			ENEMY_BATTLE_NO	= 0 ,
			TURN_NOW ,
			PLAYER ,
			ENEMY ,
			DROP ,
			USE_ITEM_NUM	,
			RECORD	,
			CONTINUE_NUM	,
			CONTINUE_BEFORE	,
			_TOTAL			,
		};

		/// <summary>
		/// Each Member slot's node type decides which value type SetData accepts. For example,
		/// PLAYER accepts List&lt;GameSaveData.CharaData&gt; and DROP accepts
		/// GameSaveData.GameDrop.
		/// </summary>
		static readonly MemberBase[] s_m_aMember 
			= new MemberBase[] 
			{
			new Member< ValueInt >(),
			new Member< ValueInt >(),
			new Member< DataGame_Player >(),
			new Member< DataGame_Enemy >(),
			new Member< DataGame_GameDrop >(),
			new Member< DataGame_UseItem >(),
			new Member< DataGame_Record >(),
			new Member< ValueInt >(),
			new Member< ValueBool >(),
		};

		//	書き込みデータのセット
		public void SetWriteData(GameSaveData writeData)
		{
			m_gameSaveData = writeData;
		}

		//初期化書き込み
		protected override void writeInit()
		{
			// Every field's runtime type must match the child's getValueType exactly; otherwise
			// that child is flagged and Write fails. Collection nodes add their per-entry children
			// in their own writeInit, which runs after this method.
			getChildData((int)DataIndex.ENEMY_BATTLE_NO).SetData(m_gameSaveData.m_enemyBattleNo);
			getChildData((int)DataIndex.TURN_NOW).SetData(m_gameSaveData.m_turnNow);
			getChildData((int)DataIndex.PLAYER).SetData(m_gameSaveData.m_playerData);
			getChildData((int)DataIndex.ENEMY).SetData(m_gameSaveData.m_enemyData);
			getChildData((int)DataIndex.DROP).SetData(m_gameSaveData.m_dropData);
			getChildData((int)DataIndex.USE_ITEM_NUM).SetData(m_gameSaveData.m_useItemNum);
			getChildData((int)DataIndex.RECORD).SetData(m_gameSaveData.m_recordData);
			getChildData((int)DataIndex.CONTINUE_NUM).SetData(m_gameSaveData.m_continueNum);
			getChildData((int)DataIndex.CONTINUE_BEFORE).SetData(m_gameSaveData.m_continueBefore);
		}
		
		/// <summary>
		/// Scalars are copied back with GetData. Compound fields are instead handed down with
		/// SetData, so the child nodes, reflected after this method, clear and refill those same
		/// objects.
		/// </summary>
		protected override void reflection()
		{
			getChildData( ( int )DataIndex.ENEMY_BATTLE_NO ).GetData( ref m_gameSaveData.m_enemyBattleNo );
			getChildData( ( int )DataIndex.TURN_NOW ).GetData( ref m_gameSaveData.m_turnNow );
			getChildData( ( int )DataIndex.PLAYER ).SetData( m_gameSaveData.m_playerData );
			getChildData( ( int )DataIndex.ENEMY ).SetData( m_gameSaveData.m_enemyData );
			getChildData( ( int )DataIndex.DROP ).SetData( m_gameSaveData.m_dropData );
			getChildData( ( int )DataIndex.USE_ITEM_NUM ).SetData( m_gameSaveData.m_useItemNum );
			getChildData( ( int )DataIndex.RECORD ).SetData( m_gameSaveData.m_recordData );
			getChildData( ( int )DataIndex.CONTINUE_NUM ).GetData( ref m_gameSaveData.m_continueNum );
			getChildData( ( int )DataIndex.CONTINUE_BEFORE ).GetData( ref m_gameSaveData.m_continueBefore );
		}

		//	アイテム
		class DataGame_UseItem : Data
		{
			/// <summary>
			/// Null on the read side until DataGame.reflection hands down the target dictionary.
			/// </summary>
			Dictionary<int , int>	m_useItem;

			public DataGame_UseItem()
			{
				m_useItem = null;
				addHeaderChildData( s_m_aHeaderMember );
			}

			public DataGame_UseItem( Dictionary<int , int> useItem)
			{
				m_useItem = useItem;
				addHeaderChildData( s_m_aHeaderMember );
			}

			enum DataIndex
			{
				KEY = 0 , 
				NUM ,
             
				_TOTAL ,
			};

			enum DataHeaderIndex
			{
				USE_ITEM_NUM = 0 ,     //使用したアイテムの数
				_TOTAL ,				///総数
			};

			static readonly MemberBase[] s_m_aHeaderMember
				= new MemberBase[]
			{
				new Member< ValueInt >(),				//    使用したアイテムの数
			};

			static readonly MemberBase[] s_m_aMember
				= new MemberBase[]
			{
				new Member< ValueInt >(),       //    キー
				new Member< ValueInt >(),      //    使った数
			};
			
			protected override System.Type getValueType()
			{
				return typeof( Dictionary<int , int> );
			}

			protected override void setData( PacketBase packet )
			{
				m_useItem = ( packet as Packet< Dictionary<int , int> > ).GetValue();
			}

			/// <summary>
			/// Example: {5:2, 9:1} gives a header count of 2 and children 5, 2, 9, 1. For i=1 the
			/// base is 2, so the key goes to child 2 and the count to child 3. The pair order
			/// follows the dictionary's enumeration order.
			/// </summary>
			protected override void writeInit()
			{
				if( m_useItem == null )
				{
					return;
				}

				//	アイテムの数を設定
				getHeaderChildData( ( int )DataHeaderIndex.USE_ITEM_NUM ).SetData( m_useItem.Count );

				int i = 0;
				
				foreach( KeyValuePair<int , int> temp in m_useItem )
				{
					addChildData( s_m_aMember );
					int index = i * ( int )DataIndex._TOTAL;
					getChildData( ( int )index + ( int )DataIndex.KEY ).SetData( temp.Key );
					getChildData( ( int )index + ( int )DataIndex.NUM ).SetData( temp.Value );
					i = i + 1;
				}
			}

			/// <summary>
			/// Adds two ValueInt children per stored entry, so the following bytes parse as
			/// key/count pairs.
			/// </summary>
			protected override void readInit()
			{
				int getNum = 0;
				//	アイテムの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.USE_ITEM_NUM ).GetData( ref getNum );

				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData(s_m_aMember);
				}
			}

			protected override void reflection()
			{
				if( m_useItem == null )
				{
					return;
				}

				// The target is cleared before refilling. If a key appears twice in the file, the
				// later count wins.
				m_useItem.Clear();

				int getNum = 0;
				//	アイテムの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.USE_ITEM_NUM ).GetData( ref getNum );


				for( int i = 0 ; i < getNum ; i++ )
				{
					int index = i * (int)DataIndex._TOTAL;
                    
					int key = 0;
					int num = 0;
					//  Keyと数を受
					getChildData( index + ( int )DataIndex.KEY ).GetData( ref key );

					getChildData( index + ( int )DataIndex.NUM ).GetData( ref num );
					m_useItem[ key ] = num;
				}
			}
		};
		//	ドロップデータ
		class DataGame_GameDrop : Data
		{
			/// <summary>
			/// Null on the read side until DataGame.reflection hands down the target drop object.
			/// </summary>
			GameSaveData.GameDrop	m_gameDrop;

			/// <summary>
			/// The header holds the unit count and the item count. The children are money and hawk,
			/// then one int per unit, then four fields per item.
			/// </summary>
			public DataGame_GameDrop()
			{
				m_gameDrop = null;
				addHeaderChildData(s_m_aHeaderMember);
				addChildData(s_m_aMember);
			}
			
			public DataGame_GameDrop( GameSaveData.GameDrop gameDrop )
			{
				m_gameDrop = gameDrop;
				addHeaderChildData( s_m_aHeaderMember );
				addChildData( s_m_aMember );
			}

			enum DataIndex
			{
				MONEY = 0 ,
				HALK ,

				_TOTAL ,

				/// <summary>
				/// Equals _TOTAL (2), so unit entries start right after the two fixed fields.
				/// </summary>
				UNIT_DATA = _TOTAL ,  //ユニットのデータ
			};

			enum UnitDataIndex
			{
				RARITY = 0 , //レアリティ

				_TOTAL ,
			}

			enum ItemDataIndex
			{
				ITEM_NO = 0 , //アイテム番号
				ICON_NO , //アイコン番号
				NAME , //アイテム名
				NUM , //数

				_TOTAL ,
			}

			enum DataHeaderIndex
			{
				UNIT_DATA_NUM = 0 ,	//	ユニットの数
				ITEM_DATA_NUM ,		//	アイテムの数

				_TOTAL ,				///総数
			};
			
			static readonly MemberBase[] s_m_aHeaderMember 
				= new MemberBase[]
				{
					new Member< ValueInt >() ,			//	ヘッダ分
					new Member< ValueInt >() ,
				};

			static readonly MemberBase[] s_m_aMember 
				= new MemberBase[]
				{
					new Member< ValueInt >() ,   //	お金
					new Member< ValueInt >() ,   //	ハート
				};

			static readonly MemberBase[] s_m_aMemberUnitData
				= new MemberBase[]
				{
					new Member< ValueInt >(),	//レアリティ
				};

			static readonly MemberBase[] s_m_aMemberItemData
				= new MemberBase[]
				{
					new Member< ValueInt >() , //	アイテム番号
					new Member< ValueInt >() , //	アイテムアイコン番号
					new Member< ValueString >() , //	アイテム名
					new Member< ValueInt >() , //	数
				};

			protected override System.Type getValueType()
			{
				return typeof( GameSaveData.GameDrop );
			}

			protected override void setData( PacketBase packet )
			{
				m_gameDrop = ( packet as Packet< GameSaveData.GameDrop > ).GetValue();
			}

			protected override void writeInit()
			{
				if( m_gameDrop == null )
				{
					return;
				}

				//	ドロップしたお金
				getChildData( ( int )DataIndex.MONEY ).SetData( m_gameDrop.money );

				//	ゲット出来たハート
				getChildData( ( int )DataIndex.HALK ).SetData( m_gameDrop.hawk );

				//	取得したユニットの数を設定
				getHeaderChildData( ( int )DataHeaderIndex.UNIT_DATA_NUM ).SetData( m_gameDrop.unitList.Count );

				for( int i = 0 ; i < m_gameDrop.unitList.Count ; i++ )
				{
					addChildData( s_m_aMemberUnitData );
					int index = i * ( int )UnitDataIndex._TOTAL;
					// Unit entries are stored as ints, so unitList elements must have runtime type
					// int to pass SetData's type check.
					getChildData( ( int )DataIndex._TOTAL + index + ( int )UnitDataIndex.RARITY ).SetData( m_gameDrop.unitList[ i ] );
				}

				//	取得したアイテムの数を設定
				getHeaderChildData( ( int )DataHeaderIndex.ITEM_DATA_NUM ).SetData( m_gameDrop.itemList.Count );

				// Example: 2 units and 1 item give 2 + 1 * 2 = 4, so the item's number, icon, name
				// and count are children 4 to 7.
				int addNumAfItem = ( int )DataIndex._TOTAL + ( int )UnitDataIndex._TOTAL * m_gameDrop.unitList.Count;

				for( int i = 0 ; i < m_gameDrop.itemList.Count ; i++ )
				{
					addChildData( s_m_aMemberItemData );
					int index = i * ( int )ItemDataIndex._TOTAL;
					getChildData( addNumAfItem + index + ( int )ItemDataIndex.ITEM_NO ).SetData( m_gameDrop.itemList[ i ].itemNo );
					//アイテム画像番号
					getChildData( addNumAfItem + index + ( int )ItemDataIndex.ICON_NO ).SetData( m_gameDrop.itemList[ i ].iconNo );
					//	アイテム名
					getChildData( addNumAfItem + index + ( int )ItemDataIndex.NAME ).SetData( m_gameDrop.itemList[ i ].name );

					//	アイテムの数
					getChildData( addNumAfItem + index + ( int )ItemDataIndex.NUM ).SetData( m_gameDrop.itemList[ i ].num );
				}
			}

			protected override void readInit()
			{
				int getNum = 0;
				//	取得したユニットの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.UNIT_DATA_NUM ).GetData( ref getNum );

				// Unit children are added before item children, matching the write order, so the
				// computed offsets line up.
				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData( s_m_aMemberUnitData );
				}

				getNum = 0;
				//	取得したアイテムの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.ITEM_DATA_NUM ).GetData( ref getNum );

				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData( s_m_aMemberItemData );
				}
			}

			protected override void reflection()
			{
				if( m_gameDrop == null )
				{
					return;
				}

				//	お金・ハートを設定
				getChildData( ( int )DataIndex.MONEY ).GetData( ref m_gameDrop.money );
				getChildData( ( int )DataIndex.HALK ).GetData( ref m_gameDrop.hawk );

				int getNum = 0;
				//	取得したユニットの情報の数を取得
				getHeaderChildData( ( int )DataHeaderIndex.UNIT_DATA_NUM ).GetData( ref getNum );

				// unitList is rebuilt before the item offset is computed from its Count, which
				// therefore equals the stored unit count.
				m_gameDrop.unitList.Clear();

				for( int i = 0 ; i < getNum ; i++ )
				{
					int getAddNum = i * ( int )UnitDataIndex._TOTAL;
					int getData = 0;
					getChildData( ( int )DataIndex._TOTAL + getAddNum + ( int )UnitDataIndex.RARITY ).GetData( ref getData );
					m_gameDrop.unitList.Add( getData );
				}

				getNum = 0;
				//	取得したアイテムの情報の数を取得
				getHeaderChildData( ( int )DataHeaderIndex.ITEM_DATA_NUM ).GetData( ref getNum );

				m_gameDrop.itemList.Clear();

				int addNumAfItem = ( int )DataIndex._TOTAL + ( int )UnitDataIndex._TOTAL * m_gameDrop.unitList.Count;

				for( int i = 0 ; i < getNum ; i++ )
				{
					GameSaveData.GameDrop.ItemData itemData = new GameSaveData.GameDrop.ItemData();

					int getAddNum = i * ( int )ItemDataIndex._TOTAL;

					getChildData( addNumAfItem + getAddNum + ( int )ItemDataIndex.ITEM_NO ).GetData( ref itemData.itemNo );

					//アイテム画像番号
					getChildData( addNumAfItem + getAddNum + ( int )ItemDataIndex.ICON_NO ).GetData( ref itemData.iconNo );

					//	アイテム名
					itemData.name = string.Empty;
					getChildData( addNumAfItem + getAddNum + ( int )ItemDataIndex.NAME ).GetData( ref itemData.name );

					//	アイテムの数
					getChildData( addNumAfItem + getAddNum + ( int )ItemDataIndex.NUM ).GetData( ref itemData.num );
					m_gameDrop.itemList.Add( itemData );

				}

			}


		}

		//	状態異常データ
		class DataGame_ConditioinParam : Data
		{
			/// <summary>
			/// Null on the read side until the owning character node hands down its dictionary.
			/// </summary>
			Dictionary<int , GameCharaStatus.ConditionParam>	m_conditionParam;

			public DataGame_ConditioinParam()
			{
				m_conditionParam = null;
				addHeaderChildData(s_m_aHeaderMember);
			}

			public DataGame_ConditioinParam( Dictionary<int , GameCharaStatus.ConditionParam> conditionParam )
			{
				m_conditionParam = conditionParam;
				addHeaderChildData( s_m_aHeaderMember );
			}

			enum DataIndex
			{
				KEY = 0 ,
				RATE ,
				TURN_NOW ,
				TURN_MAX ,
				LOCAL_ID,

				_TOTAL ,
			};

			enum DataHeaderIndex
			{
				CONDITION_PARAM_NUM = 0 ,     //状態異常の数
				_TOTAL ,				///総数
			};

			static readonly MemberBase[] s_m_aHeaderMember
				= new MemberBase[]
			{
				new Member< ValueInt >(),				//    状態異常の数
			};

			static readonly MemberBase[] s_m_aMember
				= new MemberBase[]
			{
				new Member< ValueInt >(),								//    キー
				new Member< ValueFloat >(),				//    確率
				new Member< ValueInt >(),		//    現在のターン
				new Member< ValueInt >(),		//    最大ターン
				new Member< ValueInt >(),		//    ローカルID
			};

			protected override System.Type getValueType()
			{
				return typeof( Dictionary<int , GameCharaStatus.ConditionParam> );
			}

			protected override void setData( PacketBase packet )
			{
				m_conditionParam = ( packet as Packet< Dictionary<int , GameCharaStatus.ConditionParam> > ).GetValue();
			}

			protected override void writeInit()
			{
				if( m_conditionParam == null )
				{
					return;
				}

				//	状態異常の数を設定
				getHeaderChildData( ( int )DataHeaderIndex.CONDITION_PARAM_NUM ).SetData( m_conditionParam.Count );

				int i = 0;

				// Five children per entry. Example: for i=2 the base is 10, giving key 10, rate 11
				// (float), turnNow 12, turnMax 13 and localId 14.
				foreach( KeyValuePair<int , GameCharaStatus.ConditionParam> temp in m_conditionParam )
				{
					addChildData( s_m_aMember );
					int index = i * ( int )DataIndex._TOTAL;
					getChildData( index + ( int )DataIndex.KEY ).SetData( temp.Key );
					getChildData( index + ( int )DataIndex.RATE ).SetData( temp.Value.rate );
					getChildData( index + ( int )DataIndex.TURN_NOW ).SetData( temp.Value.turnNow );
					getChildData( index + ( int )DataIndex.TURN_MAX ).SetData( temp.Value.turnMax );
					getChildData( index + ( int )DataIndex.LOCAL_ID ).SetData( temp.Value.localId );
					i = i + 1;
				}
			}

			protected override void readInit()
			{
				int getNum = 0;
				//	状態異常の数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CONDITION_PARAM_NUM ).GetData( ref getNum );

				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData( s_m_aMember );
				}
			}

			protected override void reflection()
			{
				if( m_conditionParam == null )
				{
					return;
				}

				// The target is cleared first. A repeated key in the file overwrites the earlier
				// entry.
				m_conditionParam.Clear();

				int getNum = 0;
				//	状態異常の数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CONDITION_PARAM_NUM ).GetData( ref getNum );


				for( int i = 0 ; i < getNum ; i++ )
				{
					int index = i * ( int )DataIndex._TOTAL;
					// A new param object is made per entry, so entries never share an instance.
					GameCharaStatus.ConditionParam gcp = new GameCharaStatus.ConditionParam();

					int key = 0;
					//  Keyとパラメータを受け取る
					getChildData( index + ( int )DataIndex.KEY ).GetData( ref key );

					getChildData( index + ( int )DataIndex.RATE ).GetData( ref gcp.rate );
					getChildData( index + ( int )DataIndex.TURN_NOW ).GetData( ref gcp.turnNow );
					getChildData( index + ( int )DataIndex.TURN_MAX ).GetData( ref gcp.turnMax );
					getChildData( index + ( int )DataIndex.LOCAL_ID ).GetData( ref gcp.localId );

					m_conditionParam[ key ] = gcp;
				}
			}
		};

		//	キャラデータ
		class DataGame_CharaData : Data
		{
			/// <summary>
			/// Eleven fixed children whose order matches DataIndex. readInit is empty because this
			/// layout is complete from the constructor.
			/// </summary>
			GameSaveData.CharaData	m_charaData;

			public DataGame_CharaData()
			{
				m_charaData = null;
				addChildData(s_m_aMember);
			}

			public DataGame_CharaData( GameSaveData.CharaData charaData )
			{
				m_charaData = charaData;
				addChildData( s_m_aMember );
			}

			enum DataIndex
			{
				ENABLE = 0 ,	///	有効データか
				HP_NOW ,		///	現在のHP
				SP_NOW ,		///	現在のSP
				DEAD ,			///	死亡フラグ
				DROP_MONEY_NUM_VAL , ///	ドロップした金量
				DROP_HALK_NUM_VAL ,  ///	ドロップしたハート量
				DROP_MONEY_RATE ,	///	ドロップした金率
				DROP_HALK_RATE ,	///	ドロップしたハート率
				CONDITION_BIT	,	///	状態異常フラグ
				CONDITION_PARAM , ///状態異常データ
				LOCATION , //立ち位置

				_TOTAL ,
			};

			static readonly MemberBase[] s_m_aMember 
				= new MemberBase[] 
			{
				new Member< ValueBool >() ,
				new Member< ValueInt >() ,
				new Member< ValueFloat >() ,
				new Member< ValueBool >() ,
				new Member< ValueInt >() ,
				new Member< ValueInt >() ,
				new Member< ValueInt >() ,
				new Member< ValueInt >() ,
				new Member< ValueBitArray >() ,
				new Member< DataGame_ConditioinParam >(),
				new Member< ValueInt >(),
			};

			protected override System.Type getValueType()
			{
				return typeof( GameSaveData.CharaData );
			}

			protected override void setData( PacketBase packet )
			{
				// setData replaces a null conditionBit or conditionParam on the passed object with
				// an empty one. This gives writeInit and the condition-param child's reflection
				// objects to work with.
				m_charaData = ( packet as Packet< GameSaveData.CharaData > ).GetValue();

				if( m_charaData.conditionBit == null )
				{
					m_charaData.conditionBit = new BitDataArray(1);
				}

				if( m_charaData.conditionParam == null )
				{
					m_charaData.conditionParam = new Dictionary<int , GameCharaStatus.ConditionParam>();
				}
			}

			protected override void writeInit()
			{
				if( m_charaData == null )
				{
					return;
				}

				//有効フラグ設定
				getChildData( ( int )DataIndex.ENABLE ).SetData( m_charaData.enable );
				getChildData( ( int )DataIndex.HP_NOW ).SetData( m_charaData.hpNow );
				getChildData( ( int )DataIndex.SP_NOW ).SetData( m_charaData.spNow );
				getChildData( ( int )DataIndex.DEAD ).SetData( m_charaData.dead );
				getChildData( ( int )DataIndex.DROP_MONEY_NUM_VAL ).SetData( m_charaData.dropMoneyNumVal );
				getChildData( ( int )DataIndex.DROP_HALK_NUM_VAL ).SetData( m_charaData.dropHawkNumVal );
				getChildData( ( int )DataIndex.DROP_MONEY_RATE ).SetData( m_charaData.dropMoneyRate );
				getChildData( ( int )DataIndex.DROP_HALK_RATE ).SetData( m_charaData.dropHawkRate );
				getChildData( ( int )DataIndex.CONDITION_BIT ).SetData( m_charaData.conditionBit );
				getChildData( ( int )DataIndex.CONDITION_PARAM ).SetData( m_charaData.conditionParam );
				getChildData( ( int )DataIndex.LOCATION ).SetData( m_charaData.location );
				
			}

			protected override void readInit()
			{
			}
			
			protected override void reflection()
			{
				if( m_charaData == null )
				{
					return;
				}

				//有効フラグ設定
				getChildData( ( int )DataIndex.ENABLE ).GetData( ref m_charaData.enable );
				getChildData( ( int )DataIndex.HP_NOW ).GetData( ref m_charaData.hpNow );
				getChildData( ( int )DataIndex.SP_NOW ).GetData( ref m_charaData.spNow );
				getChildData( ( int )DataIndex.DEAD ).GetData( ref m_charaData.dead );
				getChildData( ( int )DataIndex.DROP_MONEY_NUM_VAL ).GetData( ref m_charaData.dropMoneyNumVal );
				getChildData( ( int )DataIndex.DROP_HALK_NUM_VAL ).GetData( ref m_charaData.dropHawkNumVal );
				getChildData( ( int )DataIndex.DROP_MONEY_RATE ).GetData( ref m_charaData.dropMoneyRate );
				getChildData( ( int )DataIndex.DROP_HALK_RATE ).GetData( ref m_charaData.dropHawkRate );
				getChildData( ( int )DataIndex.CONDITION_BIT ).GetData( ref m_charaData.conditionBit );
				// The dictionary is handed down; the child node clears and refills it when its own
				// reflection runs after this one.
				getChildData( ( int )DataIndex.CONDITION_PARAM ).SetData( m_charaData.conditionParam );
				getChildData( ( int )DataIndex.LOCATION ).GetData( ref m_charaData.location );
			}
		}
		
		//	プレイヤー
		class DataGame_Player : Data
		{
			/// <summary>
			/// Set through SetData from DataGame. writeInit reads Count from it, so it must be set
			/// before WriteInit.
			/// </summary>
			protected List<GameSaveData.CharaData> m_charaData;

			public DataGame_Player()
			{
				m_charaData = null;
				addHeaderChildData(s_m_aHeaderMember);
			}
			

			enum DataHeaderIndex
			{
				CHARA_DATA_NUM = 0 ,	///キャラの数
				_TOTAL ,				///総数
			};

			enum DataIndex
			{
				TOTAL = 0 , 

				/// <summary>
				/// CHARA_DATA is 0, so character i is child i.
				/// </summary>
				CHARA_DATA = 0 ,	///キャラデータ
			};

			static readonly MemberBase[] s_m_aHeaderMember 
				= new MemberBase[] 
			{
				new Member< ValueInt >() ,
			};
			
			protected override System.Type getValueType()
			{
				return typeof( List<GameSaveData.CharaData> );
			}

			protected override void setData( PacketBase packet )
			{
				m_charaData = ( packet as Packet< List<GameSaveData.CharaData> > ).GetValue();
			}

			protected override void writeInit()
			{
				//	キャラの数を設定
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).SetData( m_charaData.Count );

				foreach( var charaData in m_charaData )
				{
					// One character node per entry, in list order, after the count stored in the
					// header.
					addChildData( new DataGame_CharaData( charaData ) );
				}
			}

			protected override void readInit()
			{
				int getNum = 0;
				//	キャラの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).GetData( ref getNum );

				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData( new DataGame_CharaData() );
				}
			}

			protected override void reflection()
			{
				int getNum = 0;
				//	キャラの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).GetData( ref getNum );

				m_charaData.Clear();

				for( int i = 0 ; i < getNum ; i++ )
				{
					// Each new CharaData goes to child i, which keeps it and fills it in its own
					// reflection after this method. Its setData also gives it a non-null
					// conditionBit and conditionParam.
					var pChr = new GameSaveData.CharaData();
					getChildData( ( int )DataIndex.CHARA_DATA + i ).SetData( pChr );

					m_charaData.Add( pChr );
				}
			}
		};

		//	エネミー
		class DataGame_Enemy : Data
		{
			/// <summary>
			/// Same layout and flow as DataGame_Player, for the enemy list.
			/// </summary>
			private List<GameSaveData.CharaData> m_charaData;

			public DataGame_Enemy()
			{
				m_charaData = null;
				addHeaderChildData(s_m_aHeaderMember);
			}

			enum DataHeaderIndex
			{
				CHARA_DATA_NUM = 0 ,	///キャラの数
				_TOTAL ,				///総数
			};

			enum DataIndex
			{
				TOTAL = 0 , 

				CHARA_DATA = 0 ,	///キャラデータ
			};

			static readonly MemberBase[] s_m_aHeaderMember 
				= new MemberBase[] 
			{
				new Member< ValueInt >() ,
			};

			protected override System.Type getValueType()
			{
				return typeof( List<GameSaveData.CharaData> );
			}

			protected override void setData( PacketBase packet )
			{
				m_charaData = ( packet as Packet< List<GameSaveData.CharaData> > ).GetValue();
			}

			protected override void writeInit()
			{
				//	キャラの数を設定
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).SetData( m_charaData.Count );

				foreach( var charaData in m_charaData )
				{
					addChildData( new DataGame_CharaData( charaData ) );
				}
			}

			protected override void readInit()
			{
				int getNum = 0;
				//	キャラの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).GetData( ref getNum );

				for( int i = 0 ; i < getNum ; i++ )
				{
					addChildData( new DataGame_CharaData() );
				}
			}

			protected override void reflection()
			{
				int getNum = 0;
				//	キャラの数を取得
				getHeaderChildData( ( int )DataHeaderIndex.CHARA_DATA_NUM ).GetData( ref getNum );

				m_charaData.Clear();

				for( int i = 0 ; i < getNum ; i++ )
				{
					var pChr = new GameSaveData.CharaData();
					getChildData( ( int )DataIndex.CHARA_DATA + i ).SetData( pChr );

					m_charaData.Add( pChr );
				}
			}
		};

		//	リザルト
		class DataGame_Record : Data
		{
			/// <summary>
			/// Nine fixed children; the last holds the per-skill count list.
			/// </summary>
			private GameScreen.RecordDataSaveBase	m_recordData;

			public DataGame_Record()
			{
				m_recordData = null;

				addHeaderChildData( s_m_headerData );
				addChildData( s_m_recordData );
			}

			public DataGame_Record(GameScreen.RecordDataSaveBase recordData)
			{
				m_recordData = recordData;

				addHeaderChildData( s_m_headerData );
				addChildData( s_m_recordData );
			}

			enum DataHeaderIndex
			{
				RecordDataNum	= 0,
				Max				,
			};

			enum DataIndex
			{
				crystal_count               ,	//獲得したクリスタルの量
				heart_count                 ,	//獲得したハートの量
				maxdamage_per_turn          ,	//1ターンの最大ダメージ
				maxcombo_per_turn           ,	//1ターンの最大コンボ
				combo_count                 ,	//コンボの量
				skill5_count                ,
				guard_count                 ,
				member_change_count         ,	//メンバー交換回数
				skill_count_list            ,	//スキル使用回数リスト

				Max                           ,
			};

			static readonly MemberBase[] s_m_headerData 
				= new MemberBase[]
				{
					new Member< ValueInt >(),
				};

			static readonly MemberBase[] s_m_recordData 
				= new MemberBase[]
				{
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< ValueInt >(),
					new Member< DataGame_Record_SkillCountList >(),
				};

			protected override Type getValueType() {
				return typeof( GameScreen.RecordDataSaveBase );
			}

			protected override void setData( PacketBase packet )
			{
				m_recordData = ( packet as Packet< GameScreen.RecordDataSaveBase > ).GetValue();
			}

			protected override void writeInit()
			{
				if( m_recordData == null )
				{
					return;
				}
				
				// The header count is always written as 1 and is not read back in reflection.
				getHeaderChildData( ( int )DataHeaderIndex.RecordDataNum )
					.SetData( ( int )1 );
				{
					getChildData( ( int )DataIndex.crystal_count )
						.SetData( m_recordData.crystal_count );
					getChildData( ( int )DataIndex.heart_count )
						.SetData( m_recordData.heart_count );
					getChildData( ( int )DataIndex.maxdamage_per_turn )
						.SetData( m_recordData.maxdamage_per_turn );
					getChildData( ( int )DataIndex.maxcombo_per_turn )
						.SetData( m_recordData.maxcombo_per_turn );
					getChildData( ( int )DataIndex.combo_count )
						.SetData( m_recordData.combo_count );
					getChildData( ( int )DataIndex.skill5_count )
						.SetData( m_recordData.skill5_count );
					getChildData( ( int )DataIndex.guard_count )
						.SetData( m_recordData.guard_count );
					getChildData( ( int )DataIndex.member_change_count )
						.SetData( m_recordData.member_change_count );
					getChildData( ( int )DataIndex.skill_count_list )
						.SetData( m_recordData.skill_count_list );
				}
			}
			
			protected override void readInit()
			{
			}

			protected override void reflection()
			{
				if( m_recordData == null )
				{
					return;
				}
				{
					getChildData( ( int )DataIndex.crystal_count )
						.GetData( ref m_recordData.crystal_count );
					getChildData( ( int )DataIndex.heart_count )
						.GetData( ref m_recordData.heart_count );
					getChildData( ( int )DataIndex.maxdamage_per_turn )
						.GetData( ref m_recordData.maxdamage_per_turn );
					getChildData( ( int )DataIndex.maxcombo_per_turn )
						.GetData( ref m_recordData.maxcombo_per_turn );
					getChildData( ( int )DataIndex.combo_count )
						.GetData( ref m_recordData.combo_count );
					getChildData( ( int )DataIndex.skill5_count )
						.GetData( ref m_recordData.skill5_count );
					getChildData( ( int )DataIndex.guard_count )
						.GetData( ref m_recordData.guard_count );
					getChildData( ( int )DataIndex.member_change_count )
						.GetData( ref m_recordData.member_change_count );
					// The list is handed down, so the child node clears and refills it after this
					// method.
					getChildData( ( int )DataIndex.skill_count_list )
						.SetData( m_recordData.skill_count_list );
				}
			}
		}

		class DataGame_Record_SkillCountList :  Data
		{
			/// <summary>
			/// Set through SetData. writeInit and reflection read Count and Clear on it, so it must
			/// be set before either.
			/// </summary>
			private List<Dictionary<int , int>>	m_skillCountList;
			public DataGame_Record_SkillCountList()
			{
				m_skillCountList = null;
				addHeaderChildData( s_m_aHeaderMember );
			}

			enum DataHeaderIndex
			{
				SKILL_COUNT_LIST_NUM	= 0 ,		///リストの数
				_TOTAL					,			///総数
			};

			enum DataIndex
			{
				TOTAL = 0 ,

				SKILL_COUNT_LIST = 0 ,	///スキル使用回数データ
			};

			static readonly MemberBase[] s_m_aHeaderMember
				= new MemberBase[]
			{
				new Member< ValueInt >() ,
			};

			protected override System.Type getValueType()
			{
				return typeof( List<Dictionary<int , int>> );
			}

			protected override void setData( PacketBase packet )
			{
				m_skillCountList = ( packet as Packet< List<Dictionary<int , int>> > ).GetValue();
			}

			protected override void writeInit()
			{
				getHeaderChildData( ( int )DataHeaderIndex.SKILL_COUNT_LIST_NUM )
					.SetData( m_skillCountList.Count );
				foreach( var skillCountDictionary in m_skillCountList )
				{
					// One dictionary node per list entry, after the count stored in the header.
					addChildData( new DataGame_Record_SkillCountListDictionary( skillCountDictionary ) );
				}
			}

			protected override void readInit()
			{
				int num = 0;
				getHeaderChildData( ( int )DataHeaderIndex.SKILL_COUNT_LIST_NUM )
					.GetData( ref num );
				for( int i = 0 ; i < num ; i++ )
				{
					addChildData( new DataGame_Record_SkillCountListDictionary() );
				}
			}

			protected override void reflection()
			{
				int num = 0;
				getHeaderChildData( ( int )DataHeaderIndex.SKILL_COUNT_LIST_NUM )
					.GetData( ref num );
				m_skillCountList.Clear();
				for( int i = 0 ; i < num ; i++ )
				{
					// Fresh dictionaries are created and handed to child i, which fills them
					// during its own reflection.
					var skillCountDictionary = new Dictionary<int , int>();
					getChildData( ( int )DataIndex.SKILL_COUNT_LIST + i )
						.SetData( skillCountDictionary );
					m_skillCountList.Add( skillCountDictionary );
				}
			}
		};

		class DataGame_Record_SkillCountListDictionary : Data
		{
			/// <summary>
			/// The header holds the pair count; the children are member/count int pairs.
			/// </summary>
			private Dictionary<int , int> m_skillCountListDictionary;
			public DataGame_Record_SkillCountListDictionary()
			{
				m_skillCountListDictionary = null;
				addHeaderChildData( s_m_aHeaderMember );
			}

			public DataGame_Record_SkillCountListDictionary( Dictionary<int , int> skillCountListDictionary )
			{
				m_skillCountListDictionary = skillCountListDictionary;
				addHeaderChildData( s_m_aHeaderMember );
			}
			
			enum DataHeaderIndex
			{
				DICTIONARY_NUM	= 0 ,				///要素の数
				_TOTAL			,					///総数
			};

			enum DataIndex
			{
				MEMBER = 0 ,	///メンバー
				USE_NUM ,

				_TOTAL ,
			};

			static readonly MemberBase[] s_m_aHeaderMember
				= new MemberBase[]
			{
				new Member< ValueInt >() ,
			};

			static readonly MemberBase[] s_m_aMember
				= new MemberBase[]
			{
				new Member< ValueInt >() ,  //メンバー
                new Member< ValueInt >() ,  //数
			};

			protected override System.Type getValueType()
			{
				return typeof( Dictionary<int , int> );
			}

			protected override void setData(PacketBase packet)
			{
				m_skillCountListDictionary = ( packet as Packet<Dictionary<int , int>> ).GetValue();
			}

			//初期化書き込み
			protected override void writeInit()
			{
				if( m_skillCountListDictionary == null )
				{
					return;
				}
				getHeaderChildData( ( int )DataHeaderIndex.DICTIONARY_NUM )
					.SetData( m_skillCountListDictionary.Count );

				int i = 0;

				foreach( KeyValuePair<int , int> temp in m_skillCountListDictionary )
				{
					addChildData( s_m_aMember );
					// Example: for i=3 the base is 6, so the member goes to child 6 and the count
					// to child 7.
					int index = i * ( int )DataIndex._TOTAL;
					getChildData( index + ( int )DataIndex.MEMBER )
						.SetData( temp.Key );
					getChildData( index + ( int )DataIndex.USE_NUM )
						.SetData( temp.Value );

					++i;
				}
			}

			protected override void readInit()
			{
				int num = 0;
				getHeaderChildData( ( int )DataHeaderIndex.DICTIONARY_NUM )
					.GetData( ref num );
				for( int i = 0 ; i < num ; ++i )
				{
					addChildData( s_m_aMember );
				}
			}

			protected override void reflection()
			{
				if( m_skillCountListDictionary == null )
				{
					return;
				}
				m_skillCountListDictionary.Clear();

				int num = 0;
				getHeaderChildData( ( int )DataHeaderIndex.DICTIONARY_NUM )
					.GetData( ref num );

				for( int i = 0 ; i < num ; i++ )
				{
					int index = i * ( int )DataIndex._TOTAL;
					int	member	= 0;
					getChildData( index + ( int )DataIndex.MEMBER ).GetData( ref member );
					int count	= 0;
					getChildData( index + ( int )DataIndex.USE_NUM ).GetData( ref count );

					m_skillCountListDictionary[ member ] = count;
				}
			}
		};
	};

	/// <summary>
	/// Positions of the top-level nodes in m_DataList.
	/// </summary>
	enum DataIndex
	{
		HEADER	= 0 ,
		GAME ,
		FOOTER ,
	};

	//	フッター
	class DataFooter : Data
	{
		/// <summary>
		/// Expected checksum computed from the file; stays 0 on the write side.
		/// </summary>
		uint	m_CheckSum;

		public DataFooter()
		{
			m_CheckSum	= 0;
		}

		public DataFooter( byte[] aData )
		{
			//チェックサムを計算
			m_CheckSum	= 0;

			// At construction getHeaderSize is only the 4-byte prefix, so this sums every byte
			// except the last four, where the stored checksum sits. Input shorter than 4 bytes
			// gives a sum of 0.
			uint	size	= ( ( uint )aData.Length >= getHeaderSize() ) ? ( uint )aData.Length - getHeaderSize() : 0;
			for( uint i = 0 ; i < size ; ++i )
			{
				m_CheckSum	+= aData[ i ];
			}
		}

		/// <summary>
		/// index comes after the footer's own 4-byte prefix, so the sum covers every preceding byte
		/// including that prefix, matching the read-side constructor. The footer totals 8 bytes.
		/// </summary>
		protected override void write( ref byte[] aData , uint index )
		{
			uint	pCheckSum	= 0;
			for( uint i = 0 ; i < index ; ++i )
			{
				pCheckSum	+= ( uint )aData[ i ];
			}
			
			Array.Copy( BitConverter.GetBytes( pCheckSum ) , 0 , aData , index , getSize() );
		}

		protected override void readInit()
		{
			// Created only when reading, to take the stored checksum from the same offset write()
			// filled.
			addChildData( new ValueUInt() );
		}

		protected override bool isEnableData()
		{
			uint v = 0;
			getChildData( 0 ).GetData( ref v );
			if( v != m_CheckSum )
			{
				return false;
			}
			
			return true;
		}

		protected override uint getSize()
		{
			return ( uint )Marshal.SizeOf( typeof( System.UInt32 ) );
		}
	};

	//	バイナリ記憶基底クラス
	class PacketBase{} 

	/// <summary>
	/// Carrier for one typed value between SetData/GetData and the virtual setData/getData
	/// overrides.
	/// </summary>
	class Packet< T > : PacketBase
	{
		private T m_Value;
		
		public Packet() {}
		public Packet( T value )
		{
			m_Value	= value;
		}
		public void SetValue( T value )
		{
			m_Value	= value;
		}
		public T GetValue()
		{
			return m_Value;
		}
	}
	
	/// <summary>
	/// Factory used by the static member tables to create a new node per use.
	/// </summary>
	abstract class MemberBase
	{
		public abstract Data CreateInstance();
	}

	class Member<T> : MemberBase
		where T :  Data, new()
	{
		public override Data CreateInstance()
		{
			return new T();
		}
	}

	//ヘッダ(静的変数とか引っかかるので書き込む)
	class ValueString : Data
	{
		/// <summary>
		/// UTF-8 text stored as a uint byte length in header child 0 followed by the bytes, padded
		/// to a multiple of 4.
		/// </summary>
		private string	m_Str; /// 文字列
		/// <summary>
		/// Holds the padded size after calcSize but the raw stored length after readData.
		/// </summary>
		private uint	m_Size; /// 書き込むサイズ
		private byte[]	m_aData; /// 書き込むバイナリデータ

		public ValueString()
		{
			m_Str		= string.Empty;
			m_Size		= 0;

			//ヘッダ
			addHeaderChildData( new ValueUInt() );
		}

		public ValueString( string str )
		{
			m_Str		= str;
			m_Size		= 0;

			//ヘッダ
			addHeaderChildData( new ValueUInt() );
		}

		//データ取得
		protected override System.Type getValueType()
		{
			return typeof( string );
		}

		protected override void setData( PacketBase packet )
		{
			m_Str	= ( packet as Packet< string > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< string > ).SetValue( m_Str );
		}

		//仮想関数
		protected override uint getSize()
		{
			return m_Size;
		}

		/// <summary>
		/// Example: "abc" is 3 UTF-8 bytes. The length header gets 3, m_Size becomes 4, and the
		/// whole node with its prefix and length is 12 bytes.
		/// </summary>
		protected override void calcSize()
		{
			m_aData	= System.Text.Encoding.UTF8.GetBytes( m_Str );
			m_Size	= ( uint )m_aData.Length;

			//文字列のサイズを記憶
			getHeaderChildData( 0 ).SetData( m_Size );

			//四バイト境界になるように文字列を制作
			uint pMod	= m_Size % 4;
			m_Size		+= ( pMod > 0 ) ? ( 4 - pMod ) : 0;
		}

		protected override void write( ref byte[] aData , uint index )
		{
			//サイズゼロ
			if( m_Size == 0 )
			{
				return;
			}

			// Copies only the unpadded bytes. The pad bytes keep what the buffer held, which is
			// zero in Write's newly allocated array.
			Array.Copy( m_aData , 0 , aData , index , m_aData.Length );
		}

	    protected override void readData( byte[] aData , uint index )
		{
			// Reads the raw length, not the padded size; the parent skips the padding through this
			// node's stored size prefix.
			getHeaderChildData( 0 ).GetData( ref m_Size );
			if( m_Size == 0 )
			{
				m_Str	= string.Empty;
				return;
			}
			
			byte[] val	= new byte[ m_Size ];
			Array.Copy( aData , index , val , 0 , m_Size );
			m_Str	= System.Text.Encoding.UTF8.GetString( val );
		}
	};
	
	//value型
	class Value : Data
	{
		/// <summary>
		/// Base for fixed-size primitives. With no prefix, their read span is just their type size.
		/// </summary>
		public Value()
		{
			disableHeader();
		}
	};

	class ValueInt : Value
	{
		private int m_Value;

		public ValueInt()
		{
			m_Value	= 0;
		}

		public ValueInt( int value )
		{
			m_Value	= value;
		}
		protected override System.Type getValueType()
		{
			return typeof( int );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< int > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< int > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			// 4 bytes, in BitConverter's native byte order.
			return ( uint )Marshal.SizeOf( typeof( System.Int32 ) );
		}

		protected override void write( ref byte[] aData , uint index )
		{
			Array.Copy( BitConverter.GetBytes( m_Value ) , 0 , aData , index , getSize() );
		}
		protected override void readData( byte[] aData , uint index )
		{
			m_Value = BitConverter.ToInt32( aData , ( int )index );
		}
	}

	class ValueUInt : Value
	{
		private uint m_Value;

		public ValueUInt()
		{
			m_Value	= 0;
		}

		public ValueUInt( uint value )
		{
			m_Value = value;
		}

		protected override System.Type getValueType()
		{
			return typeof( uint );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< uint > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< uint > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			// 4 bytes, in BitConverter's native byte order.
			return ( uint )Marshal.SizeOf( typeof( System.UInt32 ) );
		}

		protected override void write( ref byte[] aData , uint index )
		{
			Array.Copy( BitConverter.GetBytes( m_Value ) , 0 , aData , index , getSize() );
		}
		protected override void readData( byte[] aData , uint index )
		{
			m_Value = BitConverter.ToUInt32( aData , ( int )index );
		}
	}

	class ValueFloat : Value
	{
		private float m_Value;

		public ValueFloat()
		{
			m_Value	= 0;
		}

		public ValueFloat( float value )
		{
			m_Value = value;
		}
		protected override System.Type getValueType()
		{
			return typeof( float );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< float > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< float > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			//	サイズを求める
			return ( uint )Marshal.SizeOf( System.Single.MinValue );
		}

		/// <summary>
		/// 4 bytes from BitConverter.GetBytes(float).
		/// </summary>
		protected override void write( ref byte[] aData , uint index )
		{
			Array.Copy( BitConverter.GetBytes( m_Value ) , 0 , aData , index , getSize() );
		}

		protected override void readData( byte[] aData , uint index )
		{
			m_Value = BitConverter.ToSingle( aData , ( int )index );
		}
	}

	class ValueDouble : Value
	{
		private double m_Value;

		public ValueDouble()
		{
			m_Value	= 0;
		}

		public ValueDouble( double value )
		{
			m_Value = value;
		}
		protected override System.Type getValueType()
		{
			return typeof( double );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< double > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< double > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			// 8 bytes.
			return ( uint )Marshal.SizeOf( typeof( System.Double ) );
		}
		protected override void write( ref byte[] aData , uint index )
		{
			Array.Copy( BitConverter.GetBytes( m_Value ) , 0 , aData , index , getSize() );
		}

		protected override void readData( byte[] aData , uint index )
		{
			m_Value = BitConverter.ToDouble( aData , ( int )index );
		}
	}
	
	class ValueByte : Value
	{
		private byte m_Value;

		public ValueByte()
		{
			m_Value	= 0;
		}

		public ValueByte( byte value )
		{
			m_Value = value;
		}
		protected override System.Type getValueType()
		{
			return typeof( byte );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< byte > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< byte > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			//	サイズを求める
			return ( uint )Marshal.SizeOf( System.Byte.MinValue );
		}

		protected override void write( ref byte[] aData , uint index )
		{
			// A single byte, written directly with no conversion.
			aData[ index ]	= m_Value;
		}

		protected override void readData( byte[] aData , uint index )
		{
			m_Value = aData[ index ];
		}
	}

	class ValueBool : Value
	{
		private bool m_Value;

		public ValueBool()
		{
			m_Value	= false;
		}

		public ValueBool( bool value )
		{
			m_Value = value;
		}
		protected override System.Type getValueType()
		{
			return typeof( bool );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< bool > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< bool > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			//	サイズを求める
			return ( uint )sizeof( bool );
		}

		protected override void write( ref byte[] aData , uint index )
		{
			// Written as one byte, 1 or 0.
			aData[ index ]	= ( byte )( m_Value ?1 :0 );
		}

		protected override void readData( byte[] aData , uint index )
		{
			// BitConverter.ToBoolean treats any nonzero byte as true.
			m_Value = BitConverter.ToBoolean( aData , ( int )index );
		}
	}

	class ValueShort : Value
	{
		private short m_Value;

		public ValueShort()
		{
			m_Value	= 0;
		}

		public ValueShort( short value )
		{
			m_Value = value;
		}
		protected override System.Type getValueType()
		{
			return typeof( short );
		}

		protected override void setData( PacketBase packet )
		{
			m_Value	= ( packet as Packet< short > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< short > ).SetValue( m_Value );
		}

		//	サイズ取得
		protected override uint getSize()
		{
			//	サイズを求める
			return ( uint )Marshal.SizeOf( System.Int16.MinValue );
		}

		/// <summary>
		/// 2 bytes, in BitConverter's native byte order.
		/// </summary>
		protected override void write( ref byte[] aData , uint index )
		{
			Array.Copy( BitConverter.GetBytes( m_Value ) , 0 , aData , index , getSize() );
		}

		protected override void readData( byte[] aData , uint index )
		{
			m_Value = BitConverter.ToInt16( aData , ( int )index );
		}
	}

	class ValueBitArray : Data
	{
		/// <summary>
		/// Stored as a uint byte count in header child 0 followed by the packed bits, with no
		/// 4-byte padding.
		/// </summary>
		BitArray	m_BitArray;
		uint m_Size;
		byte[] m_aData;
		//ヘッダ(静的変数とか引っかかるので書き込む)
		public ValueBitArray()
		{
			m_BitArray	= new BitArray( 1 );

			//サイズ計算
			addHeaderChildData( new ValueUInt() );
		}

		public ValueBitArray( BitArray bitArray )
		{
			m_BitArray	= bitArray;

			//サイズ計算
			addHeaderChildData(new ValueUInt());
		}

		//型を取得
		protected override System.Type getValueType()
		{
			return typeof( BitArray );
		}

		protected override void setData( PacketBase packet )
		{
			m_BitArray	= ( packet as Packet< BitArray > ).GetValue();
		}

		protected override void getData( PacketBase packet )
		{
			( packet as Packet< BitArray > ).SetValue( m_BitArray );
		}
		
		//	サイズ取得
		protected override uint getSize()
		{
			return m_Size;
		}

		/// <summary>
		/// Example: 10 bits give (10 + 7) / 8 = 2 bytes, and BitArray.CopyTo packs the bits into
		/// them.
		/// </summary>
		protected override void calcSize()
		{
			//	サイズを求める
			m_Size		= ( uint )( ( m_BitArray.Length + 7 ) / 8 );

			//	バイナリに直す
			m_aData	= new byte[ m_Size ];

			//	データを詰める
			m_BitArray.CopyTo( m_aData , 0 );

			//ヘッダのサイズを記憶
			getHeaderChildData( 0 ).SetData( ( uint )m_Size );
		}

		protected override void write( ref byte[] aData , uint index )
		{
			//サイズゼロ
			if( m_Size == 0 )
			{
				return;
			}

			Array.Copy( m_aData , 0 , aData , index , m_aData.Length );
		}

	    protected override void readData( byte[] aData , uint index )
		{
			getHeaderChildData( 0 ).GetData( ref m_Size );
			// A stored size of zero keeps the current array, which is the 1-bit array from the
			// constructor when nothing has been set.
			if( m_Size == 0 )
			{
				return;
			}
			
			byte[] val	= new byte[ m_Size ];
			Array.Copy( aData , index , val , 0 , m_Size );
			// The rebuilt array has m_Size * 8 bits, so an original 10-bit array comes back with
			// 16 bits.
			m_BitArray	= new BitArray( val );
		}
	};
}
