/*
 * Turns a UI button event into a game input message. The sender's UIButtonMessage trigger is
 * mapped to an eInputType, then forwarded with the button's ids and value to
 * SystemManager.reciveInputMessage.
 */
using UnityEngine;

public class ButtonMessageThread : BaseLayer
{
	/// <summary>
	/// ボタンイベントからくるメッセージを受信.
	/// </summary>
	/// <remarks>
	/// UIButtonMessageから呼ばれます.
	/// ※想定外のタイミングから呼ばれるので注意.
	/// </remarks>
	private void cbReceiveButtonMessage(object pObject)
	{
		if( pObject != null ) {
			GameObject ms = pObject as GameObject;
			UIButtonMessage uibm = ms.GetComponent<UIButtonMessage>();
			// Triggers not matched below leave the type at None, and the message is still
			// forwarded with it.
			eInputType type = eInputType.None;

			switch( uibm.trigger ) {
			case UIButtonMessage.Trigger.OnClick:
				type = eInputType.Click;
				break;
			case UIButtonMessage.Trigger.OnMouseOver:
				type = eInputType.MouseOver;
				break;
			case UIButtonMessage.Trigger.OnMouseOut:
				type = eInputType.MouseOut;
				break;
			case UIButtonMessage.Trigger.OnPress:
				type = eInputType.Press;
				break;
			case UIButtonMessage.Trigger.OnRelease:
				type = eInputType.Release;
				break;
			case UIButtonMessage.Trigger.OnDoubleClick:
				type = eInputType.DoubleClick;
				break;
			}

			SystemManager.reciveInputMessage( type, uibm.uniqueId, uibm.localId, uibm.GetValue() );
		}
	}

}
