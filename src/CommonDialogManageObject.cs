/*
 * Keeps the shared dialog object active while any user holds it: initialize hides the managed
 * objects, shows the one at index 0 and starts inactive, then UseStart and UseEnd count users in
 * pairs.
 */
using UnityEngine;

public class CommonDialogManageObject : Base2DObject
{
	//----- params -----

	//----- field -----

	int		useCount_;
	int		oldPriority_;

	//----- property -----

	public int oldPriority { get { return oldPriority_; } set { oldPriority_ = value; } }

	//----- method -----

	public CommonDialogManageObject()
	{
	}

    public override void initialize()

	{
		base.initialize();

		setupManageObjects(DefineUi.szUi00DialogObjectName);

		setManageObjectVisible(false);
		setManageObjectVisible(0, true);

		setActiveFlag(false);
	}

	public void UseStart()
	{
		if(useCount_ == 0) {
			setActiveFlag(true);
		}
		useCount_++;
	}

	/// <summary>
	/// Each UseEnd must match an earlier UseStart, because deactivation happens only when the count
	/// returns exactly to zero.
	/// </summary>
	public void UseEnd()
	{
		useCount_--;

		if(useCount_ == 0) {
			setActiveFlag(false);
		}
	}
}
