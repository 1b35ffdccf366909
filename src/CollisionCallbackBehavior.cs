/*
 * Forwards collision enter, stay and exit events to delegates set by other code, one delegate per
 * event; an event with no delegate set is ignored.
 */
using UnityEngine;

public delegate void CollisionCallback( Collision collision );

public class CollisionCallbackBehavior : BaseLayer
{
	CollisionCallback collisionEnterCallback_;
	CollisionCallback collisionStayCallback_;
	CollisionCallback collisionExitCallback_;

	/// <summary>
	/// Resets only the enter callback; all three fields already start as null.
	/// </summary>
	private CollisionCallbackBehavior()
	{
		collisionEnterCallback_ = null;
	}

	/// <summary>
	/// A new callback replaces the previous one rather than adding to it, and passing null turns
	/// the event off.
	/// </summary>
	public void setCollisionEnterCallback( CollisionCallback callback )
	{
		collisionEnterCallback_ = callback;
	}

	public void setCollisionStayCallback( CollisionCallback callback )
	{
		collisionStayCallback_ = callback;
	}

	public void setCollisionExitCallback( CollisionCallback callback )
	{
		collisionExitCallback_ = callback;
	}

	private void OnCollisionEnter( Collision collision )
	{
		if ( collisionEnterCallback_ != null ) 
		{
			collisionEnterCallback_ ( collision );
		}
	}

	private void OnCollisionStay( Collision collision )
	{
		if ( collisionStayCallback_ != null ) 
		{
			collisionStayCallback_ ( collision );
		}
	}

	private void OnCollisionExit( Collision collision )
	{
		if ( collisionExitCallback_ != null ) 
		{
			collisionExitCallback_ ( collision );
		}
	}
}
