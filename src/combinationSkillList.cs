/*
 * Builds a scrollable list of one unit's combination skills and opens a detail dialog when an
 * entry is tapped. initialize asks the owning screen, through messages, which skill ids are
 * unlocked and what the highest ranks are per voice category. It filters the master list with
 * those replies and clones a template button for each entry left, storing the entry's index as the
 * button value. sendButtonMessage records a press only during the Wait step, and the update step
 * machine acts on it on a later frame. That next step either builds the dialog or requests this
 * object's removal, and release hides the window and destroys the clones.
 */
#define USE_STATISTICS

using UnityEngine;
using static MessageData;
using System.Collections.Generic;

public class combinationSkillList : BaseObject
{
	//ボタンのローカルＩＤ
	private enum eButtonLocalId
	{
		/// <summary>
		/// None means no press is pending; WaitInit resets to it whenever the list becomes idle
		/// again.
		/// </summary>
		None = 0,
		Close = 78,
		/// <summary>
		/// Follows Close, so it is 79; every list entry shares this id and is told apart by the
		/// user value set in initialize.
		/// </summary>
		Button,
	}

	private enum eStep
	{
		WaitInit = 0,
		Wait,
		DialogInit,
		Dialog,
		EndInit,
		End,
	}

	private ulong unitId_;

	/// <summary>
	/// Holds only entries that passed both filters in initialize; button i, its user value and
	/// selectIndex_ all refer to positions in this list.
	/// </summary>
	private List<UnitCombinationCategoryMaster> combiList_ = null;
	/// <summary>
	/// Keyed by voice category; update reads element 0 and element 1 of each array and compares
	/// them against 5.
	/// </summary>
	private Dictionary<uint, /*rank, voice*/int[]> unitVoiceCategoryMaxRank_ = null;

	private GameObject rootObj_ = null;
	private GameObject windowObj_ = null;
	private UIScrollView scrollView_ = null;
	private UIGrid grid_ = null;
	private GameObject buttonBase_ = null;
	private List<GameObject> buttonList_ = null;

	private eButtonLocalId selectButton_;
	private int selectIndex_;
	private eStep step_;

	private CommonDialog.Mediator mediator_;

	public combinationSkillList( ulong unitId )
	{
		unitId_ = unitId;
	}

	public override void initialize()
	{
		// 現在のユニットのユニットカテゴリIDを使用して、コンビスキルリストを生成する
		UnitMaster master = GameManager.getUnitMaster( unitId_ );

		// 編成できるスキルを調べる
		HashSet<uint> slotOk = sendMessageScreen( screenMyPage.eReceiveMessage.GetCombinationList ) as HashSet<uint>;
		// A null reply yields an empty list, so no buttons are built but the window still opens.
		if( slotOk == null )
		{
			// 全てのスキルが閉じている場合
			combiList_ = new List<UnitCombinationCategoryMaster>();
		}
		else
		{
			// コンビスキルを調べる
			List<UnitCombinationCategoryMaster> voice = GameManager.getUnitCombinationCategoryMaster( master.voice_category );
			combiList_ = ( List<UnitCombinationCategoryMaster> )Utility.objectClone( voice );

			// 転生数が足りないものを除く
			HashSet<uint> categoryMax = new HashSet<uint>();
			// The unit's own category is queried as well, since every dialog reads its ranks
			// beside the partner's.
			categoryMax.Add( master.voice_category );
			// Walks backwards so RemoveAt does not shift entries not yet visited.
			for( int i=combiList_.Count-1; i>=0; --i )
			{
				UnitCombinationCategoryMaster comb = combiList_[i];
				// An entry is kept only when its skill id is in the unlocked set, and its partner
				// category is then added to the rank query.
				if( slotOk.Contains( comb.combination_skill_id ) == true )
				{
					// コンビスキルが解放されていれば転生数を調べる
					categoryMax.Add( comb.target_unit_voice_category );
				}
				else
				{
					// なければ表示しない
					combiList_.RemoveAt( i );
				}
			}
			// 転生数を問い合わせる
			unitVoiceCategoryMaxRank_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetPossessionVoiceCategoryMaxRank , categoryMax ) as Dictionary<uint, int[]>;
			// 自分の該当ボイスなし？
			if( unitVoiceCategoryMaxRank_.ContainsKey( master.voice_category ) == false )
			{
				// どのスキルもメッセージが見れなければ生成しない
				combiList_.Clear();
			}
			else
			{
				// 転生数が足りないものを除く
				for( int i=combiList_.Count-1; i>=0; --i )
				{
					UnitCombinationCategoryMaster comb = combiList_[i];
					// Partners with no rank in the reply are dropped, so the lookups by partner
					// category in update find their key.
					if( unitVoiceCategoryMaxRank_.ContainsKey( comb.target_unit_voice_category ) == false )
					{
						combiList_.RemoveAt( i );
					}
				}
			}
		}

