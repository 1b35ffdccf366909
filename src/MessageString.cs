/*
 * Splits text on newlines into entries, turns each "#n" into a newline, and returns an entry by
 * index, or empty past the end.
 */
using System;

public class MessageString : Message {
	private string[]	m_data;

	public MessageString( string str )
	{
		split( str );
	}

	private void split( string str )
	{
		m_data = str.Split('\n');
		for( int i=0; i<m_data.Length; i++ ){
			m_data[i]=m_data[i].Replace( "#n", "\n" );
		}
	}

	// データ要素を取得
	public	override int	GetNum()
	{
		return m_data.Length;
	}
	// データ要素の文章を取得
	public	override string	GetString(int no)
	{
		if( no>=GetNum() ) return string.Empty;
		return m_data[no];
	}
};
