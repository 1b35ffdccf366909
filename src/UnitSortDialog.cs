/*
 * Runs a modal sort-and-filter dialog for a unit list. It edits a working copy of a
 * UnitSort.SortParam and shows each choice as a pair of button objects. On Decide or Back it
 * writes the copy back and flags whether anything differed. _initialize fetches the shared
 * SortDialogManageObject and roots the dialog in it, and it must run before initialize, which
 * builds the texts, the button tables and the first display. Each press in sendButtonMessage
 * changes m_copyParam, redraws the buttons it affects and then rechecks Decide, while buttons
 * being switched off are queued in m_nextInvisible and hidden by a later _update. Owners poll
 * IsSortEnd and IsChange through messageCallback, and release hands the shared object back.
 */
using UnityEngine;
using System.Collections.Generic;
using static mypageMessage;

//並び替え・フィルターダイアログ
public class UnitSortDialog : Base2DObject
{
	//属性フィルタリング(攻撃方法)表示オブジェクト
	private enum AttackTypeFilter
	{
		/// <summary>
		/// Index into m_attackTypeFilter and typeList, in the order type_button_01 to _05, with Max
		/// sizing the array. It is separate from the UnitSort.AttackTypeFilter bit flags, which
		/// SetVisibleAttackType pairs with each index.
		/// </summary>
		Slash = 0,
		Pierce,
		Blow,
		Distant,
		Magic,

		Max
	}

	//並び替え表示オブジェクト
	private enum SortType
	{
		/// <summary>
		/// Index into m_sortType and sortList: Rarity is sort_button_01 and Get is sort_button_11,
		/// so this order must follow the button names in InitManageObject.
		/// </summary>
		Rarity = 0,
		Level,
		Attribute,
		AttackType,
		Hp,
		Recover,
		Attack,
		Defense,
		GrantExp,
		Cost,
		Get,
		Max
	}

	//属性フィルタ(種族)表示オブジェクト
	private enum SpeciesFilter
	{
		/// <summary>
		/// Index into m_speciesFilter and attributeList: Human maps to attribute_button_01 and
		/// KnightKing to attribute_button_11, eleven entries in all.
		/// </summary>
		Human = 0,
		Fairy,
		Giant,
		Demon,
		Other,
		DeadlySins,
		HolyKnight,
		Royal,
		KingdomKnight,
		Event,
		KnightKing,
		Max
	}

	/// <summary>
	/// The two child objects of one button, found by SetButtonData: onButton is the "_tonedown"
	/// child and offButton the plain one.
	/// </summary>
	private struct ButtonData
	{
		public GameObject		onButton;
		public GameObject		offButton;
	};

	/// <summary>
	/// Queries that messageCallback answers with the boxed m_end and m_change values.
	/// </summary>
	public enum ReceiveMessage {
		IsSortEnd = 0,
		IsChange,
	}

	// ボタンのid.
	private enum ButtonId
	{
		// ボタンId.
		AttackTypeSlash = 47,
		AttackTypePierce = 48,
		AttackTypeBlow = 49,
		AttackTypeDistant = 50,
		AttackTypeMagic = 51,
		
		/// <summary>
		/// These values are compared with iLocalId_ of input whose iId_ is 3. They are not
		/// contiguous, so a new button needs its own explicit value here and a case in
		/// sendButtonMessage.
		/// </summary>
		SpeciesHuman = 52,
		SpeciesFairy = 53,
		SpeciesGiant = 54,
		SpeciesDemon = 55,
		SpeciesOther = 56,
		SpeciesDeadlySins = 57,
		SpeciesHolyKnight = 58,
		SpeciesRoyal = 59,
		SpeciesKingdomKnight = 60,
		SpeciesEvent = 61,
		SpeciesKnightKing = 78,

		OrderAsk = 62,
		OrderDesk = 63,

		SortRarity = 64,
		SortLevel = 65,
		SortAttribute = 66,
		SortAttackType = 67,
		SortHp = 68,
		SortRecover = 69,
		SortAttack = 70,
		SortDefense = 71,
		SortGrantExp = 72,
		SortCost = 73,
		SortGet = 74,

		FilterClear = 76,

		/// <summary>
		/// Decide is the only id here that ends the dialog.
		/// </summary>
		Decide = 7,
	};

	// UIオブジェクトの名前
	private static readonly string[] szUiObjectName = { };

	/// <summary>
	/// szUiObjectName is empty and this enum has only Max, so setupManageObjects in initialize is
	/// handed an empty name list.
	/// </summary>
	enum EUiObject
	{
		Max
	}