		// シーンが読み込めてなければ落ちるから、落ちないように生成しておく？
		GameObject baseParent = ResourceManager.getLoadedGameObject( "UI_03_mypage" );
		rootObj_ = GetChild( baseParent, "UI_03_unisonlist" );
		windowObj_ = GetChild( rootObj_, "Camera", "Anchor", "unison_list_window" );
		UILabel titleLabel = GetChild<UILabel>( windowObj_, "unison_label" );
		titleLabel.text = GetMessage( mypageMessage.ELabels.COMBINATION_LIST_TITLE );
		UILabel buttonLabelClose = GetChild<UILabel>( windowObj_, "list_close_button", "list_close_button_bg", "close_label" );
		buttonLabelClose.text = GetMessage( mypageMessage.ELabels.COMBINATION_LIST_BACK );
		UILabel charaLabel = GetChild<UILabel>( windowObj_, "unison_label_chara_name" );
		charaLabel.text = GetUnitCategoryName( master.voice_category );
		scrollView_ = GetChild<UIScrollView>(windowObj_, "degree_my_list_Scroll View" );
		grid_ = GetChild<UIGrid>( scrollView_, "degree_grid" );
		buttonBase_ = GetChild( scrollView_, "degree_parent" );
		// The focus object is removed from the template before cloning, so no clone carries it.
		GameObject logo = GetChild( buttonBase_, "degree_select_button", "degree_select_focus" );
		if( logo )
		{
			GameObject.Destroy( logo );
		}	
		buttonList_ = new List<GameObject>( combiList_.Count );
		Vector3 cpLocalPosition = grid_.transform.localPosition;
		for( int i=0; i<combiList_.Count; ++i )
		{
			GameObject clone = Utility.cloneGameObject( buttonBase_, buttonBase_.name + i, true );
			clone.transform.localPosition = cpLocalPosition;
			UIButtonMessage button = GetChild<UIButtonMessage>( clone, "degree_select_button" );
			// This index returns as iUserValue_ in sendButtonMessage and becomes selectIndex_.
			button.SetValue( i );
			UILabel skillLabel = GetChild<UILabel>( button, "unison_button_bg", "unison_name_select" );
			skillLabel.text = combiList_[ i ].combination_master.skill_name;
			UILabel charaLabel2 = GetChild<UILabel>( button, "unison_button_bg", "unison_name_chara" );
			charaLabel2.text = GetUnitCategoryName( combiList_[ i ].target_unit_voice_category );

			buttonList_.Add( clone );
			// Each clone sits one cell height below the previous one, starting at the grid's
			// position; with cellHeight 100 and a grid y of 0, clones land at 0, -100, -200.
			cpLocalPosition.y -= grid_.cellHeight;
		}
		// The template is hidden after cloning so that only the clones show.
		buttonBase_.SetActive( false );

		rootObj_.SetActive( true );
		windowObj_.SetActive( true );

		scrollView_.ResetScroll();

