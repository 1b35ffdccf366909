/*
 * Drives a half-transparent overlay taken from the shared dialog object, which also blocks clicks
 * outside the dialog. initialize builds and parents the overlay, adds fade-in and fade-out clips,
 * and leaves it hidden in CloseWait. update then advances one phase step per call:
 * setToneDown(true) opens it, clearing the flag fades it out, and closeDead removes the object
 * once it is closed.
 */
using UnityEngine;

public class CommonToneDown : Base2DObject
{
	//----- params -----

	enum Phase {
		OpenInit,
		Open,
		WaitInit,
		Wait,
		CloseInit,
		Close,
		CloseWaitInit,
		CloseWait,
	}

	//----- field -----

	Base2DObject	halfFadeObject_;
	Phase			phase_;
	bool			open_;
	bool			closeDead_;
	GameObject		parent_;
	int				depth_;

	//----- property -----

	//----- method -----

	public CommonToneDown(GameObject parent, int depth)
	{
		parent_ = parent;
		depth_ = depth;
	}

    public override void initialize()
	{
		getGameObject().layer = 16;

		// 画面外クリックでのイベント防止用
		BoxCollider boxCollider = Utility.getOrAddComponent<BoxCollider>(getGameObject());
		// Twice the screen width and height, so the collider still spans the screen around this
		// object's position.
		boxCollider.size = new Vector3(SystemManager.getScreenWidthMax() * 2.0f, SystemManager.getScreenHeight() * 2.0f, 1.0f);

		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();

		BaseScreen screen = SystemManager.getCurrentScreen();

		{
			Transform trans = pUsedObject_.transform;
			trans.localPosition= Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		// The id suffix keeps each instance's overlay name distinct.
		halfFadeObject_ = ui00Dialog.getManageObject((int)EUi00DialogObject.FadeHalf, "FadeHalf_" + iObjectId_);
		uint halfFadeId = addObject(halfFadeObject_, halfFadeObject_.getRootGameObject(), true);
		// The overlay is set up at once, before it is reparented and given an Animation below.
		screen.initializeImmediate(halfFadeId);
		Utility.setGameObjectHierarchyParentFixTransform(halfFadeObject_.getGameObject(), getGameObject());

		if(parent_ != null) {
			getGameObject().transform.parent = parent_.transform;

			// When a parent is given, its layer replaces the fixed layer set above.
			Utility.changeLayer(getGameObject(), parent_.layer);
		}

		AnimationClip clip;
		AnimationCurve curve;

		Animation anim = halfFadeObject_.getGameObject().AddComponent<Animation>();
		clip = new AnimationClip();
		// The "In" clip raises alpha from 0 to 0.5 over 0.1 s.
		curve = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.1f, 0.5f);
		clip.SetCurve("", typeof(UIWidget), "mColor.a", curve);
		anim.AddClip(clip, "In");

		clip = new AnimationClip();
		// The "Out" clip lowers alpha from 0.5 to 0 over 1/15 s, about 0.067 s.
		curve = AnimationCurve.EaseInOut(0.0f, 0.5f, 1.0f / 15.0f, 0.0f);
		clip.SetCurve("", typeof(UIWidget), "mColor.a", curve);
		anim.AddClip(clip, "Out");

		// Starts at 0 to match the first key of "In".
		halfFadeObject_.setAlpha(0.0f);

		Utility.setDepth(halfFadeObject_.getGameObject(), depth_);
		Utility.setDepth(getGameObject(), depth_);

		setActiveFlag(false);
		halfFadeObject_.setActiveFlag(false);

		// Starts closed, so nothing shows until open_ is set.
		phase_ = Phase.CloseWait;
	}

	public override void _initialize()
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();

		setRootGameObject(ui00Dialog.getManageGameObject((int)EUi00DialogObject.DialogRoot));
		setUsedGameObjectName("window_" + iObjectId_, true);

		base._initialize();
	}

	public override void update()
	{
		// Each Init phase acts once and advances, and Open and Close wait until their clip stops
		// playing, so an open or a close takes several calls.
		switch(phase_)
		{
		case Phase.OpenInit:
			setActiveFlag(true);
			halfFadeObject_.setActiveFlag(true);
			halfFadeObject_.getGameObject().animation.Play("In");

			phase_ = Phase.Open;
			break;
		case Phase.Open:
			if(halfFadeObject_.getGameObject().animation.isPlaying) { break; }

			phase_ = Phase.WaitInit;
			break;
		case Phase.WaitInit:
			phase_ = Phase.Wait;
			break;
		case Phase.Wait:
			if(open_) { break; }

			phase_ = Phase.CloseInit;
			break;
		case Phase.CloseInit:
			halfFadeObject_.getGameObject().animation.Play("Out");

			phase_ = Phase.Close;
			break;
		case Phase.Close:
			if(halfFadeObject_.getGameObject().animation.isPlaying) { break; }

			phase_ = Phase.CloseWaitInit;
			break;
		case Phase.CloseWaitInit:
			setActiveFlag(false);
			halfFadeObject_.setActiveFlag(false);

			phase_ = Phase.CloseWait;
			break;
		case Phase.CloseWait:
			// Reopening is checked before closeDead_, so setToneDown(true) after closeDead brings
			// the overlay back instead of removing it.
			if(open_) {
				phase_ = Phase.OpenInit;
				break;
			} else if(closeDead_) {
				requestDead();
			}
			break;
		}
	}

	public override void release()
	{
	}

	//----- original method -----

	public void setToneDown(bool toneDown) { open_ = toneDown; }
	/// <summary>
	/// Clearing open_ makes a shown overlay fade out first, so requestDead runs only after it
	/// reaches CloseWait.
	/// </summary>
	public void closeDead() { open_ = false; closeDead_ = true; }
}
