/*
 * Forwards Unity's OnBecameVisible and OnBecameInvisible messages for this object's renderer to at
 * most one callback each; setting a callback replaces the previous one, and null silences it.
 */
using UnityEngine;

/// <summary>
/// レンダラーがカメラに映り始めた、映らなくなった時に、登録した関数を呼ぶ.
/// </summary>
public class VisibleCallbackBehavior : BaseLayer
{
	VisibleCallback becameVisibleCallback_;
	VisibleCallback becameInvisibleCallback_;

	private VisibleCallbackBehavior()
	{
		becameVisibleCallback_ = null;
		becameInvisibleCallback_ = null;
	}

	public void setBecameVisibleCallback( VisibleCallback callback )
	{
		becameVisibleCallback_ = callback;
	}

	public void setBecameInvisibleCallback( VisibleCallback callback )
	{
		becameInvisibleCallback_ = callback;
	}

	private void OnBecameVisible()
	{
		if ( becameVisibleCallback_ != null )
		{
			becameVisibleCallback_();
		}
	}

	private void OnBecameInvisible()
	{
		if ( becameInvisibleCallback_ != null )
		{
			becameInvisibleCallback_();
		}
	}
}