		step_ = eStep.WaitInit;
	}

	private static string GetUnitCategoryName( uint category )
	{
		return SystemManager.getMessageManager().getMessageCode( EResourceMessage.UNIT_CATEGORY_NAME, category );
	}

	private static GameObject GetChild( GameObject parent, params string[] path )
	{
		return Utility.findChildObjectPath( parent, path );
	}

	private static GameObject GetChild( Component parent, params string[] path )
	{
		return GetChild( parent.gameObject, path );
	}

	private static T GetChild<T>( GameObject parent, params string[] path ) where T : Component
	{
		return GetChild( parent, path ).GetComponent<T>();
	}

	private static T GetChild<T>( Component parent, params string[] path ) where T : Component
	{
		return GetChild( parent.gameObject, path ).GetComponent<T>();
	}

	private static string GetMessage( mypageMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, ( int )label );
	}

	public override void update()
	{
		// スキル名をタッチすると、説明ダイアログを表示する
		switch( step_ )
		{
		case eStep.WaitInit:
			// Clears the press that led here, so Wait does not reopen the dialog or close on the
			// next frame.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;

		case eStep.Wait:
			if( selectButton_ != eButtonLocalId.None )
			{
				switch( selectButton_ )
				{
				case eButtonLocalId.Close:
					step_ = eStep.EndInit;
					break;

				case eButtonLocalId.Button:
					step_ = eStep.DialogInit;
					break;
				}
			}
			break;

		case eStep.DialogInit:
			CommonDialog dlg = new CommonDialog();
			mediator_ = dlg.getMediator();
			addObject( dlg, string.Empty );
			UnitMaster master = GameManager.getUnitMaster( unitId_ );
			uint targetCategory = master.voice_category;
			uint combiCategory = combiList_[selectIndex_].target_unit_voice_category;
			bool isNot = false;
			// An empty special description outranks every rank check when the message is chosen.
			if( combiList_[ selectIndex_ ].combination_master.skill_sp_description == string.Empty )
			{
				isNot = true;
			}
			bool combiClose = false;
			// The normal case counts as closed if either side's element 0 is below 5; e.g. own
			// [4,9] with partner [7,9] gives combiClose true.
			if( ( unitVoiceCategoryMaxRank_[ targetCategory ][ 0 ] < 5 ) ||
					( unitVoiceCategoryMaxRank_[ combiCategory ][ 0 ] < 5 ) )
			{
				combiClose = true;
			}
			bool spClose = false;
			// The special case opens only when both sides' element 1 reaches 5; e.g. own [5,5]
			// with partner [6,4] gives spClose false, so the SP_CLOSE message is shown.
			if( ( unitVoiceCategoryMaxRank_[ targetCategory ][ 1 ] >= 5 ) &&
					( unitVoiceCategoryMaxRank_[ combiCategory ][ 1 ] >= 5 ) )
			{
				spClose = true;
			}

			string message = string.Empty;
			if( isNot == true )
			{
				message = GetMessage( mypageMessage.ELabels.COMBINATION_DETAIL_NOT_SP );
			}
			else if( combiClose == true )
			{
				message = GetMessage( mypageMessage.ELabels.COMBINATION_DETAIL_NORMAL_CLOSE );
			}
			else if( spClose == false )
			{
				message = GetMessage( mypageMessage.ELabels.COMBINATION_DETAIL_SP_CLOSE );
			}
			else
			{
				message = GetMessage( mypageMessage.ELabels.COMBINATION_DETAIL_SP_OPEN );
			}
			// Placeholders 0 to 4 receive the skill name, description, special description, this
			// unit's category name and the partner's category name.
			message = string.Format( message,
					combiList_[ selectIndex_ ].combination_master.skill_name,
					combiList_[ selectIndex_ ].combination_master.skill_description,
					combiList_[ selectIndex_ ].combination_master.skill_sp_description,
					GetUnitCategoryName( targetCategory ),
					GetUnitCategoryName( combiCategory ) );
			mediator_.setupDialog( CommonDialog.GetAutoSize( message ), message,
					false, false, GetMessage( mypageMessage.ELabels.COMBINATION_DETAIL_BACK ) );
			mediator_.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			mediator_.setBackButton( 0 );
			step_ = eStep.Dialog;
			break;

		case eStep.Dialog:
			// Stays in Dialog each frame until the mediator reports a fixed result, then WaitInit
			// clears the press.
			if( mediator_.resultFix == false )
			{
				break;
			}
			step_ = eStep.WaitInit;
			break;

		case eStep.EndInit:
			requestDead();
			step_ = eStep.EndInit;
			break;

		case eStep.End:
			break;
		}
	}

	public override void release()
	{
		if( rootObj_ != null )
		{
			rootObj_.SetActive( false );
		}
		if( buttonList_ != null )
		{
			// Destroys the clones made in initialize; the template itself is only hidden, not
			// destroyed.
			for( int i=0; i<combiList_.Count; ++i )
			{
				GameObject.Destroy( buttonList_[i]  );
			}
		}
	}

	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Input outside Wait goes to the base class, so presses while a dialog is open are not
		// recorded here.
		if( step_ == eStep.Wait )
		{
			if( pParam.iId_ == 3 )
			{
				// ボタン
				switch( ( eButtonLocalId )pParam.iLocalId_ )
				{
				case eButtonLocalId.Close:
					// ダイアログ閉じる
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eButtonLocalId.Close;
					return true;

				case eButtonLocalId.Button:
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					selectButton_ = eButtonLocalId.Button;
					// The index stored on the button in initialize selects which combiList_ entry
					// the dialog describes.
					selectIndex_ = pParam.iUserValue_;
					return true;
				}
			}
			else if( pParam.iId_ == 1 )
			{
				// 左上ボタン
				switch( ( eButtonSystemLocalId )pParam.iLocalId_ )
				{
				// The system back button is handled the same way as the list's own close button.
				case eButtonSystemLocalId.Back:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eButtonLocalId.Close;
					return true;
				}
			}
		}
		return base.sendButtonMessage( pParam );
	}
}
