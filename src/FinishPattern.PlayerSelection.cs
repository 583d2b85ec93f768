/*
 * Picks the players for a finishing move and then resolves its opening duel. Each selection method
 * scores candidates from a team's role index by parameters plus an optional skill value. It
 * spreads the score upward at random and keeps the top scorer in a shared field such as shooter,
 * lastPasser or initiator, skipping players already held in the other role fields. Searches
 * limited to a role that find nobody retry over all players. InitiateAttack reads these fields to
 * roll skills and the offence/defence contest into lastPassBonus and degreesOfSuccess, while
 * playerParam and skillSet serve as scratch state throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public partial class FinishPattern : MonoBehaviour
{
	//---------------------------------------------------------------------------------
	//シュート最後SP Method群
	
	//ビデオ用FreeKicker選び、他の試合に使われてないので、パラメーターをいじりやすい
	private void SelectTwoFreeKickers()
	{
		// Picks two free kickers in two passes over every field player. The first pass weights
		// control, shot power and toughness by the SHORTRANGE_FK constants and adds any
		// TechnicalKick value to choose shooter. The second pass uses the FK constants and
		// SpinlessShot to choose secondFreeKicker, and the keeper may then take that role.
		Debug.Log("Select Short Range Free Kicker");
		GameObject player;
		int selectedPlayerParam = 0;
		int param = 0;
		foreach(int id in team.roleIndex[(int)Team.Roles.All])
		{
			player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			// Each weighted term is cast to int on its own before summing; for example, control 60
			// with a factor of 0.5 adds exactly 30.
			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * MatchConstantDataManager.Get("SHORTRANGE_FK_SELECT_CONTROL_FACTOR").floatValue); //control
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.ShotPower ) * MatchConstantDataManager.Get("SHORTRANGE_FK_SELECT_KICK_FACTOR").floatValue);    //kick
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("SHORTRANGE_FK_SELECT_TOUGHNESS_FACTOR").floatValue);  //Toughness
			
			int skillValue = 0;
			// skillSet is only read when GetHigherSkillRatios reports that the player holds the
			// skill, so players without it add nothing.
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.TechnicalKick))
			{
				skillValue= skillSet.Value;
			}
			if(skillValue > 0)
			{
				param += skillValue;
			}
			
			Debug.Log(player + "'s Parameter = "+param);
			// The score becomes a value between param and param times playerSelectRandomFactor,
			// truncated to int; with a factor of 1.2, a base of 50 lands in 50..60 and can still
			// beat a rival whose base is 55.
			param = (int)Random.Range(param, param * playerSelectRandomFactor);
			// Only a strictly higher score wins, starting from 0, so ties keep the earlier player;
			// the fallback branch picks someone while shooter is still null, even when every score
			// is 0 or less.
			if(param > selectedPlayerParam)
			{
				selectedPlayerParam = param;
				shooter = player;
			}
			else if(shooter == null)
			{
				shooter = player;
			}
		}
		
		// Cleared so the second pass ranks from zero; its final best score becomes the bar the
		// keeper has to beat.
		selectedPlayerParam = 0;
		param = 0;
		
		foreach(int id in team.roleIndex[(int)Team.Roles.All])
		{
			player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * MatchConstantDataManager.Get("FK_SELECT_CONTROL_FACTOR").floatValue); //control
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.ShotPower) * MatchConstantDataManager.Get("FK_SELECT_KICK_FACTOR").floatValue);  //kick
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);  //Toughness
			
			int skillValue = 0;
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.SpinlessShot))
			{
				skillValue= skillSet.Value;
			}
			if(skillValue > 0)
			{
				param += skillValue;
			}
			
			Debug.Log(player + "'s Parameter = "+param);
			
			param = (int)Random.Range(param, param * playerSelectRandomFactor);
			// A player takes the better-score branch only with a strictly higher score and only if
			// it is not the shooter chosen in the first pass.
			if(param > selectedPlayerParam && shooter != player)
			{
				selectedPlayerParam = param;
				secondFreeKicker = player;
			}
			else if(secondFreeKicker == null)
			{
				secondFreeKicker = player;
			}
		}
		
		// selectedPlayerParam now holds the winning second-pass score; isKeeperFk records whether
		// the keeper replaced secondFreeKicker.
		isKeeperFk = SelectFreeKickerGk(selectedPlayerParam, ref secondFreeKicker);
	}
	
	private bool SelectFreeKickerGk(int highestParam, ref GameObject kicker)
	{
		// The keeper is only considered when holding SpinlessShot. Its score is toughness scaled
		// by FK_SELECT_GK_TOUGHNESS_FACTOR through CalcPlayerParamGk plus the skill value,
		// randomized like the field players. It must strictly exceed highestParam; only then is
		// kicker overwritten through ref, otherwise false is returned and kicker is untouched.
		bool isGkSelected = false;
		GoalKeeper gkParam = team.goalKeeper.GetComponent<GoalKeeper>();
		if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, gkParam, Player.SkillID.SpinlessShot))
		{
			int param = (int)CalcPlayerParamGk(gkParam, gkParam.Toughness, "FK_SELECT_GK_TOUGHNESS_FACTOR") + skillSet.Value;  //Toughness
			param = (int)Random.Range(param, param * playerSelectRandomFactor);
			if(param > highestParam)
			{
				kicker = team.goalKeeper;
				isGkSelected = true;
			}
			else
			{
				UnityEngine.Debug.LogWarning(string.Empty);
			}
		}
		return isGkSelected;
	}
	
	//PK専用
	private void SelectPenaltyKicker()
	{
		// Ranks every field player by control, agility and toughness weighted by the PK constants,
		// plus any Sp_Top skill value, and writes the winner to both shooter and shooter_PK.
		Debug.Log("Select Penalty Kicker");
		GameObject player;
		int selectedPlayerParam = 0;
		int param = 0;
		foreach(int id in team.roleIndex[(int)Team.Roles.All])
		{
			player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * MatchConstantDataManager.Get("PK_SELECT_CONTROL_FACTOR").floatValue); //control
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Agility) * MatchConstantDataManager.Get("PK_SELECT_AGILITY_FACTOR").floatValue);  //agility
			param += (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("PK_SELECT_TOUGHNESS_FACTOR").floatValue);  //Toughness
			
			int skillValue = 0;
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.Sp_Top, Player.SkillID.Sp_Top))
			{
				skillValue= skillSet.Value;
			}
			if(skillValue > 0)
			{
				param += skillValue;
			}
			
			Debug.Log(player + "'s Parameter = "+param);
			
			param = (int)Random.Range(param, param * playerSelectRandomFactor);
			if(param > selectedPlayerParam)
			{
				selectedPlayerParam = param;
				shooter = player;
				shooter_PK = player;
			}
			else if(shooter == null)
			{
				shooter = player;
				shooter_PK = player;
			}
		}
	}
	

	//---------------------------------------------------------------------------------	
	//Conference SP Method群
	//OverLap Method groupes

	private void SelectPostPlayer()
	{
		// Chooses lastPasser from the Post role by randomized toughness alone; unlike the other
		// selectors, no other role is excluded.
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		foreach(int id in team.roleIndex[(int)Team.Roles.Post])
		{
			player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			selectedPlayerParam = GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Toughness);
			selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
			if(selectedPlayerParam > topParam)
			{
				topParam = selectedPlayerParam;
				lastPasser = player;
			}
			else if(lastPasser == null)
			{
				lastPasser = player;
			}
		}
	}
	
	private void SelectPostPlayerOpponents(Side side)
	{
		Team opposingTeam;
		
		// The defending side is whichever team is not the acting one: opposingTeam when team is
		// playerTeam, otherwise playerTeam. Every opponent selector repeats this logic.
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		// Chosen by fixed list position rather than by score, so opposingTeam needs at least two
		// field players. Left makes index 0 the last-passer opponent; Right swaps the two.
		if(side == Side.Left)
		{
			lastPasserOpponent = opposingTeam.fieldPlayers[0];
			anotherPostPlayerOpponent = opposingTeam.fieldPlayers[1];
		}
		else
		{
			lastPasserOpponent = opposingTeam.fieldPlayers[1];
			anotherPostPlayerOpponent = opposingTeam.fieldPlayers[0];
		}
	}
	
	//Shooter・LastPasserと別人や
	private void SelectItitiator(int roleID, int paramID)
	{
		// Ranks the given role by paramID and skips lastPasser and shooter, so one player never
		// fills two attacking roles.
		Debug.Log("SelectItitiator");
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		foreach(int id in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[id];
			if(player != lastPasser && player != shooter)
			{
				playerParam = player.GetComponent<FieldPlayer>();
				selectedPlayerParam = GetParameter(playerParam, paramID);
				Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
				selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
				if(selectedPlayerParam > topParam)
				{
					topParam = selectedPlayerParam;
					initiator = player;
				}
				else if(initiator == null)
				{
					initiator = player;
				}
			}
		}
		// No eligible player means the role was empty or fully excluded, so the search widens to
		// all players; if it was already all players, widening cannot help and an exception is
		// thrown.
		if(initiator == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectItitiator((int)Team.Roles.All, paramID);
		}
		Debug.Log("Initiator = "+initiator);
	}
	
	//初期位置ポジションと同じポジションを選んラシイけど、パスしたのは自分やから
	private void SelectLastPasser(int roleID, int paramID)
	{
		// Same scheme for lastPasser, excluding shooter and initiator; here the log shows the
		// randomized score rather than the raw one.
		Debug.Log("SelectLastPasser");
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		foreach(int id in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[id];
			if(player != shooter && player != initiator)
			{
				playerParam = player.GetComponent<FieldPlayer>();
				selectedPlayerParam = GetParameter(playerParam, paramID);
				selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam*playerSelectRandomFactor);
				Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
				
				if(selectedPlayerParam > topParam)
				{
					topParam = selectedPlayerParam;
					lastPasser = player;
				}
				else if(lastPasser == null)
				{
					lastPasser = player;
				}
			}
		}
		if(lastPasser == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectLastPasser((int)Team.Roles.All, paramID);
		}
		Debug.Log("Last Passer = "+lastPasser);
	}
	
	
	//シュート担当,デフォ位置構わない、受け持つポジションと関係なく選ばれる
	//selectedPlayerParamは上昇だけ
	private void SelectShooter(int roleID, int paramID, bool overlap, bool mayaHead)
	{
		// Ranks the role by paramID, excluding initiator and lastPasser, after which holders of an
		// overlap-type skill may take the shooter role instead.
		Debug.Log("SelectShooter");
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		
		// The three overlap flags are only cleared when a shooter is already set from an earlier
		// pass.
		if(shooter != null)
		{
			defenderOverlapped = false;
			mayaYoshidaOverlapped = false;
			mayaYoshidaOverlapped2 = false;
		}
		// The ratios are reset to -1 on every call.
		overlappedActiveSkillRatio = -1;
		overlappedSkillRatio = -1;
		mayaOverlappedSkillRatio = -1;
		foreach(int id in team.roleIndex[roleID])
		{
			player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			selectedPlayerParam = GetParameter(playerParam, paramID);
         	selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
			Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
			// Every player's score is randomized and logged, but only players outside the
			// initiator and last-passer roles compete.
			if(player != initiator && player != lastPasser)
			{
				if(selectedPlayerParam > topParam)
				{
					topParam = selectedPlayerParam;
					shooter = player;
				}
				else if(shooter == null)
				{
					shooter = player;
				}
			}
		}
		// The chain tries MayaHead over all players, then Sp_MayaHead2 in the last line, then
		// Overlap in the last line, stopping at the first that selects. The shared list keeps a
		// player who already rolled in one step out of the later steps. topParam is the randomized
		// best from the normal pass.
		List<GameObject> skillTestedPlayers = new List<GameObject>();
		if(mayaHead && SelectShooterAboutOverlap(Team.Roles.All, paramID, Player.SkillID.MayaHead, topParam, ref skillTestedPlayers)) 
		{
			mayaYoshidaOverlapped = true;
		}
		else if(mayaHead && SelectShooterAboutOverlap(Team.Roles.LastLine, paramID, Player.SkillID.Sp_MayaHead2, topParam, ref skillTestedPlayers)) 
		{
			mayaYoshidaOverlapped2  = true;
		}
		else if(overlap && SelectShooterAboutOverlap(Team.Roles.LastLine, paramID, Player.SkillID.Overlap, topParam, ref skillTestedPlayers)) 
		{
			defenderOverlapped = true;
		}
		
		// The recursive call passes the same flags, so the overlap chain is attempted again on the
		// wider search.
		if(shooter == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectShooter((int)Team.Roles.All, paramID, overlap, mayaHead);
		}
		Debug.Log("Shooter = "+shooter);
	}
	
	private bool SelectShooterAboutOverlap(Team.Roles roleId, int paramId, Player.SkillID overlapSkillId, int highestParam, ref List<GameObject> skillTestedPlayers)
	{
		bool isSelected = false;
		// A skilled player has to beat the normal pass's best; when one wins, the bar rises and
		// later candidates must beat that score too.
		int topParam = highestParam;
		float mayaFactor = MatchConstantDataManager.Get("OVERLAP_RANDOM_SELECT_FACTOR").floatValue;
		foreach(int id in team.roleIndex[(int)roleId])
		{
			GameObject player = team.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			
			// Skipped: players who already rolled in this chain, plus the initiator and the last
			// passer.
			if(skillTestedPlayers.Contains(player) || player == initiator || player == lastPasser)
			{
				continue;
			}
			else if(overlapSkillId == Player.SkillID.Overlap && (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.LtoC_Cross, Formation.FinishPattern.RtoC_Cross))
				&& !FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.SuperHeader))
			{
				// For Overlap in the LtoC_Cross or RtoC_Cross patterns, a player without
				// SuperHeader is dropped before the Overlap check itself.
				continue;
			}
			else if(!FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, overlapSkillId))
			{
				continue;
			}
			else
			{
				// Marked as tested before the roll, so a failed roll still blocks a retry later in
				// the chain.
				skillTestedPlayers.Add(player);
				// The integer range gives 0..99, so skillSet.Value acts as a percent chance; a
				// value of 30 passes on 30 of the 100 outcomes, and a value of 100 or more always
				// passes.
				int randNum = UnityEngine.Random.Range(0,100);
				if(randNum < skillSet.Value)
				{
					// The skill value is added to the parameter, and the spread uses
					// OVERLAP_RANDOM_SELECT_FACTOR instead of playerSelectRandomFactor.
					int param = GetParameter(playerParam, paramId) + skillSet.Value;
                    
                    //randomization process
					param = (int)Random.Range(param, param * mayaFactor);
					if(topParam < param)
					{
						topParam = param;
						shooter = player;
						isSelected = true;
					}
					else if(shooter == null)
					{
						shooter = player;
						isSelected = true;
					}
				}
			}
		}
		return isSelected;
	}
	
	//---------------------------------------------------------------------------------		
	//InitiatorOpponent Method群
	//起動者は起動者を担当するポジション選択することは当たり前やから。
	private void SelectInitiatorOpponent(int roleID, int paramID, Player.SkillID skillID)
	{
		// Ranks the defending team's role by paramID plus an optional skill value, with no
		// exclusions because this is the first opponent chosen. The fallback to all players drops
		// the skill bonus by passing NULL.
		Debug.Log("SelectInitiatorOpponent");

		Team opposingTeam;
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		int skillValue = 0;

		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int id in opposingTeam.roleIndex[roleID])
		{
			player = opposingTeam.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			selectedPlayerParam = GetParameter(playerParam, paramID);
            
			// Passing NULL makes the ranking use the parameter alone.
			if(skillID != Player.SkillID.NULL)
			{
				skillValue = 0;
				if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, skillID))
				{
					skillValue= skillSet.Value;
				}
				if(skillValue > 0)
				{
					selectedPlayerParam += skillValue;
				}
			}
			
			selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
			
			Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
			if(selectedPlayerParam > topParam)
			{
				topParam = selectedPlayerParam;
				initiatorOpponent = player;
			}
			else if(initiatorOpponent == null)
			{
				initiatorOpponent = player;
			}
		}
		if(initiatorOpponent == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectInitiatorOpponent((int)Team.Roles.All, paramID, Player.SkillID.NULL);
		}
		Debug.Log("Initiator Opponent = "+initiatorOpponent);
	}

	//同じやから
	private void SelectLastPasserOpponent(int roleID, int paramID)
	{
		// Ranks the defending role by paramID for lastPasserOpponent, excluding initiatorOpponent.
		Debug.Log("SelectLastPasserOpponent");
		Team opposingTeam;
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int id in opposingTeam.roleIndex[roleID])
		{
			player = opposingTeam.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			selectedPlayerParam = GetParameter(playerParam, paramID);
			selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
			Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
			if(player != initiatorOpponent )
			{
				if(selectedPlayerParam > topParam)
				{
					topParam = selectedPlayerParam;
					lastPasserOpponent = player;
				}
				else if(lastPasserOpponent == null)
				{
					lastPasserOpponent = player;
				}
			}
		}
		if(lastPasserOpponent == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectLastPasserOpponent((int)Team.Roles.All, paramID);
		}
		Debug.Log("Last Passer Opponent = "+lastPasserOpponent);
	}
	
	//パスを受けて逃げる相手と同じ位置担当じゃないかぎり。
	private void SelectShooterOpponent(int roleID, int paramID)
	{
		// Ranks the defending role for shooterOpponent, excluding initiatorOpponent,
		// lastPasserOpponent and anotherPostPlayerOpponent.
		Debug.Log("SelectShooterOpponent");
		Team opposingTeam;
		GameObject player;
		int topParam = 0;
		int selectedPlayerParam = 0;
		
		if(team == playerTeam)
		{
			opposingTeam = this.opposingTeam;
		}
		else
		{
			opposingTeam = playerTeam;
		}
		
		foreach(int id in opposingTeam.roleIndex[roleID])
		{
			player = opposingTeam.fieldPlayers[id];
			playerParam = player.GetComponent<FieldPlayer>();
			selectedPlayerParam = GetParameter(playerParam, paramID);
			selectedPlayerParam = (int)Random.Range(selectedPlayerParam, selectedPlayerParam * playerSelectRandomFactor);
			Debug.Log(player + "'s Parameter = "+selectedPlayerParam);
			if(player != initiatorOpponent 
				  && player != lastPasserOpponent 
			  && player != anotherPostPlayerOpponent)
			{
				if(selectedPlayerParam > topParam)
				{
					topParam = selectedPlayerParam;
					shooterOpponent = player;
				}
				else if(shooterOpponent == null)
				{
					shooterOpponent = player;
				}
			}
		}
		if(shooterOpponent == null)
		{
			if(roleID == (int)Team.Roles.All)
			{
				throw new System.Exception("おかしい！");
			}
			SelectShooterOpponent((int)Team.Roles.All, paramID);
		}
		Debug.Log("Shooter Opponent = "+shooterOpponent);
	}
	
	//---------------------------------------------------------------------------------
	//守備側人選
	public GameObject SelectRamdomOpponent(Team team)
	{
		// Walks the given team, which shadows the team field, in list order and returns the first
		// player who is neither initiatorOpponent nor lastPasserOpponent, or null if there is
		// none; no score or random roll is used.
		foreach(GameObject player in team.fieldPlayers)
		{
			if(player != initiatorOpponent && player != lastPasserOpponent)
			{
				return player;
			}
		}
		return null;
	}
	
	//---------------------------------------------------------------------------------
	//必要な選手が揃ったらこいつで大分検定がある
	//シュート成功判定を前半に処理し、シュートのタイプを変更すれば、後半の処理で変更されたタイプのアニメーションが作れるって訳。
	public bool InitiateAttack(int paramID, Player.SkillID initiatorSkillID, Player.SkillID opponentSkillID, PlayerParamSetter paramSetCallback = null)
	{
		// Needs initiator and initiatorOpponent set, and shooter as well for the short-pass
		// patterns. Returns false only when the opponent triggers Intercept while isIntercepted is
		// false; every other path returns true after updating lastPassBonus, degreesOfSuccess and
		// the skill records.
		float factor;

		Player.SkillID defaultChasingSkillId = Player.SkillID.Chasing;
		Player.SkillID defaultInterceptSkillId = Player.SkillID.Intercept;

		int useSkillRatio = 0;
		FieldPlayer opponentFieldPlayer = initiatorOpponent.GetComponent<FieldPlayer>();
		FieldPlayer atackInitiator = initiator.GetComponent<FieldPlayer>();
        bool isDefaultSkillChasing = false;
        bool isDefaultSkillIntercept = false;
		Player.SkillID defaultOpponentIniSkillID = opponentSkillID;

		// GetHigherSkillRatios may report a stronger variant of the requested skill; its id
		// replaces opponentSkillID and the matching Chasing or Intercept default, while
		// defaultOpponentIniSkillID keeps the base id for usedBaseSkills.
		if(opponentSkillID != Player.SkillID.NULL)
		{
			isDefaultSkillChasing = opponentSkillID == Player.SkillID.Chasing;
			isDefaultSkillIntercept = opponentSkillID == Player.SkillID.Intercept;
			useSkillRatio = 0;
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, opponentFieldPlayer, opponentSkillID))
			{
                useSkillRatio = skillSet.Value;
                opponentSkillID = skillSet.Id;
                if(isDefaultSkillChasing)
                {
                    defaultChasingSkillId = skillSet.Id;
                }
                else if(isDefaultSkillIntercept)
                {
                    defaultInterceptSkillId = skillSet.Id;
                }
			}
		}
		
		// A 0..99 roll; when useSkillRatio is 0, because the skill is NULL or not held, the skill
		// never fires.
		int rand = Random.Range(0,100);
		if(rand < useSkillRatio)
		{
			Debug.Log(opponentFieldPlayer.GetSkillNameByLogicID(opponentSkillID));
			// Chasing tires the initiator and lowers lastPassBonus by the ratio; a ratio of 25
			// takes 25 off the bonus.
			if(isDefaultSkillChasing)
			{
				initiaterOpponentSkill = defaultChasingSkillId;
				usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Chasing;
                useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = initiaterOpponentSkill + "," + rand + "," + useSkillRatio + "," + opponentFieldPlayer.GetSkillRatioMutiplier();
				GainEXP(opponentFieldPlayer);
				ChasedAndTired(useSkillRatio, atackInitiator);
				lastPassBonus -= useSkillRatio;
				//追い込み効果
			}
			else if(isDefaultSkillIntercept && !isIntercepted)
			{
				// A successful Intercept ends the attack at once: interceptor is recorded and
				// false is returned before any duel is rolled.
				initiaterOpponentSkill = defaultInterceptSkillId;
				usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Intercept;
				interceptor = initiatorOpponent;
                useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = initiaterOpponentSkill + "," + rand + "," + useSkillRatio + "," + opponentFieldPlayer.GetSkillRatioMutiplier();
				return false;
			}
			else if(!isDefaultSkillIntercept)
			{
				// Any other opponent skill also lowers the bonus by its ratio. An Intercept rolled
				// while already intercepted matches none of these branches.
				initiaterOpponentSkill = opponentSkillID;
				usedBaseSkills.initiaterOpponentSkill_base = defaultOpponentIniSkillID;
				GainEXP(opponentFieldPlayer);
				lastPassBonus -= useSkillRatio;
			}
		}
		else
		{
			//失敗じゃけど、T&Rが動いた時だけ継続するというね
			if(isDefaultSkillChasing &&Player.GetSkillUseRatioByLogicID(defaultChasingSkillId, opponentFieldPlayer.ownedSkill) > 0)
			{
                // A failed roll is still logged for Chasing or Intercept when the player owns that
                // skill with a positive use ratio.
                useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = defaultChasingSkillId + "," + rand + "," + useSkillRatio + "," + opponentFieldPlayer.GetSkillRatioMutiplier();
			}
			if(isDefaultSkillIntercept && !isIntercepted &&Player.GetSkillUseRatioByLogicID(defaultInterceptSkillId, opponentFieldPlayer.ownedSkill) > 0)
			{
                useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = defaultInterceptSkillId + "," + rand + "," + useSkillRatio + "," + opponentFieldPlayer.GetSkillRatioMutiplier();
			}
		}
		
		// When isIntercepted is set, the initiator gains Intercept intensity, using
		// initiaterUsedSkill if it is in the Intercept category, and true is returned, skipping
		// the duel and the initiator skill roll.
		if(isIntercepted)
		{
			defaultInterceptSkillId = Player.SkillID.Intercept;
			if(FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Intercept, initiaterUsedSkill))
			{
				defaultInterceptSkillId = initiaterUsedSkill;
			}
			lastPassBonus += atackInitiator.GetSkillIntensityByLogicID(Player.SkillID.Intercept, defaultInterceptSkillId);
			degreesOfSuccess[1] = lastPassBonus;
			return true;
		}
		
		//--------------------
		if(FinishPatternID == (int)Formation.FinishPattern.LtoL_ShortPass || FinishPatternID == (int)Formation.FinishPattern.RtoR_ShortPass)
		{
			// In the short-pass patterns, the shooter first breaks through initiatorOpponent by
			// comparing toughness.
			FieldPlayer firstShooter = shooter.GetComponent<FieldPlayer>();
			FieldPlayer secondShooter = initiatorOpponent.GetComponent<FieldPlayer>(); //相手初期位置は一つ二つのクロスに絡んでる板としがない
			int breakThru = GetParameter(firstShooter, (int)FieldPlayer.parameterIDs.Toughness) - GetParameter(secondShooter, (int)FieldPlayer.parameterIDs.Toughness); // shooter -　相手初期位置
			// The integer range excludes its upper bound. With toughness 60 against 50, the range
			// is 10..69 and the breakthrough always succeeds; with 40 against 70, the range is
			// -30..9 and only 9 of the 40 values are positive.
			breakThru = Random.Range(breakThru, breakThru + GetParameter(firstShooter, (int)FieldPlayer.parameterIDs.Toughness)); //パワー分調整
			if(breakThru > 0)
			{
				//パス成功やから、opponentFieldPlayerへのExpは要らない
				GainEXP(firstShooter);				
			}
			else
			{
				GainEXP(secondShooter);
			}
			
			//Post Play, SHooter は Through Through 2の人、　相手のGKと対戦する
			Player.SkillID baseSkillId = Player.SkillID.NULL;
			useSkillRatio = 0;
			Player.SkillID usedSkillId = Player.SkillID.NULL;
			
			
			// PostPlay and TechnicalPass are compared, and the higher ratio is kept; on a tie
			// PostPlay stays because the comparison is strict.
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, firstShooter, Player.SkillID.PostPlay))
			{
				useSkillRatio = skillSet.Value;
				usedSkillId = skillSet.Id;
				baseSkillId = Player.SkillID.PostPlay;
			}
			if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, firstShooter, Player.SkillID.TechnicalPass))
			{
				if(useSkillRatio < skillSet.Value)
				{
					useSkillRatio = skillSet.Value;
					usedSkillId = skillSet.Id;
					baseSkillId = Player.SkillID.TechnicalPass;
				}
			}
			
			if(Player.GetSkillUseRatioByLogicID(usedSkillId, firstShooter.ownedSkill) > 0)
			{
                useSkillChecking[(int)UseSkillIndex.ShooterThirdSkill] = usedSkillId + "," + rand + "," + useSkillRatio + "," + firstShooter.GetSkillRatioMutiplier();
			}

			// If the roll passes, the skill's intensity is added to breakThru and recorded as
			// shooterThirdSkill with its base id.
			if(useSkillRatio > 0)
			{
				rand = Random.Range(0,100);
				//馬耳東風しないで、成功する
				if(rand < useSkillRatio)
				{
					GainEXP(firstShooter);
					breakThru = breakThru + firstShooter.GetSkillIntensityByLogicID(baseSkillId, usedSkillId);
					
					//スキル補正
					shooterThirdSkill = usedSkillId;
					usedBaseSkills.shooterThirdSkill_base = baseSkillId;
				}
			}
			
			// breakThru becomes the first success degree, is added to the bonus, and the offence
			// is scaled by the TRIPLE factor.
			degreesOfSuccess[0] = breakThru; //avoid
			lastPassBonus = lastPassBonus + breakThru;
			
			factor = MatchConstantDataManager.Get("TRIPLE_ATTACK_INITIATION_FACTOR").floatValue;
		}
		else
		{	
			factor = MatchConstantDataManager.Get("ATTACK_INITIATION_BASE_FACTOR").floatValue;
		}
		
		// Offence is the initiator's paramID value scaled by factor; defence is the opponent's raw
		// Defense value.
		int opponentDefenceParam = GetParameter(opponentFieldPlayer, (int)FieldPlayer.parameterIDs.Defense);
		int offenceParam = (int)(GetParameter(atackInitiator, paramID) * factor);
		// When a callback is given, it must assign both values because they are out parameters,
		// fully replacing the computed ones, and it may change whichTypeOfShot.
		if(paramSetCallback != null)
		{
			paramSetCallback(atackInitiator, opponentFieldPlayer, out offenceParam, out opponentDefenceParam, ref whichTypeOfShot);
		}
		
		
		Debug.Log("Offense Param = " + offenceParam);
		Debug.Log("Defense Param = " + opponentDefenceParam);
		
		// Both sides are spread by randomAdjuster; the short-pass patterns skip adding to
		// degreesOfSuccess[0] because breakThru already fills it.
		rand = (int)Random.Range(offenceParam , offenceParam * randomAdjuster);
		
		if(FinishPatternID != (int)Formation.FinishPattern.LtoL_ShortPass && FinishPatternID != (int)Formation.FinishPattern.RtoR_ShortPass) //zero for P4, P5 because redundant
			degreesOfSuccess[0] += rand;                      //遠距離の枠が飲まれる時の前半成功ポイント
		int opponentDefenceRandom = (int)Random.Range(opponentDefenceParam , opponentDefenceParam * randomAdjuster);
		
		// The winner gains EXP and loses energy; a tie goes to the defender.
		if(rand > opponentDefenceRandom)
		{
			GainEXP(atackInitiator);
			ReduceFieldPlayerEnergy(atackInitiator);
		}
		else
		{
			GainEXP(opponentFieldPlayer);
			ReduceFieldPlayerEnergy(opponentFieldPlayer);
		}
			
		// The margin moves the bonus either way; an offence roll of 88 against a defence roll of
		// 75 adds 13.
		lastPassBonus = lastPassBonus + (rand - opponentDefenceRandom);  //パス成功の高さ
		
		degreesOfSuccess[1] = lastPassBonus;


		//---------------
		//起動者と守備者の人選ができたところで差が記録
		//起動者への加点処理スキルしかないから、defaultSkillID == おパススキルや

		useSkillRatio = 0;
		
		//スキル持ち
		if(initiatorSkillID != Player.SkillID.NULL)
		{
            // The initiator's own skill is rolled as a percent chance, and a positive use ratio
            // for an owned skill is logged whether or not the roll passes.
            useSkillRatio = atackInitiator.GetSkillUseRatioByLogicID(initiatorSkillID);
			rand = UnityEngine.Random.Range(0,100);
			
            if(Player.GetSkillUseRatioByLogicID(initiatorSkillID, initiator.GetComponent<FieldPlayer>().ownedSkill) > 0)
            {
                useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = initiatorSkillID + "," + rand + "," + useSkillRatio + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
            }
			

			// On success, the skill's intensity is added to the bonus and degreesOfSuccess[1] is
			// refreshed to match.
			if(rand < useSkillRatio)
			{
				Debug.Log(atackInitiator.GetSkillNameByLogicID(initiatorSkillID));
				lastPassBonus = lastPassBonus + atackInitiator.GetSkillIntensityByLogicID(initiatorSkillID);	
				
				initiaterUsedSkill = initiatorSkillID;
				usedBaseSkills.initiaterUsedSkill_base = initiatorSkillID;
				
				degreesOfSuccess[1] = lastPassBonus;
				
				GainEXP(atackInitiator);
				//レンジ系のスキルならは第二判定
				//AnotherInitiatorSkillは、レンジ系じゃないスキルならnullが戻って来て、falseになる。
			}
			else
			{
				// On a failed roll, AnotherInitiatorSkill may offer a second skill, or NULL if
				// there is none. Through ref it fills useActiveSkillRatio, which starts at
				// BASE_INTENSITY_RATIO, for the intensity, and defaultPlayerActiveSkillID for the
				// base-skill record.
				int useActiveSkillRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
				Player.SkillID defaultPlayerActiveSkillID = initiatorSkillID;
				Player.SkillID secondInitiatorSkill = AnotherInitiatorSkill(initiatorSkillID, atackInitiator, ref useActiveSkillRatio, ref defaultPlayerActiveSkillID);
				if(secondInitiatorSkill != Player.SkillID.NULL)
				{
					useSkillRatio = atackInitiator.GetSkillUseRatioByLogicID(secondInitiatorSkill);
					rand = UnityEngine.Random.Range(0,100);
                    if(Player.GetSkillUseRatioByLogicID(secondInitiatorSkill, initiator.GetComponent<FieldPlayer>().ownedSkill) > 0)
                    {
                        useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = secondInitiatorSkill + "," + rand + "," + useSkillRatio + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
                    }
					
					if(rand < useSkillRatio)
					{
						Debug.Log(atackInitiator.GetSkillNameByLogicID(secondInitiatorSkill));
						GainEXP(atackInitiator);
						lastPassBonus = lastPassBonus + atackInitiator.GetSkillIntensityByLogicID(secondInitiatorSkill, useActiveSkillRatio);	
						
						initiaterUsedSkill = secondInitiatorSkill;
						usedBaseSkills.initiaterUsedSkill_base = defaultPlayerActiveSkillID;
						
						degreesOfSuccess[1] = lastPassBonus;
					}
				}
			}
		}
		// The attack continues whether or not any initiator skill fired.
		return true;
	}
}
