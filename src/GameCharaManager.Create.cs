public partial class GameCharaManager : GameManagerBase
{
	/// <summary>
	/// Builds one party slot from the server battle unit and appends it to the side's list. When a
	/// model is needed it constructs the character, or reuses the existing player object if
	/// playerChange is set. It then builds an anchor/root/model hierarchy under m_charaTop,
	/// attaches weapons and effects, and tints the shadow. Because each call appends, the order of
	/// the caller's calls decides list indices, and ChangePlayer later reads the list by (int) id.
	/// </summary>
	private void AddChara(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, int battleNo, bool playerChange = false)
	{
		INetReqQuests_decideQuest.SBattleUnit	responceUnit;

		// Party creation passes -1 as battleNo and CreateEnemy passes the battle number. A null
		// unit means no model is built, and unitData stays null.
		responceUnit = Game.Utility.s_gameScreen.GetResponceUnit(partySide, partyCharaId, battleNo);

		MessageData.UnitModelDataMaster								unitData = null;
		// unitData is read only inside the model branch, which requires a non-null responceUnit,
		// so the null default is not dereferenced through this path.
		if (responceUnit != null)
			unitData = GameManager.getUnitModelDataMaster(responceUnit.model_unit_id);

		bool													bCreateObject = false;
		GameCharaBase											chara = null;

		// 모델 생성 포함
		if (responceUnit != null)
		{
			// 전투중이라면 p5,4,3,2,1 생성
			if (partySide == Common.GlobalWork.PartySideType.Player && Common.GlobalWork.m_battleNowFlag > 0)
			{
				// During battle the player check uses the slot's current standing location rather
				// than its id. A character swapped into an active position gets a model, and a
				// benched one does not. The int cast compares enum order, so every location at or
				// before Member5 counts as active.
				if ((int) GetCharaLocation(partySide, partyCharaId) <= (int) Common.GlobalWork.PartyCharaID.Member5)
					bCreateObject = true;
			}
			// 전투중이 아니라면 member5,4,3,2,1 생성
			else if ((partyCharaId <= Common.GlobalWork.PartyCharaID.Member5) || (playerChange == true))
				bCreateObject = true;
		}

		// When bCreateObject is false, the else branch further down builds a character object with
		// no model. That keeps one list entry per slot.
		if (bCreateObject == true)
		{
			// A swap reuses the object already stored for partyCharaId, so no new character data
			// is created and nothing is appended at the end.
			if (playerChange == false)
			{
				// 타입
				if (partySide == Common.GlobalWork.PartySideType.Player)
				{
					GamePlayerBase											player;

					// The second constructor argument mirrors bCreateObject: true here, false in
					// the modelless branch below.
					player = new GamePlayerBase(partyCharaId, true);
					player.Init();

					chara = player;
				}
				else
				{
					GameEnemyBase											enemy;

					enemy = new GameEnemyBase(partyCharaId, true);
					enemy.Init();

					chara = enemy;

					// 적 정보 표시
					if (					 Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal
						||					 Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid )
					{
						GameCharaStatus.ParamData							param;

						param = enemy.GetCharaParam();

						INetReqQuests_decideQuest.SEnemyUnit				responceEnemyUnit;

						responceEnemyUnit = param.GetResponceEnemyUnit();

						// The drop rates default to 0 and stay 0 when the displayed amount is 0.
						// This guard avoids a division by zero.
						param.lv							= (int) responceEnemyUnit.lv;

						param.dropMoneyNumVal				= responceEnemyUnit.disp_drop_money;
						param.dropHawkNumVal				= responceEnemyUnit.disp_drop_hawk_soul;

						param.dropMoneyRate					= 0;
						param.dropHawkRate					= 0;

						// The rate is the actual drop over the displayed drop. For example,
						// drop_money 300 with disp_drop_money 100 gives 3.
						if (responceEnemyUnit.disp_drop_money > 0)
							param.dropMoneyRate = responceEnemyUnit.drop_money / responceEnemyUnit.disp_drop_money;

						if (responceEnemyUnit.disp_drop_hawk_soul > 0)
							param.dropHawkRate = responceEnemyUnit.drop_hawk_soul / responceEnemyUnit.disp_drop_hawk_soul;

						param.ChangeAiNo(responceEnemyUnit.battle_ai, true);
					}
				}

				// 아레나이면 AI를 설정한다.
				if ( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena )
				{
					GameCharaStatus.ParamData							param;

					param = chara.GetCharaParam();

					INetReqQuests_decideQuest.SPartyUnit				responceParty;

					responceParty = param.GetResponcePartyUnit();

					chara.SetAiData();

					if (partySide == Common.GlobalWork.PartySideType.Player)
						param.ChangeAiNo(responceParty.battle_player_ai, true);
					else
						param.ChangeAiNo(responceParty.battle_enemy_ai, true);
				}
			}
			else
			{
				// The reused object is looked up on the Player side by id. Only ChangePlayer
				// passes playerChange, and it always uses the Player side.
				chara = GetCharaBaseObjectOrigin(Common.GlobalWork.PartySideType.Player, partyCharaId);
			}

			GameResourceManager.CharaData								charaData;

			// The resource data supplies the prefab ids for the body model and for up to two
			// weapons in each of four slots.
			charaData = m_resourceManager.GetCharaData(partySide, partyCharaId);

			// 모델 앵커 생성
			UnityEngine.GameObject										modelAnchor;

			// Names embed the side and id integers so each slot's objects can be told apart in the
			// scene. Destroying this anchor later also removes the root, the model and everything
			// attached to them.
			modelAnchor					= new UnityEngine.GameObject("CharaModelAnchor_" + (int) partySide + "_" + (int) partyCharaId);
			modelAnchor.transform.parent		= m_charaTop.transform;
			modelAnchor.transform.localPosition	= new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
			modelAnchor.transform.localRotation	= UnityEngine.Quaternion.identity;
			modelAnchor.transform.localScale	= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

			UnityEngine.GameObject										modelRoot;

			modelRoot					= new UnityEngine.GameObject("CharaModelRoot_" + (int) partySide + "_" + (int) partyCharaId);
			modelRoot.transform.parent			= modelAnchor.transform;
			modelRoot.transform.localPosition	= new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
			modelRoot.transform.localRotation	= UnityEngine.Quaternion.identity;
			modelRoot.transform.localScale		= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

			UnityEngine.GameObject										model;
			model						= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(charaData.modelId)) as UnityEngine.GameObject;
			model.transform.parent				= modelRoot.transform;
			// The start position comes from the slot's location with the move-in offset. The model
			// is therefore placed 500 to 750 units to one side of its standing spot, ready to walk
			// in.
			model.transform.localPosition		= GetCharaStartPosVector3Location(partySide, partyCharaId, true);
			model.transform.localRotation		= chara.GetCharaMotionRotQ(Common.GlobalWork.MotionID.Fw);
			// A uniform scale taken from the model master data.
			model.transform.localScale			= new UnityEngine.Vector3((float) unitData.model_scale, (float) unitData.model_scale, (float) unitData.model_scale);

			// 플레이어면
			if (partySide == Common.GlobalWork.PartySideType.Player)
			{
				// Player models get no collider, so only enemies can be tapped.
				chara.SetModelData(modelAnchor, modelRoot, model);
			}
			// 몬스터면
			else
			{
				// Ui용 콜라이더, 메시지 추가
				chara.SetModelData(modelAnchor, modelRoot, model);

				UnityEngine.BoxCollider										collider;
				UIButtonMessage												message;

				// The collider and the UIButtonMessage make each enemy model pressable. The
				// trigger flag keeps the box out of physics collisions.
				collider = model.AddComponent<UnityEngine.BoxCollider>();
				message = model.AddComponent<UIButtonMessage>();

				collider.isTrigger = true;
				collider.center = new UnityEngine.Vector3(0.0f, 0.7f, 0.0f);
				collider.size = new UnityEngine.Vector3(0.7f, 1.2f, 0.7f);

				message.uniqueId = 10;
				// The press message carries the id's integer value plus one. For example, an id
				// with value 2 sends localId 3.
				message.localId = 1 + (int) partyCharaId;
				message.trigger = UIButtonMessage.Trigger.OnPress;
			}

			// Effects are appended as each weapon is attached, so the old list is cleared first.
			chara.ClearWeaponLineEffectData();
			// There are four weapon slots: 0 left, 1 right, 2 Ex1, 3 Ex2. Each slot reads one
			// decimal digit of weapon_effect_id: right uses ones, left tens, Ex1 hundreds, Ex2
			// thousands. For 2031 that gives right 1, left 3, Ex1 0 and Ex2 2. A digit of 0 or
			// above 3 leaves Max, meaning no line effect.
			for (int i = 0; i < 4; i++)
			{
				UnityEngine.GameObject									weapon = null;
				UnityEngine.GameObject									weapon_2 = null;
				uint													weaponId;
				uint													weaponId_2;
				Common.GlobalWork.JointType								weaponType;
				Common.GlobalWork.CommonEffect							defaultEffectId = Common.GlobalWork.CommonEffect.Max;

				switch(i)
				{
				// Pairing default with case 0 gives weaponId, weaponId_2 and weaponType a value on
				// every path the compiler sees. i itself never exceeds 3.
				default:
				case 0:
					{
						weaponId = charaData.weaponLId;
						weaponId_2 = charaData.weaponLId_2;
						weaponType = Common.GlobalWork.JointType.WeaponL;

						switch( (int) (unitData.weapon_effect_id / 10 % 10) )
						{
						case 1:		// 화염, 지구, 강철
							defaultEffectId = Common.GlobalWork.CommonEffect._00148;
							break;;
						case 2:		// 번개, 바람, 정지
							defaultEffectId = Common.GlobalWork.CommonEffect._00101;
							break;;
						case 3:		// 빙하, 물, 땅
							defaultEffectId = Common.GlobalWork.CommonEffect._00153;
							break;;
						}
					}
					break;;
				case 1:
					{
						weaponId = charaData.weaponRId;
						weaponId_2 = charaData.weaponRId_2;
						weaponType = Common.GlobalWork.JointType.WeaponR;

						switch( (int) (unitData.weapon_effect_id % 10) )
						{
						case 1:		// 화염, 지구, 강철
							defaultEffectId = Common.GlobalWork.CommonEffect._00148;
							break;;
						case 2:		// 번개, 바람, 정지
							defaultEffectId = Common.GlobalWork.CommonEffect._00101;
							break;;
						case 3:		// 빙하, 물, 땅
							defaultEffectId = Common.GlobalWork.CommonEffect._00153;
							break;;
						}
					}
					break;;
				case 2:
					{
						weaponId = charaData.weaponEx1Id;
						weaponId_2 = charaData.weaponEx1Id_2;
						weaponType = Common.GlobalWork.JointType.WeaponEx1;

						switch( (int) (unitData.weapon_effect_id / 100 % 10) )
						{
						case 1:		// 화염, 지구, 강철
							defaultEffectId = Common.GlobalWork.CommonEffect._00148;
							break;;
						case 2:		// 번개, 바람, 정지
							defaultEffectId = Common.GlobalWork.CommonEffect._00101;
							break;;
						case 3:		// 빙하, 물, 땅
							defaultEffectId = Common.GlobalWork.CommonEffect._00153;
							break;;
						}
					}
					break;;
				case 3:
					{
						weaponId = charaData.weaponEx2Id;
						weaponId_2 = charaData.weaponEx2Id_2;
						weaponType = Common.GlobalWork.JointType.WeaponEx2;

						switch( (int) (unitData.weapon_effect_id / 1000 % 10) )
						{
						case 1:		// 화염, 지구, 강철
							defaultEffectId = Common.GlobalWork.CommonEffect._00148;
							break;;
						case 2:		// 번개, 바람, 정지
							defaultEffectId = Common.GlobalWork.CommonEffect._00101;
							break;;
						case 3:		// 빙하, 물, 땅
							defaultEffectId = Common.GlobalWork.CommonEffect._00153;
							break;;
						}
					}
					break;;
				}

				// A weapon id of 0 means the slot is empty. Nothing is built and SetWeaponObject
				// is not called for that slot.
				if (weaponId != 0)
				{
					UnityEngine.GameObject									weaponDummy;

					weaponDummy = chara.GetJointObject(weaponType);

					// If the character has no joint for this slot, both weapons stay null, but
					// SetWeaponObject is still called with them below.
					if (weaponDummy != null)
					{
						UnityEngine.GameObject									eff;

						weapon						= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(weaponId)) as UnityEngine.GameObject;
						weapon.transform.parent				= weaponDummy.transform;
						weapon.transform.localPosition		= UnityEngine.Vector3.zero;
						weapon.transform.localRotation		= UnityEngine.Quaternion.identity;
						weapon.transform.localScale			= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

						// 라인을 표시해 주어야 하면
						if (defaultEffectId != Common.GlobalWork.CommonEffect.Max)
						{
							UnityEngine.GameObject									weaponLine;

							// A line effect is added only when the weapon prefab contains a child
							// named w_eff. Otherwise the weapon is attached without one.
							weaponLine = Utility.getGameObject(weapon, "w_eff");

							if (weaponLine != null)
							{
								// The effect is found by offsetting the base effect enum by the
								// unit's attribute number. For example, attribute 2 picks the
								// entry two after the base. That value is then mapped through
								// GetEffectNo and GetEffectId to a prefab.
								eff					= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(m_resourceManager.GetEffectId(Common.GlobalWork.GetEffectNo(defaultEffectId + (int) responceUnit.attribute)))) as UnityEngine.GameObject;
								eff.transform.parent		= weaponLine.transform;
								eff.transform.localPosition = UnityEngine.Vector3.zero;
								eff.transform.localRotation	= UnityEngine.Quaternion.identity;
								eff.transform.localScale	= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

								chara.SetWeaponLineEffectData(eff);
							}
						}

						// 무기가 2개면
						if (weaponId_2 != 0)
						{
							weapon_2					= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(weaponId_2)) as UnityEngine.GameObject;
							weapon_2.transform.parent			= weaponDummy.transform;
							weapon_2.transform.localPosition	= UnityEngine.Vector3.zero;
							weapon_2.transform.localRotation	= UnityEngine.Quaternion.identity;
							weapon_2.transform.localScale		= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

							// 라인을 표시해 주어야 하면
							if (defaultEffectId != Common.GlobalWork.CommonEffect.Max)
							{
								UnityEngine.GameObject									weaponLine;

								weaponLine = Utility.getGameObject(weapon_2, "w_eff");

								if (weaponLine != null)
								{
									eff					= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(m_resourceManager.GetEffectId(Common.GlobalWork.GetEffectNo(defaultEffectId + (int) responceUnit.attribute)))) as UnityEngine.GameObject;
									eff.transform.parent		= weaponLine.transform;
									eff.transform.localPosition = UnityEngine.Vector3.zero;
									eff.transform.localRotation	= UnityEngine.Quaternion.identity;
									eff.transform.localScale	= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

									chara.SetWeaponLineEffectData(eff);
								}
							}

							// The second weapon starts hidden.
							weapon_2.SetActive(false);
						}
					}

					// 양손 모델 업데이트
					chara.SetWeaponObject(weapon, weapon_2, i);
				}
			}

			// 몸체에 이펙트를 붙인다.
			chara.ClearMoveLineEffectData();
			// One copy of the same common effect is attached to each effect joint, from Effect0 up
			// to the character's effect-joint count. Each of those joints is expected to exist.
			for (int i = 0; i < chara.GetJointObjectEffectCount(); i ++)
			{
				UnityEngine.GameObject									eff;
				UnityEngine.GameObject									animeDummy;

				eff					= UnityEngine.Object.Instantiate(ResourceManager.getPrefab(m_resourceManager.GetEffectId(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._02009)))) as UnityEngine.GameObject;
				animeDummy = chara.GetJointObject(Common.GlobalWork.JointType.Effect0 + i);
				eff.transform.parent			= animeDummy.transform;
				eff.transform.localPosition		= UnityEngine.Vector3.zero;
				eff.transform.localRotation		= UnityEngine.Quaternion.identity;
				eff.transform.localScale		= new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

				chara.SetMoveLineEffectData(eff);
			}

			// 레이어를 맞춘다.
			Utility.changeLayer(model, 17);
			// 이펙트인데 끈다.
			chara.SetMoveLineEffectEnable(false);
			chara.SetWeaponLineEffectEnable(false);
			// 그림자 색을 바꾼다,
			Common.GlobalWork.SetModelShadowColor(chara.GetJointObject(Common.GlobalWork.JointType.Shadow), (Common.GlobalWork.CharaAttr) responceUnit.attribute);
		}
		else
		{
			// Without a model, a swap does nothing, and chara stays null.
			if (playerChange == false)
			{
				// 타입
				if (partySide == Common.GlobalWork.PartySideType.Player)
				{
					GamePlayerBase											player;

					player = new GamePlayerBase(partyCharaId, false);
					player.Init();

					chara = player;
				}
				else
				{
					GameEnemyBase											enemy;

					enemy = new GameEnemyBase(partyCharaId, false);
					enemy.Init();

					chara = enemy;
				}
			}
		}

		// 리스트에 추가
		if (playerChange == false)
		{
			if (partySide == Common.GlobalWork.PartySideType.Player)
			{
				m_playerList.Add(chara as GamePlayerBase);
			}
			else
			{
				m_enemyList.Add(chara as GameEnemyBase);
			}
		}
	}

	/// <summary>
	/// Creates all seven slots of one side in a fixed order, which fixes their list indices. It
	/// then applies bonuses to each slot that has a server unit.
	/// </summary>
	private void CreateParty(Common.GlobalWork.PartySideType partySide)
	{
		INetReqQuests_decideQuest.SPartyUnit					responceParty		= null;
		INetReqQuests_decideQuest.SBattleUnit					responceUnit		= null;

		AddChara(partySide, Common.GlobalWork.PartyCharaID.Member1, -1);
		AddChara(partySide, Common.GlobalWork.PartyCharaID.Member2, -1);
		AddChara(partySide, Common.GlobalWork.PartyCharaID.Member3, -1);
		AddChara(partySide, Common.GlobalWork.PartyCharaID.Member4, -1);
		AddChara(partySide, Common.GlobalWork.PartyCharaID.Member5, -1);

		// ActiveMax is used here as a slot id between Member5 and Sub2. The bonus loop below reads
		// ids 0 through 6 by casting the loop counter.
		AddChara(partySide, Common.GlobalWork.PartyCharaID.ActiveMax, -1);	// P4측 서뽀트
		AddChara(partySide, Common.GlobalWork.PartyCharaID.Sub2, -1);			// P1측 서뽀트

		GameCharaStatus.ParamData								charaParam;

		// 보너스 반영
		for (int i = 0; i < 7; i ++)
		{
			charaParam = GetCharaParam(partySide, (Common.GlobalWork.PartyCharaID) i);

			// Slots whose param has no server unit are skipped and get no bonus.
			responceUnit = charaParam.GetResponceUnit();

			if (responceUnit == null)
				continue;

			int										sideSupportHp;
			int										sideSupportAtk;
			int										sideSupportDef;
			int										sideSupportRec;

			sideSupportHp	 = 0;
			sideSupportAtk = 0;
			sideSupportDef = 0;
			sideSupportRec = 0;

			float											rate;

			// Each character's base rate is the constant plus its own skill and equipment
			// correction. Every support stat is then scaled by the matching raid boost.
			rate			= ATTACK_INPUT_SPACE_RATE;

			rate += GetSkillAndEquipSubParamUpRateCorrection(partySide, (Common.GlobalWork.PartyCharaID) i);

			float											raidHpRate;
			float											raidAtkRate;
			float											raidDefRate;
			float											raidRecRate;

			// Example: a rate of 0.1 with raidHpBoostRate 2 gives 0.2, so an HP support unit with
			// 1000 HP adds 200.
			raidHpRate		= rate * Game.Utility.s_gameScreen.raidHpBoostRate;
			raidAtkRate		= rate * Game.Utility.s_gameScreen.raidAtkBoostRate;
			raidDefRate		= rate * Game.Utility.s_gameScreen.raidDefBoostRate;
			raidRecRate		= rate * Game.Utility.s_gameScreen.raidRecBoostRate;

			// 지원을 추가한다
			{
				// The side's two support units are checked in turn. Each adds only to the stat
				// named by its support_type, and both may feed the same stat. These sums are
				// recomputed with each character's own rate.
				responceParty = Game.Utility.s_gameScreen.GetResponcePartyUnitSub1(partySide);

				if (responceParty != null)
				{
					switch (responceParty.support_type)
					{
					case (int) Common.GlobalWork.SupportType.Hp:
						sideSupportHp += (int) (responceParty.unit._hp.val * raidHpRate);
						break;
					case (int) Common.GlobalWork.SupportType.Atk:
						// 서브공격 참여에 따른 원본 공격력 값 상승
						sideSupportAtk += (int) (responceParty.unit._atk.val * raidAtkRate);
						break;
					case (int) Common.GlobalWork.SupportType.Def:
						sideSupportDef += (int) (responceParty.unit._def.val * raidDefRate);
						break;
					case (int) Common.GlobalWork.SupportType.Rec:
						sideSupportRec += (int) (responceParty.unit._rec.val * raidRecRate);
						break;
					}
				}

				responceParty = Game.Utility.s_gameScreen.GetResponcePartyUnitSub2(partySide);

				if (responceParty != null)
				{
					switch (responceParty.support_type)
					{
					case (int) Common.GlobalWork.SupportType.Hp:
						sideSupportHp += (int) (responceParty.unit._hp.val * raidHpRate);
						break;
					case (int) Common.GlobalWork.SupportType.Atk:
						// 서브공격 참여에 따른 원본 공격력 값 상승
						sideSupportAtk += (int) (responceParty.unit._atk.val * raidAtkRate);
						break;
					case (int) Common.GlobalWork.SupportType.Def:
						sideSupportDef += (int) (responceParty.unit._def.val * raidDefRate);
						break;
					case (int) Common.GlobalWork.SupportType.Rec:
						sideSupportRec += (int) (responceParty.unit._rec.val * raidRecRate);
						break;
					}
				}
			}

			// The HP bonus is assigned, not added: the unit's HP times the HP correction, plus the
			// support HP. AddHp runs only after the bonus is final.
			charaParam.bonusParam.hp.val = (int) (responceUnit._hp.val * GetSkillAndEquipHpCorrection(partySide, (Common.GlobalWork.PartyCharaID) i));
			charaParam.bonusParam.hp.val += sideSupportHp;
			charaParam.AddHp(-1, true);

			// The attack bonus is stored as a ratio of support attack to the unit's own attack.
			// For example, 150 over 1000 gives 0.15. When the unit's attack is 0, the previous
			// value is kept and no division happens.
			if (responceUnit._atk.val > 0)
				charaParam.bonusParam.atk.val = (float) sideSupportAtk / (float) responceUnit._atk.val;

			// Defense and recovery support are added as flat amounts.
			charaParam.bonusParam.def.val += sideSupportDef;
			charaParam.bonusParam.rec.val += sideSupportRec;
		}
	}

	/// <summary>
	/// Builds only the player side, with support bonuses. Enemies are built per battle by
	/// CreateEnemy.
	/// </summary>
	public void CreatePlayer()
	{
		CreateParty(Common.GlobalWork.PartySideType.Player);
	}

	/// <summary>
	/// Swaps a player character out of its standing position and brings another in. It destroys the
	/// outgoing model, rewrites the location table, rebuilds the incoming model and switches the
	/// two params' enable flags.
	/// </summary>
	public void ChangePlayer(Common.GlobalWork.PartyCharaID closeId, Common.GlobalWork.PartyCharaID openId)
	{
		// Destroying the anchor removes the model, weapons and effects beneath it. Clearing the
		// references keeps the object from pointing at destroyed objects.
		UnityEngine.Object.Destroy(m_playerList[(int) closeId].GetModelAnchor());
		m_playerList[(int) closeId].SetModelData(null, null, null);

		GameCharaStatus.ParamData									closeParam;
		GameCharaStatus.ParamData									openParam;

		// Both params are fetched by id before the location table changes.
		closeParam = GetCharaParamOrigin(Common.GlobalWork.PartySideType.Player, closeId);
		openParam = GetCharaParamOrigin(Common.GlobalWork.PartySideType.Player, openId);

		Common.GlobalWork.PartyCharaID								closeLocation;

		closeLocation = GetCharaLocation(Common.GlobalWork.PartySideType.Player, closeId);

		// Both entries are first reset to map to themselves, then the entries at the two locations
		// are exchanged. For example, if closeLocation is 1 and openLocation is 6, entry 1 ends up
		// holding 6 and entry 6 holds 1.
		m_playerLocation[(int) closeId] = closeId;
		m_playerLocation[(int) closeLocation] = closeLocation;

		Common.GlobalWork.PartyCharaID								openLocation;

		openLocation = GetCharaLocation(Common.GlobalWork.PartySideType.Player, openId);

		Common.GlobalWork.PartyCharaID								temp;

		temp = m_playerLocation[(int) closeLocation];
		m_playerLocation[(int) closeLocation] = m_playerLocation[(int) openLocation];
		m_playerLocation[(int) openLocation] = temp;

		// The incoming character's object is reused, and its model is built at its new location,
		// because AddChara reads the location table updated above.
		AddChara(Common.GlobalWork.PartySideType.Player, openId, -1, true);

		closeParam.enable = false;
		openParam.enable = true;

		// Reset runs on the incoming param after it has been enabled.
		openParam.Reset();
	}

	/// <summary>
	/// Enemy models are destroyed and the list cleared before rebuilding, so the new enemies get
	/// indices 0 through 6 again.
	/// </summary>
	public void CreateEnemy(int battleNo)
	{
		foreach (GameEnemyBase chara in m_enemyList)
		{
			UnityEngine.Object.Destroy(chara.GetModelAnchor());
			chara.SetModelData(null, null, null);
		}

		m_enemyList.Clear();

		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member1, battleNo);
		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member2, battleNo);
		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member3, battleNo);
		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member4, battleNo);
		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member5, battleNo);

		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.ActiveMax, battleNo);	// P1측 서뽀트
		AddChara(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Sub2, battleNo);			// P1측 서뽀트

		GameCharaStatus.ParamData								charaParam;

		// 보너스 반영
		for (int i = 0; i < 7; i ++)
		{
			charaParam = GetCharaParam(Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID) i);

			// Enemies get only the HP correction, based on their max HP, with no support stats.
			// Unlike CreateParty, there is no check for a missing server unit here.
			charaParam.bonusParam.hp.val = (int) (charaParam.GetHpMax() * GetSkillAndEquipHpCorrection(Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID) i));
			charaParam.AddHp(-1, true);
		}
	}

	/// <summary>
	/// Arena builds both sides through CreateParty, so enemies also receive support bonuses and use
	/// battleNo -1.
	/// </summary>
	public void CreateArena()
	{
		CreateParty(Common.GlobalWork.PartySideType.Player);
		CreateParty(Common.GlobalWork.PartySideType.Enemy);
	}

	// 연출 시작 전 파티용
	public UnityEngine.Vector3 GetCharaStartPosVector3(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool moveInOffset = false)
	{
		// 플레이어면
		UnityEngine.Vector3											v3;

		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if (moveInOffset == true)
			{
				// With the offset, a player starts 500 to 750 units further along X and an enemy
				// the same distance back. Y and Z always come from the position tables.
				v3 = new UnityEngine.Vector3(m_setPlayerPos[(int) partyCharaId][0] + UnityEngine.Random.Range(500.0f, 750.0f), m_setPlayerPos[(int) partyCharaId][1], m_setPlayerPos[(int) partyCharaId][2]);
			}
			else
			{
				v3 = new UnityEngine.Vector3(m_setPlayerPos[(int) partyCharaId][0], m_setPlayerPos[(int) partyCharaId][1], m_setPlayerPos[(int) partyCharaId][2]);
			}
		}
		// 그외에는
		else
		{
			if (moveInOffset == true)
			{
				v3 = new UnityEngine.Vector3(m_setEnemyPos[(int) partyCharaId][0] - UnityEngine.Random.Range(500.0f, 750.0f), m_setEnemyPos[(int) partyCharaId][1], m_setEnemyPos[(int) partyCharaId][2]);
			}
			else
			{
				v3 = new UnityEngine.Vector3(m_setEnemyPos[(int) partyCharaId][0], m_setEnemyPos[(int) partyCharaId][1], m_setEnemyPos[(int) partyCharaId][2]);
			}
		}

		return v3;
	}

	// 연출 시작 전 Location용
	public UnityEngine.Vector3 GetCharaStartPosVector3Location(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool moveInOffset = false)
	{
		Common.GlobalWork.PartyCharaID								locationId;

		// Converting the id to its current location makes a swapped character start at the
		// position it now stands in.
		locationId = GetCharaLocation(partySide, partyCharaId);

		return GetCharaStartPosVector3(partySide, locationId, moveInOffset);
	}

	// 立ち位置の情報（座標とタッチ判定の半径）
	public CharaPosEntry GetCharaPosEntry(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID location)
	{
		// The location is used directly with no id conversion and no random offset.
		return new CharaPosEntry(GetCharaStartPosVector3(partySide, location), 40.0f, 60.0f);
	}

	// 전투 현재 위치
	public UnityEngine.Vector3 GetCharaNowPosVector3(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool bWorldPos = false)
	{
		UnityEngine.Vector3											v3;

		// The lookup goes by location. Slots built without a model return the zero vector.
		UnityEngine.GameObject										chara = GetCharaBaseObjectLocation(partySide, partyCharaId).GetModelData();

		// 위치를 확인할 수 없으면 0,0,0
		if (chara == null)
		{
			return UnityEngine.Vector3.zero;
		}

		if (bWorldPos == true)
			v3 = new UnityEngine.Vector3(chara.transform.position.x, chara.transform.position.y, chara.transform.position.z);
		else
			v3 = new UnityEngine.Vector3(chara.transform.localPosition.x, chara.transform.localPosition.y, chara.transform.localPosition.z);

		return v3;
	}

	// P4,3,2,1측 올대미지용
	public UnityEngine.Vector3 GetCharaAllAttackPosVector3(Common.GlobalWork.PartySideType attackSide)
	{
		// 플레이어 측 공격이면
		if (attackSide == Common.GlobalWork.PartySideType.Player)
		{
			// Each side has one fixed target point for attacks that hit everyone.
			return m_playerAllAttackPos;
		}
		// 그외 공격이면
		else
		{
			return m_enemyAllAttackPos;
		}
	}

	// 전투 캐릭터, 조인트 오브젝트 반환
	public UnityEngine.GameObject GetCharaJointObject(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, Common.GlobalWork.JointType type)
	{
		UnityEngine.GameObject										joint;

		// Like the other joint helpers, this resolves the character by location rather than by id.
		joint = GetCharaBaseObjectLocation(partySide, partyCharaId).GetJointObject(type);

		return joint;
	}

	// 전투 캐릭터, 조인트 오브젝트의 위치 반환
	public UnityEngine.Vector3 GetCharaJointPosVector3(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, Common.GlobalWork.JointType type, bool bWorldPos)
	{
		return GetCharaBaseObjectLocation(partySide, partyCharaId).GetJointPos(type, bWorldPos);
	}

	// 얼굴 텍스처를 변경
	public void ChangeFace(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, Common.GlobalWork.FaceType face)
	{
		UnityEngine.GameObject										model;

		model = GetCharaJointObject(partySide, partyCharaId, Common.GlobalWork.JointType.Model);

		// Characters without a model joint are left unchanged.
		if (model == null)
			return;

		UnityEngine.Material[]										materialList;

		// Unity's renderer.materials hands back this renderer's own material instances, so the
		// offset change does not affect other characters.
		materialList = model.renderer.materials;

		for (int i = 0; i < materialList.Length; i ++)
		{
			// Only the first material whose name contains face, in any case, is shifted. The
			// offset comes from s_faceOffset, indexed by the face type.
			if (materialList[i].name.IndexOf("face", System.StringComparison.OrdinalIgnoreCase) >= 0)
			{
				materialList[i].mainTextureOffset = Common.GlobalWork.s_faceOffset[(int) face];
				break;
			}
		}
	}

}
