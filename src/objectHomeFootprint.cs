/*
 * Shows the current player's profile with no category; it turns home-screen close messages into
 * the profile's own, and when closing ends it clears comment data and switches home back to its
 * Home category.
 */
using UnityEngine;
using Common;

public class objectHomeFootprint : objectProfile
{
	public objectHomeFootprint():base(GameManager.getPlayerId(), screenMyPage.eCategory.None){
	
	}

	public override void CloseEnd(){
		sendMessageScreen(screenMyPage.eReceiveMessage.SetCommentData, null);
		sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, new object[]{screenHome.eCategory.Home});
	}
	
	
	public override object messageCallback(object message,object[] args){
		// Home-screen Close and IsClose are rewritten to the profile's receive messages; any other
		// message passes to the base unchanged.
		if(message is screenHome.eSendMessage){
			switch((screenHome.eSendMessage)message){
				case screenHome.eSendMessage.Close:
					return base.messageCallback(eReceiveMessage.Close, args);
				case screenHome.eSendMessage.IsClose:
					return base.messageCallback(eReceiveMessage.IsClose, args);
			}

		} 
		
		return base.messageCallback (message, args);
		
	}
}