	// @param	sortParam	現在のソートへのフィルター情報
	public UnitSortDialog (UnitSort.SortParam sortParam)
	{
		// Keeps the caller's parameter and builds a separate working copy field by field, so
		// button presses touch only m_copyParam until SetEnd writes the values back.
		m_originalSortParam = sortParam;

		m_copyParam = new UnitSort.SortParam();
		m_copyParam.sortOrder = m_originalSortParam.sortOrder;
		m_copyParam.sortType = m_originalSortParam.sortType;
		m_copyParam.filter.attributeFilter = m_originalSortParam.filter.attributeFilter;
		m_copyParam.filter.attackTypeFilter = m_originalSortParam.filter.attackTypeFilter;
		m_copyParam.filter.speciesFilter = m_originalSortParam.filter.speciesFilter;
		m_copyParam.enableFilter = m_originalSortParam.enableFilter;
	}

	// Use this for initialization.
	public override void initialize ()
	{
		// Both flags start false, so an owner polling IsSortEnd sees no result before Decide or
		// Back.
		m_end = false;
		m_change = false;

		// Adds a collider twice the screen width and height, so the dialog object covers the whole
		// screen for touch hits; a collider that already exists is left as it is.
		if (!pUsedObject_.GetComponent<BoxCollider>()) {
			pUsedObject_.AddComponent<BoxCollider> ().size = new Vector3 (SystemManager.getScreenWidth () * 2f, SystemManager.getScreenHeight () * 2f, 1f);
		}

		CommonDialog.AddInOutAnimation (pUsedObject_);
		// This line reads m_manageObj, which _initialize assigns, so _initialize has to have run
		// first.
		m_toneDown = Utility.findChildObjectPath (m_manageObj.getGameObject (), new string[] { "Camera", "Anchor", "tonedown" }).animation;

		// Order matters here: Setup reads the button tables that InitManageObject fills.
		InitText ();
		InitManageObject ();
		Setup ();

		setupManageObjects (szUiObjectName);
		setActiveFlag(true);
		m_toneDown.gameObject.SetActive(true);

		// While "In" plays, _update holds back a true result from the base.
		pUsedObject_.animation.Play ("In");
		m_toneDown.Play ("UI_03_fade_in");
	}

	public override void _initialize ()
	{
		// Gets the shared dialog object from the screen and marks it in use; release calls UseEnd
		// to balance this UseStart.
		m_manageObj = (SortDialogManageObject)(sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog, new object[0]));
		m_manageObj.UseStart();

		// Roots this dialog at Camera/Anchor/UI_03_sort_filter under the shared object, before the
		// base initialization runs.
		setRootGameObject(Utility.findChildObjectPath(m_manageObj.getGameObject(), new string[] { "Camera", "Anchor", "UI_03_sort_filter" }));

