/*
 * Shows one newly obtained character over the result screen. It finds the unit record by sequence
 * id and loads the full-body texture and two effects. It then fades in with the art, the sparkle
 * and magic-circle effects, the talk text, a voice and a rarity jingle, and finally hands off to
 * the my-page character info view. update() drives all of this through the eStep state machine one
 * frame at a time; sendButtonMessage() only records a touch during Wait, and update() acts on it.
 * Loaded resources and created effects are recorded so release() can free them all.
 * setPlateBottomEnable has to be called before InInit runs for the bottom plate to appear.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectResultRewardCharaInfo : Base2DObject {
	/// <summary>
	/// Indexes into szUiObjectName and the managed objects set up from it; Max sizes the name
	/// array, so each entry here needs a name at the same position.
	/// </summary>
	private enum EUiObject {
		Root,
		CharaTalkWindow,
		CharaTalkText,
		CharaRareRoot,
		CharaRare01,
		CharaRare02,
		CharaRare03,
		CharaRare04,
		CharaTexture,
		PlateTop,
		PlateBottom,
		ScreenButton,
		Max,
	}
	private static readonly string[] szUiObjectName = new string[(int)EUiObject.Max] {
		"chara_shoukai",
		"chara_shoukai_fukidasi",
		"chara_shoukai_fukidasi_text",
		"chara_shoukai_font",
		"chara_rare3",
		"chara_rare4",
		"chara_rare5",
		"chara_rare6",
		"chara_shoukai_texture",
		"chara_shoukai_up",
		"chara_shoukai_down",
		"chara_shoukai_clear_Button",
	};
	
	/// <summary>
	/// Local id the screen-touch button reports to sendButtonMessage.
	/// </summary>
	private enum eButtonLocalId {
		TouchScreen = 3,
	}
	
	/// <summary>
	/// Steps handled by update(); each case either waits on a condition and breaks, or sets the
	/// next step_.
	/// </summary>
	private enum eStep {
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		InfoStartWait,
		Info,
		OutInit,
		Out,
		End,
	}
	
	private enum eSelectButton {
		None = 0,
		TouchScreen,
	}
	
	private eStep step_ = eStep.LoadInit;
	private eSelectButton selectButton_ = eSelectButton.None;
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
	private int imageNo_;
	private int rarity_;
	private long unitSeqId_;
	/// <summary>
	/// Matching unit record found in initialize(), passed on when the character info view is
	/// requested.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SUnit sunit_;
	private uint texId_ = 0;
	/// <summary>
	/// Frame countdown between requesting the info view and hiding this screen; set to 10 in Wait.
	/// </summary>
	private int charaInfoStartWait_;
	/// <summary>
	/// Master id of the shown unit, used for the talk word and voice lookups; stays 0 when no unit
	/// matches unitSeqId_.
	/// </summary>
	private ulong unitId_;
	private uint effKiraId_;
	private uint effMagicCircleId_;
	/// <summary>
	/// Gates showing and animating the bottom plate; false from the constructor until
	/// setPlateBottomEnable changes it.
	/// </summary>
	private bool plateBottomEnable_;
	private UISprite bgSprite_;
	/// <summary>
	/// Handle of the greeting voice, polled in Wait to see whether it is still playing.
	/// </summary>
	private uint voiceHandle_;
	/// <summary>
	/// Effect resource types loaded through requestLoadEffect; the list below holds instances from
	/// createEffect. releaseEffect empties both.
	/// </summary>
	private List<uint> effectResourceList_ = new List<uint>();
	private List<uint> effectObjectList_ = new List<uint>();
	
	public objectResultRewardCharaInfo(int imageNo, int rarity, long unit_seq_id) {
		imageNo_ = imageNo;
		rarity_ = rarity;
		unitSeqId_ = unit_seq_id;
		plateBottomEnable_ = false;
	}

	public override void initialize() {
		base.initialize();
		
		setupManageObjects(szUiObjectName);
		setActiveFlag(true);
		// Hides every child under the root so nothing shows until InInit calls
		// setActiveDefaultScreen(true).
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Root), false);
		
		selectButton_ = eSelectButton.None;
		
		List<INetReqMypages_getAsyncMypageData.SUnit> unitList = sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList) as List<INetReqMypages_getAsyncMypageData.SUnit>;
		unitId_ = 0;
		// The loop does not break, so if several units share the sequence id, the last one in the
		// list wins.
		foreach(INetReqMypages_getAsyncMypageData.SUnit unit in unitList) {
			if(unit.unit_seq_id == unitSeqId_) {
				unitId_ = unit.unit_id;
				sunit_ = unit;
			}
		}

		// The my-page background sprite is swapped to a rare backdrop at InInit and back to the
		// base one at the end of InfoStartWait.
		GameObject uiRoot = ResourceManager.getLoadedGameObject("UI_03_mypage");
		GameObject uiBg = Utility.getGameObject(uiRoot, "UI_03_bg");
		bgSprite_ = uiBg.GetComponent<UISprite>();

		step_ = eStep.LoadInit;
	}
	
	public override void _initialize() {
		base._initialize();
	}

	public override void update() {
		base.update();

		switch(step_) {
			case eStep.LoadInit:
				// Requests the full-size image for imageNo_; keeping the id in the container lets
				// release() free it.
				texId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng, imageNo_),
				                                                              EResourceDataType.TEXTURE,
				                                                              EResourceLocation.OVER_RIDE));
				requestLoadEffect((uint)EEffectResource.EffectKirakira);
				requestLoadEffect((uint)EEffectResource.EffectMagicCircle);
				step_ = eStep.Load;
				break;
			case eStep.Load:
				// Waits for the preceding fade-out, the texture and both effects, checked in that
				// order each frame.
				if(GameManager.isFadeOutEnd() == false)
					break;
				if(ResourceManager.isLoaded(texId_) == false)
					break;
				if(isLoadedEffect() == false)
					break;
				
				getManageGameObject((int)EUiObject.CharaTexture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(texId_);
				step_ = eStep.InInit;
				break;
			case eStep.InInit:
				setActiveDefaultScreen(true);

				playAnimationPlateTopIn();
				playAnimationPlateBottomIn();

				// Effects sit at the texture's horizontal centre and at its lower edge: local y
				// minus half its height, so y 40 with height 600 gives y -260.
				Vector3 gachaCharaPos = getManageGameObject((int)EUiObject.CharaTexture).transform.localPosition;
				gachaCharaPos.y -= Utility.getHeight(getManageGameObject((int)EUiObject.CharaTexture)) * 0.5f;

				effKiraId_ = createEffect((uint)EEffectResource.EffectKirakira);
				playEffect(effKiraId_);
				setPositionEffect(effKiraId_, gachaCharaPos.x, gachaCharaPos.y);
				
				effMagicCircleId_ = createEffect((uint)EEffectResource.EffectMagicCircle);
				playEffect(effMagicCircleId_);
				setPositionEffect(effMagicCircleId_, gachaCharaPos.x, gachaCharaPos.y);

				setCharaTalkText(GameManager.getUnitMasterGetWord(unitId_));

				bgSprite_.spriteName = "rare-get_bg";
				GameManager.requestFadeIn();
				step_ = eStep.In;
				break;
			case eStep.In:
				// The voice starts only after fade-in ends; it is skipped when there is no sound
				// manager or no voice entry for the unit.
				if(GameManager.isFadeInEnd() == false)
					break;

				SoundManager soundManager = SystemManager.getSoundManager();
				if( soundManager != null ){
					MessageData.UnitVoiceMaster unitVoice = GameManager.getUnitVoiceMaster(unitId_);
					if( unitVoice != null ){
						voiceHandle_ = soundManager.PlayVoice(unitVoice.unit_general);
					}
				}

				GameManager.resetFadeColor();
				step_ = eStep.WaitInit;
				break;
			case eStep.WaitInit:
				playAnimationRare(rarity_);

				// Rarity 3 or lower plays the level-0 jingle, 4 the level-1 jingle, and anything
				// above 4 the level-2 jingle.
				if( rarity_ <= 3 ){
					GameManager.playJingle( GameManager.eJingleType.JingleType_SuccessLevel0 );
				}else if(rarity_ == 4 ){
					GameManager.playJingle( GameManager.eJingleType.JingleType_SuccessLevel1 );
				}else{
					GameManager.playJingle( GameManager.eJingleType.JingleType_SuccessLevel2 );
				}

				step_ = eStep.Wait;
				break;
			case eStep.Wait:
				// When isFirstPlayClear() is false, the screen moves on by itself once the voice
				// stops or there is no sound manager; otherwise it waits for the touch recorded by
				// sendButtonMessage.
				if(GameManager.isFirstPlayClear() == false) {
					//自動遷移待ち
					SoundManager soundIngameManager = SystemManager.getSoundManager();
					if( soundIngameManager == null || soundIngameManager.IsPlayVoice( voiceHandle_ ) == false ){
						// Requests the character info view for sunit_ with an empty equipment
						// list.
						INetReqMypages_getAsyncMypageData.SEquip[] equipList = new INetReqMypages_getAsyncMypageData.SEquip[0];
						sendMessageScreen((object)screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(sunit_, equipList, false, false));
						charaInfoStartWait_ = 10 ;
						step_ = eStep.InfoStartWait;
					}
				} else {
					if(selectButton_ == eSelectButton.TouchScreen) {
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

						INetReqMypages_getAsyncMypageData.SEquip[] equipList = new INetReqMypages_getAsyncMypageData.SEquip[0];
						sendMessageScreen((object)screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(sunit_, equipList, false, false));
						charaInfoStartWait_ = 10 ;
						step_ = eStep.InfoStartWait;
					}
				}
				break;
			case eStep.InfoStartWait:
				// Counts down one per update; starting from 10, the default screen is hidden on
				// the eleventh update after the request.
				if(charaInfoStartWait_ > 0)
				{
					charaInfoStartWait_--;
				}
				else
				{
					setActiveDefaultScreen(false);
					stopEffect(effKiraId_);
					stopEffect(effMagicCircleId_);

					bgSprite_.spriteName = "base_bg";
					step_ = eStep.Info;
				}
				break;
			case eStep.Info:
				// Stays here while the my-page screen reports 1 for IsInfoCharacter; any other
				// value tells the parent this step is done.
				if((int)sendMessageScreen((object)screenMyPage.eReceiveMessage.IsInfoCharacter) == 1)
					break;
					
				sendMessageParent((object)objectResultRewardChara.eReceiveMessage.EndResultRewardCharaInfo);
				step_ = eStep.End;
				break;
			case eStep.OutInit:
				GameManager.requestFadeOut();
				step_ = eStep.Out;
				break;
			case eStep.Out:
				if(GameManager.isFadeOutEnd() == false)
					break;
					
				step_ = eStep.End;
				break;
			case eStep.End:
				// Deactivates this object on every update once End is reached.
				setActiveFlag(false);
				break;
		}
	}
	
	public override void prepareDraw() {
		base.prepareDraw();
	}
	
	public override void prepareProg() {
		base.prepareProg();
	}
	
	public override bool dead() {
		return base.dead();
	}
	
	/// <summary>
	/// Deactivates first, then frees the texture and the effects before the base release.
	/// </summary>
	public override void release() {
		setActiveFlag(false);
		resourceIdContainer_.ReleaseResourceAll();
		releaseEffect();
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam) {
		// Input is recorded only during Wait; a screen touch with local id 3 and a completed
		// message window both count as TouchScreen. The base handler runs in every case.
		if(step_ == eStep.Wait) {
			switch((InputReceiveParam.eId)pParam.iId_) {
				case InputReceiveParam.eId.Screen:
					switch((eButtonLocalId)pParam.iLocalId_) {
						case eButtonLocalId.TouchScreen:
							selectButton_ = eSelectButton.TouchScreen;
							break;
					}
					break;
				case InputReceiveParam.eId.MessageWindow:
					switch(pParam.iLocalId_) {
						case (int)ScreenMessageWindow.eButtonLocalId.CompleteMessage:
							selectButton_ = eSelectButton.TouchScreen;
							break;
					}
					break;
			}
		}
		
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Shows or hides the root, texture, top plate, talk window and screen button, and the bottom
	/// plate only when enabled. Plate animations are stopped on both calls, which is why InInit
	/// plays them after calling this.
	/// </summary>
	private void setActiveDefaultScreen(bool flag) {
		getManageGameObject((int)EUiObject.Root).SetActive(flag);
		getManageGameObject((int)EUiObject.CharaTexture).SetActive(flag);
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject((int)EUiObject.PlateTop), flag );
		if(plateBottomEnable_) {
			Utility.setActiveFlagGameObjectInChildren( getManageGameObject((int)EUiObject.PlateBottom), flag );
		}
		stopAnimationPlateTop();
		stopAnimationPlateBottom();
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject((int)EUiObject.CharaTalkWindow), flag );
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject((int)EUiObject.ScreenButton), flag );
	}

	private void playAnimationPlateTopIn() {
		getManageGameObject((int)EUiObject.PlateTop).animation.Play("ui_03_result_plate_in_02");
	}

	private void stopAnimationPlateTop() {
		getManageGameObject((int)EUiObject.PlateTop).animation.Stop();
	}
	
	private void playAnimationPlateBottomIn() {
		if(plateBottomEnable_) {
			getManageGameObject((int)EUiObject.PlateBottom).animation.Play("ui_03_result_plate_in_01");
		}
	}

	private void stopAnimationPlateBottom() {
		if(plateBottomEnable_) {
			getManageGameObject((int)EUiObject.PlateBottom).animation.Stop();
		}
	}

	public void setCharaTalkText(string text) {
		getManageGameObject((int)EUiObject.CharaTalkText).GetComponent<UILabel>().text = text;
	}

	public void playAnimationRare(int rare) {
		// Rarity r selects table entry r - 3: 3 picks CharaRare01 with its font animation, and 4
		// to 6 pick the rare4 to rare6 objects. The children of every other entry are hidden.
		int[] R_NUM_TBL = {(int)EUiObject.CharaRare01, (int)EUiObject.CharaRare02, (int)EUiObject.CharaRare03, (int)EUiObject.CharaRare04};
		string[] R_NAME_TBL = { "ui_03_chara_shoukai_font_01", "ui_03_rare4", "ui_03_rare5", "ui_03_rare6" };

		// The rarity root is active for 1 to 6; for 1 and 2 no entry matches r - 3, so the root
		// shows with all entries hidden.
		if (1 <= rare && rare <= 6)
		{
			getManageGameObject((int)EUiObject.CharaRareRoot).SetActive(true);
		}
		else
		{
			getManageGameObject((int)EUiObject.CharaRareRoot).SetActive(false);
		}

		for (int i = 0; i < (R_NUM_TBL.Length); i ++)
		{
			if (i == rare - 3)
			{
				Utility.setActiveFlagGameObjectInChildren(getManageGameObject(R_NUM_TBL[i]), true);
				getManageGameObject(R_NUM_TBL[i]).animation.Play(R_NAME_TBL[i]);
			}
			else
			{
				Utility.setActiveFlagGameObjectInChildren(getManageGameObject(R_NUM_TBL[i]), false);
			}
		}

		return;
	}

	/// <summary>
	/// Starts loading an effect resource and records it so isLoadedEffect can poll it and
	/// releaseEffect can close it.
	/// </summary>
	public void requestLoadEffect(uint effectResource) {
		SystemManager.getEffectManager().Load((EEffectResource)effectResource);
		effectResourceList_.Add(effectResource);
	}

	/// <summary>
	/// True only when each recorded resource reports loaded; an empty list counts as loaded.
	/// </summary>
	public bool isLoadedEffect() {
		if(effectResourceList_ != null) {
			foreach(uint effectResource in effectResourceList_) {
				if(SystemManager.getEffectManager().isLoaded((EEffectResource)effectResource) == false) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Deletes effect instances before closing their resources, then empties both lists so a
	/// repeated call makes no effect-manager calls.
	/// </summary>
	private void releaseEffect() {
		if(effectObjectList_ != null) {
			foreach(uint effectObject in effectObjectList_) {
				SystemManager.getEffectManager().Delete(effectObject);
			}
			effectObjectList_.Clear();
		}
		if(effectResourceList_ != null) {
			foreach(uint effectResource in effectResourceList_) {
				SystemManager.getEffectManager().Close((EEffectResource)effectResource);
			}
			effectResourceList_.Clear();
		}
	}

	/// <summary>
	/// Creates the effect under the Effect child of the loaded MyPage3dRoot object with color value
	/// 19, and records the id for releaseEffect.
	/// </summary>
	public uint createEffect(uint effectType) {
		int color = 19;
		if (color != 0) {
			GameObject my3dRoot = ResourceManager.getLoadedGameObject("MyPage3dRoot");
			uint effectId = SystemManager.getEffectManager().Create((EEffectResource)effectType, color, Utility.getGameObject(my3dRoot, "Effect"));
			effectObjectList_.Add(effectId);
			return effectId;
		}
		return 0;
	}

	public void playEffect(uint effectId) {
		SystemManager.getEffectManager().Play(effectId);
	}

	public void stopEffect(uint effectId) {
		SystemManager.getEffectManager().Stop(effectId);
	}

	public void setPositionEffect(uint effectId, float x, float y) {
		// Z is fixed at 1; only x and y come from the caller.
		SystemManager.getEffectManager().setPosition(effectId, new Vector3(x, y, 1.0f));
	}

	public void setPlateBottomEnable(bool flag) {
		plateBottomEnable_ = flag;
	}
}
