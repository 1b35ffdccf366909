// データベース  設定抽象クラス
public abstract class Message {
	// データ要素を取得
	public	abstract int	GetNum();
	// データ要素の文章を取得
	public	abstract string	GetString(int no);
	// データベースコードを取得
	public	virtual ulong	GetCode(int no){ return ulong.MaxValue; }
	// データベースコードから文章を取得
	public	virtual string	GetStringCode(ulong code){ return string.Empty; }
}