		base._initialize ();
	}

	public override object messageCallback(object message , object[] args)
	{
		object messageRet_ = null;

		// Only the two listed ReceiveMessage values return here. Any other message, or an unlisted
		// ReceiveMessage value, falls through to the base.
		if (message is ReceiveMessage)
		{
			switch ((ReceiveMessage)message)
			{
			case ReceiveMessage.IsSortEnd:
				return m_end;

			case ReceiveMessage.IsChange:
				return m_change;
			}
		}

		messageRet_ = base.messageCallback(message , args);

		return messageRet_;
	}

	private void SetEnd()
	{
		// Starts both closing animations; _update then waits for "Out" to finish before passing on
		// a true result.
		pUsedObject_.animation.Play("Out");
		m_toneDown.Play ("UI_03_fade_out");

		m_end = true;

		// 変わったかどうかのチェック.
		m_copyParam.enableFilter = true;

		// enableFilter was just forced to true, so this first check sets m_change whenever the
		// original had it false. Otherwise the later fields are compared in turn, and the first
		// difference sets the flag.
		if (m_copyParam.enableFilter != m_originalSortParam.enableFilter) {
			m_change = true;
		} else if (m_copyParam.sortOrder != m_originalSortParam.sortOrder) {
			m_change = true;
		} else if (m_copyParam.sortType != m_originalSortParam.sortType) {
			m_change = true;
		} else if (m_copyParam.filter.attributeFilter != m_originalSortParam.filter.attributeFilter) {
			m_change = true;
		} else if (m_copyParam.filter.attackTypeFilter != m_originalSortParam.filter.attackTypeFilter) {
			m_change = true;
		} else if (m_copyParam.filter.speciesFilter != m_originalSortParam.filter.speciesFilter) {
			m_change = true;
		}

		// Writes the working copy back into m_originalSortParam field by field, including
		// enableFilter, whether or not m_change was set.
		m_originalSortParam.sortOrder = m_copyParam.sortOrder;
		m_originalSortParam.sortType = m_copyParam.sortType;
		m_originalSortParam.filter.attributeFilter = m_copyParam.filter.attributeFilter;
		m_originalSortParam.filter.attackTypeFilter = m_copyParam.filter.attackTypeFilter;
		m_originalSortParam.filter.speciesFilter = m_copyParam.filter.speciesFilter;
		m_originalSortParam.enableFilter = m_copyParam.enableFilter;
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input with iId_ 3 comes from the dialog's own buttons and carries a ButtonId as
		// iLocalId_.
		if (pParam.iId_ == 3)
		{
			switch ((ButtonId)pParam.iLocalId_)
			{
			case ButtonId.AttackTypeSlash:
				// XOR flips only the Slash bit, so a press turns that filter on if it was off and
				// off if it was on. The other attack type bits keep their values, and the next
				// call redraws just this button from the new bit.
				m_copyParam.filter.attackTypeFilter ^= UnitSort.AttackTypeFilter.Slash;
				SetVisibleAttackType (AttackTypeFilter.Slash, UnitSort.AttackTypeFilter.Slash);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.AttackTypePierce:
				m_copyParam.filter.attackTypeFilter ^= UnitSort.AttackTypeFilter.Pierce;
				SetVisibleAttackType (AttackTypeFilter.Pierce, UnitSort.AttackTypeFilter.Pierce);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.AttackTypeBlow:
				m_copyParam.filter.attackTypeFilter ^= UnitSort.AttackTypeFilter.Blow;
				SetVisibleAttackType (AttackTypeFilter.Blow, UnitSort.AttackTypeFilter.Blow);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.AttackTypeDistant:
				m_copyParam.filter.attackTypeFilter ^= UnitSort.AttackTypeFilter.Distant;
				SetVisibleAttackType (AttackTypeFilter.Distant, UnitSort.AttackTypeFilter.Distant);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.AttackTypeMagic:
				m_copyParam.filter.attackTypeFilter ^= UnitSort.AttackTypeFilter.Magic;
				SetVisibleAttackType (AttackTypeFilter.Magic, UnitSort.AttackTypeFilter.Magic);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesHuman:
				// Species buttons toggle their bit the same way; for example, pressing Human twice
				// leaves speciesFilter as it was.
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Human;
				SetVisibleSpecies(SpeciesFilter.Human, UnitSort.SpeciesFilter.Human);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesFairy:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Fairy;
				SetVisibleSpecies(SpeciesFilter.Fairy, UnitSort.SpeciesFilter.Fairy);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesGiant:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Giant;
				SetVisibleSpecies(SpeciesFilter.Giant, UnitSort.SpeciesFilter.Giant);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesDemon:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Demon;
				SetVisibleSpecies(SpeciesFilter.Demon, UnitSort.SpeciesFilter.Demon);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesOther:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Other;
				SetVisibleSpecies(SpeciesFilter.Other, UnitSort.SpeciesFilter.Other);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SpeciesDeadlySins:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.DeadlySins;
				SetVisibleSpecies(SpeciesFilter.DeadlySins, UnitSort.SpeciesFilter.DeadlySins);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;
			
			case ButtonId.SpeciesHolyKnight:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.HolyKnight;
				SetVisibleSpecies(SpeciesFilter.HolyKnight, UnitSort.SpeciesFilter.HolyKnight);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;
			
			case ButtonId.SpeciesRoyal:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Royal;
				SetVisibleSpecies(SpeciesFilter.Royal, UnitSort.SpeciesFilter.Royal);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;
			
			case ButtonId.SpeciesKingdomKnight:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.KingdomKnight;
				SetVisibleSpecies(SpeciesFilter.KingdomKnight, UnitSort.SpeciesFilter.KingdomKnight);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;
	
			case ButtonId.SpeciesEvent:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.Event;
				SetVisibleSpecies(SpeciesFilter.Event, UnitSort.SpeciesFilter.Event);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;
			case ButtonId.SpeciesKnightKing:
				m_copyParam.filter.speciesFilter ^= UnitSort.SpeciesFilter.KnightKing;
				SetVisibleSpecies (SpeciesFilter.KnightKing, UnitSort.SpeciesFilter.KnightKing);
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortRarity:
				// A sort choice replaces sortType outright, so exactly one sort type is current.
				// SetVisibleSortAll redraws every sort button, disabling the new choice and
				// re-enabling the old one.
				m_copyParam.sortType = UnitSort.SortType.Rarity;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortCost:
				m_copyParam.sortType = UnitSort.SortType.Cost;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortLevel:
				m_copyParam.sortType = UnitSort.SortType.Level;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortAttribute:
				m_copyParam.sortType = UnitSort.SortType.Attribute;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortHp:
				m_copyParam.sortType = UnitSort.SortType.Hp;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortRecover:
				m_copyParam.sortType = UnitSort.SortType.Recover;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortAttack:
				m_copyParam.sortType = UnitSort.SortType.Attack;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortDefense:
				m_copyParam.sortType = UnitSort.SortType.Defense;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortGrantExp:
				m_copyParam.sortType = UnitSort.SortType.GrantExp;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortGet:
				m_copyParam.sortType = UnitSort.SortType.Get;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.SortAttackType:
				m_copyParam.sortType = UnitSort.SortType.AttackType;
				SetVisibleSortAll();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.OrderAsk:
				// The order buttons set sortOrder directly rather than toggling it, so pressing
				// the current one again changes nothing.
				m_copyParam.sortOrder = Utility.SortOrder.Asc;
				SetVisibleSortOrder();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.OrderDesk:
				m_copyParam.sortOrder = Utility.SortOrder.Desc;
				SetVisibleSortOrder();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.FilterClear:
				// Clear resets both masks to All instead of emptying them, then redraws every
				// filter button.
				m_copyParam.filter.attackTypeFilter = UnitSort.AttackTypeFilter.All;
				m_copyParam.filter.speciesFilter = UnitSort.SpeciesFilter.All;
				SetVisibleAttackTypeAll ();
				SetVisibleSpeciesAll ();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				break;

			case ButtonId.Decide:
				// Decide returns at once and skips SetVisibleDecide, since the dialog is ending.
				SetEnd ();
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				return true;
			}

			// Runs after every handled button and after any unlisted local id, so Decide always
			// follows the current filters; all iId_ 3 input is reported as consumed.
			SetVisibleDecide();
			return true;
		}
		else if (pParam.iId_ == 1)
		{
			// Input with iId_ 1 carries an eButtonSystemLocalId.
			eButtonSystemLocalId buttonSystemLocalId_ = (eButtonSystemLocalId)pParam.iLocalId_;
			switch (buttonSystemLocalId_)
			{
			case eButtonSystemLocalId.Back:
				// 決定出ていない場合のバック操作(Androidバックボタン)はキャンセル
				if( m_decideButton.isEnabled ) {
					// Back ends the dialog only while Decide is enabled, and then goes through the
					// same SetEnd, so the working copy is written back as with Decide. With Decide
					// disabled, the press is swallowed and still returns true.
					GameManager.playSe (GameManager.eSeType.SeType_Cancel);
					SetEnd();
				}
				return true;
			}
		}
		// Any other input, including other system buttons, goes to the base.
		return base.sendButtonMessage(pParam);
	}

	public override bool _update()
	{
		// 操作不可のフレームが立っていた場合は代入する.
		UpdateNextInvisible ();

		// A true result from the base is passed on only once pUsedObject_'s animation has stopped,
		// so the owner sees completion only after "In" or "Out" ends.
		bool isRet_ = base._update();

		if (isRet_ && pUsedObject_ != null) {
			if (pUsedObject_.animation.isPlaying)
				return false;
		}

		return isRet_;
	}

	public override void release()
	{
		// The null check guards UseEnd, which pairs with the UseStart in _initialize.
		if (m_manageObj != null) {
			m_manageObj.UseEnd ();
		}
		// Hides the tone-down overlay that initialize activated.
		m_toneDown.gameObject.SetActive (false);
		setActiveFlag (false);
		base.release();
	}

	//========テキスト
	private string GetText(ELabels label){

		// Looks up a label under EResourceMessage.START_AUTO, using the ELabels value as the
		// number.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}
	private void InitText()
	{
		GameObject dialog = getGameObject();

		// dialogタイトル
		SetText(dialog, "UI_filter_title_text", GetText(ELabels.UNIT_SORT_DIALOG_TITLE_FILTER));
		SetText(dialog, "UI_sort_title_text", GetText(ELabels.UNIT_SORT_DIALOG_TITLE_SORT));

		// サブタイトル
		SetText(dialog, "UI_type_text", GetText(ELabels.UNIT_SORT_DIALOG_SUB_TITLE_ATTACK_TYPE));
		SetText(dialog, "UI_attribute_text", GetText(ELabels.UNIT_SORT_DIALOG_SUB_TITLE_SPECIES));

		// 属性フィルター(種族)
		GameObject attribute = Utility.findChildObjectPath(dialog, "attribute_button_pare");
		{
			SetTextAttributeButton(attribute, "attribute_button_01", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_HUMAN));
			SetTextAttributeButton(attribute, "attribute_button_02", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_FAIRY));
			SetTextAttributeButton(attribute, "attribute_button_03", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_GIANT));
			SetTextAttributeButton(attribute, "attribute_button_04", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_DEMON));
			SetTextAttributeButton(attribute, "attribute_button_05", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_OTHER));
			SetTextAttributeButton(attribute, "attribute_button_06", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_DEADLY_SINS));
			SetTextAttributeButton(attribute, "attribute_button_07", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_HOLY_KNIGHT));
			SetTextAttributeButton(attribute, "attribute_button_08", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_ROYAL));
			SetTextAttributeButton(attribute, "attribute_button_09", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_KINGDOM_KNIGHT));
			SetTextAttributeButton(attribute, "attribute_button_10", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_EVENT));
			SetTextAttributeButton(attribute, "attribute_button_11", GetText(ELabels.UNIT_SORT_DIALOG_SPECIES_KNIGHT_KING));
		}

		// 並び替え
		GameObject sort = Utility.findChildObjectPath(dialog, "sort_button_pare");
		{
			// Button names run in SortType order but the label ids do not; for example,
			// sort_button_02 (Level) takes UNIT_SORT_BUTTON_03, so changing one side means
			// checking the other.
			SetTextSortButton(sort, "sort_button_01", GetText(ELabels.UNIT_SORT_BUTTON_00));
			SetTextSortButton(sort, "sort_button_02", GetText(ELabels.UNIT_SORT_BUTTON_03));
			SetTextSortButton(sort, "sort_button_03", GetText(ELabels.UNIT_SORT_BUTTON_02));
			SetTextSortButton(sort, "sort_button_04", GetText(ELabels.UNIT_SORT_BUTTON_10));
			SetTextSortButton(sort, "sort_button_05", GetText(ELabels.UNIT_SORT_BUTTON_04));
			SetTextSortButton(sort, "sort_button_06", GetText(ELabels.UNIT_SORT_BUTTON_05));
			SetTextSortButton(sort, "sort_button_07", GetText(ELabels.UNIT_SORT_BUTTON_06));
			SetTextSortButton(sort, "sort_button_08", GetText(ELabels.UNIT_SORT_BUTTON_07));
			SetTextSortButton(sort, "sort_button_09", GetText(ELabels.UNIT_SORT_BUTTON_08));
			SetTextSortButton(sort, "sort_button_10", GetText(ELabels.UNIT_SORT_BUTTON_01));
			SetTextSortButton(sort, "sort_button_11", GetText(ELabels.UNIT_SORT_BUTTON_09));

			// Decide has one text, written to both its toned-down object and its normal object.
			string text = GetText(ELabels.UNIT_SORT_DIALOG_SORT_DECIDE);
			SetText(sort, "sort_select_button/select_button_tonedown/select_button_text_tonedoen", text);
			SetText(sort, "sort_select_button/select_button/select_button_text", text);
		}
	}
	/// <summary>
	/// path may hold several names joined by "/", and the object found must carry a UILabel.
	/// </summary>
	private void SetText(GameObject root, string path, string text)
	{
		GameObject obj = Utility.findChildObjectPath (root, path);
		UILabel label = obj.GetComponent<UILabel> ();
		label.text = text;
	}
	private void SetTextAttributeButton(GameObject root, string topName, string text)
	{
		// Writes the same text into both the toned-down child and the normal child, so the label
		// is right whichever one is shown.
		SetText (root, topName+"/attribute_button_tonedown/attribute_button_text_tonedoen", text);
		SetText (root, topName+"/attribute_button/attribute_button_text", text);
	}
	private void SetTextSortButton(GameObject root, string topName, string text)
	{
		SetText (root, topName+"/sort_button_tonedown/sort_button_text_tonedoen", text);
		SetText (root, topName+"/sort_button/sort_button_text", text);
	}

	//========フィルター
	private void InitManageObject()
	{
		GameObject dialog = getGameObject ();

		// 攻撃方法のフィルター
		GameObject type = Utility.findChildObjectPath (dialog, "type_button_pare");
		// Five names, one per AttackTypeFilter index; the loop reads AttackTypeFilter.Max entries,
		// so this list and the enum must stay the same length.
		string[] typeList = {
			"type_button_01", "type_button_02", "type_button_03", "type_button_04", "type_button_05" };
		for (int i = 0; i < (int)AttackTypeFilter.Max; ++i) {
			SetButtonData (ref m_attackTypeFilter [i],  type, typeList [i], "type_button_tonedown", "type_button");
		}

		// 種族のフィルター
		GameObject attribute = Utility.findChildObjectPath (dialog, "attribute_button_pare");
		string[] attributeList = {
			"attribute_button_01", "attribute_button_02", "attribute_button_03", "attribute_button_04", "attribute_button_05",
			"attribute_button_06", "attribute_button_07", "attribute_button_08", "attribute_button_09", "attribute_button_10",
			"attribute_button_11"
		};
		// The same rule applies here: attributeList must hold SpeciesFilter.Max names, eleven, in
		// enum order.
		for (int i = 0; i < (int)SpeciesFilter.Max; ++i) {
			SetButtonData (ref m_speciesFilter [i],  attribute, attributeList [i], "attribute_button_tonedown", "attribute_button");
		}

		// ソートボタン
		GameObject sort = Utility.findChildObjectPath (dialog, "sort_button_pare");
		string[] sortList = {
			"sort_button_01",		// Rarity		レア度
			"sort_button_02",		// Level		レベル
			"sort_button_03",		// Attribute	種族
			"sort_button_04",		// AttackType	攻撃方法
			"sort_button_05",		// Hp			HP
			"sort_button_06",		// Recover		回復力
			"sort_button_07",		// Attack		攻撃力
			"sort_button_08",		// Defense		防御力
			"sort_button_09",		// GrantExp		獲得経験値
			"sort_button_10",		// Cost			配置コスト
			"sort_button_11"		// Get			入手日時
		};
		for (int i = 0; i < (int)SortType.Max; ++i) {
			SetButtonData (ref m_sortType [i],  sort, sortList [i], "sort_button_tonedown", "sort_button");
		}

		// 決定ボタン
		Utility.findChildObjectPath (dialog, new string[] { "sort_button_pare", "sort_select_button", "select_button" }).SetActive (false);
		// Decide starts in its toned-down form, and m_decideButton is the UIButton on that object;
		// SetVisibleDecide later switches only its isEnabled, never which object is shown.
		GameObject decideButton = Utility.findChildObjectPath (dialog, new string[] { "sort_button_pare", "sort_select_button", "select_button_tonedown" });
		decideButton.SetActive (true);
		m_decideButton = decideButton.GetComponent<UIButton> ();

		// 昇順
		Utility.findChildObjectPath (dialog, new string[] { "sort_up_button", "up_button_tonedown" }).SetActive (false);
		// Each order button shows its normal object and keeps that object's UIButton, which
		// SetVisibleSortOrder enables or disables.
		GameObject orderAskButton = Utility.findChildObjectPath (dialog, new string[] { "sort_up_button", "up_button" });
		orderAskButton.SetActive (true);
		m_orderAskButton = orderAskButton.GetComponent<UIButton> ();

		// 降順
		Utility.findChildObjectPath (dialog, new string[] { "sort_down_button", "down_button_tonedown" }).SetActive (false);
		GameObject orderDeskButton = Utility.findChildObjectPath (dialog, new string[] { "sort_down_button", "down_button" });
		orderDeskButton.SetActive (true);
		m_orderDeskButton = orderDeskButton.GetComponent<UIButton> ();
	}

	private void SetButtonData(ref ButtonData buttonData, GameObject root, string top, string on, string off)
	{
		// Finds the top object under root, then its on and off children. The struct is filled
		// through ref, so the array element itself is updated.
		GameObject obj = Utility.getGameObject(root, top);

		buttonData.onButton = Utility.getGameObject (obj, on);
		buttonData.offButton = Utility.getGameObject (obj, off);
	}

	private void Setup()
	{
		// フィルターの初期化.
		SetVisibleAttackTypeAll ();
		SetVisibleSpeciesAll ();
		SetVisibleSortAll ();
		SetVisibleSortOrder ();
		// Decide is judged from the filters the dialog opened with, so opening with an empty mask
		// leaves it disabled.
		SetVisibleDecide ();

		// 操作不可のフレームが立っていた場合は代入する.
		UpdateNextInvisible ();
	}

	private void SetVisibleAttackTypeAll()
	{
		SetVisibleAttackType (AttackTypeFilter.Slash, UnitSort.AttackTypeFilter.Slash);
		SetVisibleAttackType (AttackTypeFilter.Pierce, UnitSort.AttackTypeFilter.Pierce);
		SetVisibleAttackType (AttackTypeFilter.Blow, UnitSort.AttackTypeFilter.Blow);
		SetVisibleAttackType (AttackTypeFilter.Distant, UnitSort.AttackTypeFilter.Distant);
		SetVisibleAttackType (AttackTypeFilter.Magic, UnitSort.AttackTypeFilter.Magic);
	}

	private void SetVisibleAttackType(AttackTypeFilter obj, UnitSort.AttackTypeFilter type)
	{
		// A set bit shows onButton at once and queues offButton to be hidden later; a clear bit
		// does the reverse. For example, after Slash is cleared, the plain type_button shows now
		// and type_button_tonedown disappears on a later update.
		if ((m_copyParam.filter.attackTypeFilter & type) != 0) {
			m_attackTypeFilter [(int)obj].onButton.SetActive (true);
			SetNextInvisible (m_attackTypeFilter [(int)obj].offButton);
		} else {
			m_attackTypeFilter [(int)obj].offButton.SetActive (true);
			SetNextInvisible (m_attackTypeFilter [(int)obj].onButton);
		}
	}

	private void SetVisibleSpeciesAll()
	{
		SetVisibleSpecies(SpeciesFilter.Human, UnitSort.SpeciesFilter.Human);
		SetVisibleSpecies(SpeciesFilter.Fairy, UnitSort.SpeciesFilter.Fairy);
		SetVisibleSpecies(SpeciesFilter.Giant, UnitSort.SpeciesFilter.Giant);
		SetVisibleSpecies(SpeciesFilter.Demon, UnitSort.SpeciesFilter.Demon);
		SetVisibleSpecies(SpeciesFilter.Other, UnitSort.SpeciesFilter.Other);
		SetVisibleSpecies(SpeciesFilter.DeadlySins, UnitSort.SpeciesFilter.DeadlySins);
		SetVisibleSpecies(SpeciesFilter.HolyKnight, UnitSort.SpeciesFilter.HolyKnight);
		SetVisibleSpecies(SpeciesFilter.Royal, UnitSort.SpeciesFilter.Royal);
		SetVisibleSpecies(SpeciesFilter.KingdomKnight, UnitSort.SpeciesFilter.KingdomKnight);
		SetVisibleSpecies(SpeciesFilter.Event, UnitSort.SpeciesFilter.Event);
		SetVisibleSpecies(SpeciesFilter.KnightKing, UnitSort.SpeciesFilter.KnightKing);
	}

	private void SetVisibleSpecies(SpeciesFilter obj, UnitSort.SpeciesFilter type)
	{
		// Works like SetVisibleAttackType, but for the species mask.
		if ((m_copyParam.filter.speciesFilter & type) != 0) {
			m_speciesFilter [(int)obj].onButton.SetActive (true);
			SetNextInvisible (m_speciesFilter [(int)obj].offButton);
		} else {
			m_speciesFilter [(int)obj].offButton.SetActive (true);
			SetNextInvisible (m_speciesFilter [(int)obj].onButton);
		}
	}

	private void SetVisibleSort(SortType obj, UnitSort.SortType type)
	{
		// Sort buttons always show the plain object and hide the toned-down one directly, not
		// through the queue; only isEnabled marks the choice.
		m_sortType[(int)obj].offButton.SetActive(true);
		m_sortType[(int)obj].onButton.SetActive(false);

		// The current sort type gets a disabled button; for example, after SortHp only the Hp
		// button is disabled and the other ten are enabled.
		if (m_copyParam.sortType == type)
		{
			m_sortType[(int)obj].offButton.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			m_sortType[(int)obj].offButton.GetComponent<UIButton>().isEnabled = true;
		}
	}

	private void SetVisibleSortAll()
	{
		// Sets all eleven sort buttons. The call order does not matter, since each one is set from
		// sortType alone.
		SetVisibleSort(SortType.Rarity, UnitSort.SortType.Rarity);
		SetVisibleSort(SortType.Cost, UnitSort.SortType.Cost);
		SetVisibleSort(SortType.Attribute, UnitSort.SortType.Attribute);
		SetVisibleSort(SortType.Level, UnitSort.SortType.Level);
		SetVisibleSort(SortType.Hp, UnitSort.SortType.Hp);
		SetVisibleSort(SortType.Recover, UnitSort.SortType.Recover);
		SetVisibleSort(SortType.Attack, UnitSort.SortType.Attack);
		SetVisibleSort(SortType.Defense, UnitSort.SortType.Defense);
		SetVisibleSort(SortType.GrantExp, UnitSort.SortType.GrantExp);
		SetVisibleSort(SortType.Get, UnitSort.SortType.Get);
		SetVisibleSort(SortType.AttackType, UnitSort.SortType.AttackType);
	}

	private void SetVisibleSortOrder()
	{
		// The current order's button is disabled and the other one enabled, so Asc leaves only the
		// OrderDesk button pressable.
		if (m_copyParam.sortOrder == Utility.SortOrder.Asc)
		{
			m_orderAskButton.isEnabled = false;
			m_orderDeskButton.isEnabled = true;
		}
		else
		{
			m_orderAskButton.isEnabled = true;
			m_orderDeskButton.isEnabled = false;
		}
	}

	private void SetVisibleDecide()
	{
		// Decide is disabled when either mask is zero, that is, when no attack type or no species
		// is selected; both masks need at least one bit.
		if (m_copyParam.filter.attackTypeFilter == 0 || m_copyParam.filter.speciesFilter == 0) {
			m_decideButton.isEnabled = false;
		} else {
			m_decideButton.isEnabled = true;
		}
	}

	private void SetNextInvisible(GameObject o)
	{
		// Always adds to slot 0; the object stays active until UpdateNextInvisible has moved it to
		// the last slot.
		m_nextInvisible [0].Add (o);
	}

	private void UpdateNextInvisible()
	{
		// Takes the last slot, hides and empties its objects, shifts the other slots one place
		// toward the end and reuses the emptied list as slot 0. With two slots, an object queued
		// now is moved on the next call and hidden on the call after that; for example, an object
		// queued in Setup is moved by Setup's own call and hidden by the first _update.
		List<GameObject> invisible = m_nextInvisible [m_nextInvisible.Length - 1];

		if (invisible.Count > 0) {
			for (int i = 0; i < invisible.Count; ++i) {
				invisible [i].SetActive (false);
			}

			invisible.Clear ();
		}

		for (int i = m_nextInvisible.Length - 1; i > 0; --i) {
			m_nextInvisible [i] = m_nextInvisible [i - 1];
		}

		m_nextInvisible [0] = invisible;
	}

	//========
	private UnitSort.SortParam			m_originalSortParam;
	/// <summary>
	/// m_originalSortParam is the parameter given to the constructor, and m_copyParam is the
	/// working copy that every button edits.
	/// </summary>
	private UnitSort.SortParam			m_copyParam;

	private SortDialogManageObject		m_manageObj;

	/// <summary>
	/// Set by SetEnd and read by owners through messageCallback.
	/// </summary>
	private bool						m_end;
	private bool						m_change;

	/// <summary>
	/// Each array is indexed by the matching private enum and sized by that enum's Max.
	/// </summary>
	private ButtonData[]				m_attackTypeFilter = new ButtonData[(int)AttackTypeFilter.Max];
	private ButtonData[]				m_speciesFilter	= new ButtonData[(int)SpeciesFilter.Max];
	private ButtonData[]				m_sortType	    = new ButtonData[(int)SortType.Max];

	// 「表示前にデータが決まらず、画面が遷移する直前について」
	// 仕様上チェックする必要のあるデータが非表示になる場合が出てくる.
	// なので、次のフレームの前に非表示オブジェクトを入れておき、
	// updateの最後で非表示にする.
	private List<GameObject>[]			m_nextInvisible =
		{ new List<GameObject>(), new List<GameObject>() };

	// 決定・昇降ボタン.
	private UIButton					m_decideButton;
	/// <summary>
	/// UIButtons whose isEnabled shows the current state: Decide is set by SetVisibleDecide, and
	/// the order pair by SetVisibleSortOrder.
	/// </summary>
	private UIButton					m_orderAskButton;
	private UIButton					m_orderDeskButton;

	/// <summary>
	/// Animation of the tonedown object behind the dialog, faded in by initialize and out by
	/// SetEnd.
	/// </summary>
	private Animation					m_toneDown;
}
