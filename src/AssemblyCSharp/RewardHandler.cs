/*
 * Tracks which player collects each map reward and turns the result into saved progress and
 * analytics at race end. checkReward is called repeatedly during a race. Its first call sorts the
 * map's rewards by position and gives every player an empty list, and each call hands any reward
 * that players have passed to one player and then removes it from the map. saveGame reads those
 * per-player lists for the owning player, so checkReward must have run at least once before it. On
 * a win saveGame updates the stored race record, coins, skins and skills, and on a first
 * completion it raises showRewards.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp.Game;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Reference;
namespace AssemblyCSharp
{
	public class RewardHandler
	{
		/// <summary>
		/// Signature of handlers for showRewards, which saveGame raises only the first time a race
		/// is completed.
		/// </summary>
		public delegate void AbleToReward();

		public event AbleToReward showRewards;
		private TournamentControl myTournamentControl;

		/// <summary>
		/// Rewards collected so far, keyed by player id, with one entry per field created on the
		/// first checkReward call.
		/// </summary>
		Dictionary<int,List<Reward>> rewards = new Dictionary<int, List<Reward>> ();

		/// <summary>
		/// True until checkReward has done its one-time sorting and setup.
		/// </summary>
		private bool firstCheck;

		private Map myMap;
		private static RewardHandler global_RewardHandler_reference;

		public RewardHandler ()
		{
			// Each new instance replaces the static reference, so getGlobalReference returns the
			// most recently constructed handler.
			global_RewardHandler_reference = this;
			firstCheck = true;
		}

		public void checkReward()
		{
			if(firstCheck)
			{
				myMap = Map.getGlobalReference();
				
				// Ascending order by position lets the loop below stop at the first reward nobody
				// has reached, because every later reward lies even farther ahead.
				myMap.Rewards.Sort(delegate(Reward r1, Reward r2)
				{
					if (r1.Position == r2.Position) return 0;
					else if (r1.Position > r2.Position) return 1;
					else return -1;
				});
				
				foreach(Field i in myMap.GetFieldList())
				{
					// Dictionary.Add throws if two fields share a player id.
					rewards.Add(i.MyPlayer.Id, new List<Reward>());
				}
				firstCheck = false;
			}
			
			List<Reward> itemsToRemove = new List<Reward>();
			
			int winnerId = 0;
			float shortestDistance;
			
			bool contains;
			
			foreach(Reward i in myMap.Rewards)
			{
				contains = false;
				// -1 is below any real distance, so the first player at or past the reward always
				// becomes the candidate.
				shortestDistance = -1;
				foreach(Field j in myMap.GetFieldList())
				{
					if(j.MyPlayer.Position >= i.Position)
					{
						// Keeps the player farthest beyond the reward. Example: with a reward at
						// 10 and players at 25 and 15, the distances are 15 and 5. 15 beats -1 and
						// 5 does not beat 15, so the player at 25 wins.
						if(j.MyPlayer.Position - i.Position > shortestDistance)
						{
							winnerId = j.MyPlayer.Id;
							shortestDistance = j.MyPlayer.Position - i.Position;
						}
						contains = true;
					}
				}				
				
				// No player has reached this reward, so none of the later ones have been reached
				// either.
				if(!contains) break;

				try
				{
					// An id without a list is logged, and the reward still expires and leaves the
					// map.
					rewards[winnerId].Add(i);
				}
				catch (System.Exception e) {UnityEngine.Debug.Log(e);}

				i.expire(myMap.GetField(winnerId).MyPlayer);
				// Removal is deferred because changing myMap.Rewards inside its own foreach would
				// throw.
				itemsToRemove.Add(i);
			}
			if(itemsToRemove.Count != 0)
			{
				foreach(Reward i in itemsToRemove)
				{
					myMap.Rewards.Remove(i);
				}
			}
		}
		
		/// <summary>
		/// Builds the end-of-race summary for the owning player with the keys win, stars and coins.
		/// On a win it also persists progress, and in both cases it logs analytics for the selected
		/// tournament and race before returning the summary.
		/// </summary>
		public Dictionary<string, string> saveGame()
		{
			Player myPlayer = RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer;
			Dictionary<string, string> returnValue = new Dictionary<string, string>();
			// A race_position statistic of 1 counts as a win, and only then is anything saved.
			if(myPlayer.Statistics.getItem("race_position") == 1)
			{
				returnValue.Add("win", "y");

				RacesDB races = RacesDB.getInstance();
				races.DontClearTournamentsContainerOnLoad = false;
				races.load();
				
				TournamentInfo tournamentData = new TournamentInfo();
				myTournamentControl = TournamentControl.getInstance();
				
				RaceInfo raceData = new RaceInfo();
				
				try
				{
					// A missing tournament or race entry is created empty and saved, so the
					// lookups below and the write-back at the end find an entry.
					tournamentData = races.Tournaments[myTournamentControl.SelectedTournament];
				}
				catch (System.Exception i)
				{
					UnityEngine.Debug.Log("nem lĂ©tezik mĂ©g a tournament ezĂ©rt lĂ©trehozok egy Ăşjjat");
					UnityEngine.Debug.Log(i.ToString());
					TournamentInfo newTournament = new TournamentInfo();
					tournamentData = newTournament;
					races.Tournaments.Add(myTournamentControl.SelectedTournament, newTournament);
					races.save();
				}
				try
				{
					raceData = tournamentData.Races[myTournamentControl.SelectedRace];
				}
				catch (System.Exception i)
				{
					UnityEngine.Debug.Log("nem lĂ©tezik mĂ©g a race ezĂ©rt lĂ©trehozok egy Ăşjjat");
					UnityEngine.Debug.Log(i.ToString());
					RaceInfo newRace = new RaceInfo();
					raceData = newRace;
					races.Tournaments[myTournamentControl.SelectedTournament].Races.Add(myTournamentControl.SelectedRace, newRace);
					races.save();
				}
				
				List<Reward> rewardList = new List<Reward>();
				
				List<Reward> coins = new List<Reward>();
				List<Reward> stars = new List<Reward>();
				
				// Throws if checkReward has not run, since the per-player lists are created there.
				rewardList = rewards[myPlayer.Id];
				
				foreach(Reward i in rewardList)
				{
					// Every reward that is not coins counts as a star.
					if(i.MyRevard == RewardsOnField.COINS)
					{
						coins.Add(i);
					}
					else
					{
						stars.Add(i);
					}
				}
				returnValue.Add("stars", stars.Count.ToString());
				returnValue.Add("coins", coins.Count.ToString());


				// -1 marks a race with no stored time, so the first win always records its time,
				// and later wins keep the smaller time.
				if(raceData.RaceTime > myPlayer.Statistics.getItem("race_time") || raceData.RaceTime == -1)
					raceData.RaceTime = myPlayer.Statistics.getItem("race_time");
				
				// Collected coins are added on every win, not just the first.
				CoinsDB.getInstance().CoinCount += coins.Count;		
				

				// Stars keep the best count ever reached.
				if(stars.Count > raceData.StarsAquired)
				{
					raceData.StarsAquired = stars.Count;
				}
				
				// The configured one-time rewards come from TournamentControl's data and are
				// granted only while the stored record is not yet completed.
				if(!raceData.IsCompleted)
				{
					
					Dictionary<int, TournamentInfo> rewardsTournament = myTournamentControl.Tournaments;
					Dictionary<int, RaceInfo> rewardsRace = rewardsTournament[myTournamentControl.SelectedTournament].Races;
					List<RewardInfo> rewardRewards = rewardsRace[myTournamentControl.SelectedRace].Rewards;
					
					foreach(RewardInfo i in rewardRewards)
					{
						if(i.RewardType == RewardType.COINS)
						{
							CoinsDB.getInstance().CoinCount += i.Conv.Coins;
						}
						if(i.RewardType == RewardType.SKIN)
						{
							// HEAD maps to BODY, and NONE also maps to BODY but is skipped by the
							// check below.
							SnailPartType partTypeToUnlock = SnailPartType.BODY;
							if(i.Conv.PartType == SelectedPartMode.ADORNMENT) partTypeToUnlock = SnailPartType.ADORNMENT;
							if(i.Conv.PartType == SelectedPartMode.NONE) partTypeToUnlock = SnailPartType.BODY;
							if(i.Conv.PartType == SelectedPartMode.HEAD) partTypeToUnlock = SnailPartType.BODY;
							if(i.Conv.PartType == SelectedPartMode.SHELL) partTypeToUnlock = SnailPartType.SHELL;
							
							if(i.Conv.PartType != SelectedPartMode.NONE)
							{
								SkinsDB.getInstance().load();
								if(!SkinsDB.getInstance().isPartUnlocked(partTypeToUnlock, i.Conv.ValueToSet, DBObj.Snails.loadCurrentSnail().Name))
									SkinsDB.getInstance().unlockSkin(partTypeToUnlock, i.Conv.ValueToSet, DBObj.Snails.loadCurrentSnail().Name);
							}
						}							
						if(i.RewardType == RewardType.SET_SKILL_LEVEL)
						{
							string snailName_ = DBObj.Snails.loadCurrentSnail().Name;
							
							List<Skills> skillList = Skills.loadAllSnailSkills(snailName_);
							
							bool doAdd = false;
							bool hasIt = false;
							
							// hasIt records whether the snail owns this skill code at any level.
							// doAdd is set when it does and the skill decoded at the target level
							// has a charge other than -1.
							foreach(Skills j in skillList)
							{
								if(j.SkillCode == i.Conv.SkillCode)
								{
									hasIt = true;
									if(SkillCode.Decode(i.Conv.SkillCode, i.Conv.ValueToSet).SkillCharge != -1)
									{
										doAdd = true;
									}
								}
							}
							
							if(doAdd)
							{
								SkillBase skill = SkillCode.Decode(i.Conv.SkillCode, i.Conv.ValueToSet);
								List<Skills> ownedSkills = Skills.loadAllSnailSkills(snailName_);
								Skills toSave = null;
								foreach(Skills j in ownedSkills)
								{
									// Charge is added only to the owned entry at exactly the
									// target level, and if none matches, nothing is saved.
									if(j.SkillCode == i.Conv.SkillCode && j.SkillLevel == i.Conv.ValueToSet)
									{
										toSave = j;
									}
								}

								if(toSave != null)
								{
									toSave.SkillCharge += skill.SkillCharge;
									toSave.save(true);
								}
									
							}
							
							
							// A skill the snail lacks is created with the decoded level's charge.
							if(!hasIt)
							{
								SkillBase skill = SkillCode.Decode(i.Conv.SkillCode, i.Conv.ValueToSet);
								Skills skillToAdd = new Skills(snailName_, skill.SkillCode, skill.Level, SkillCode.Decode(skill.SkillCode, skill.Level).SkillCharge);
								
								skillToAdd.save(true);
								List<Skills> aeti = CurrentSkills.load(snailName_);
								// The new skill is equipped only while fewer than 6 skills are
								// current, and the current list is rebuilt from the stored one
								// plus the new code.
								if(aeti.Count < 6)
								{
									CurrentSkills current = new CurrentSkills();
									current.Name = snailName_;
									foreach(Skills j in CurrentSkills.load(snailName_))
									{
										current.ActualSkills.Add(j.SkillCode);
									}
									current.ActualSkills.Add(i.Conv.SkillCode);
									current.save();
								}
								// The skill is recorded in NewSkillsDB whether or not it was
								// equipped.
								NewSkillsDB.Add(i.Conv.SkillCode, i.Conv.ValueToSet);
								NewSkillsDB.Save();
							}
						}
					}
				}
				// Checked before IsCompleted is set below, so listeners hear only about a first
				// completion.
				if(!raceData.IsCompleted && showRewards != null)
				{
					showRewards();
				}
				raceData.IsCompleted = true;
				raceData.IsTutorialCompleted = true;
				CoinsDB.getInstance().save();
				SkinsDB.getInstance().save();
				// The updated record is written back into the loaded races and saved last.
				races.Tournaments[myTournamentControl.SelectedTournament].Races[myTournamentControl.SelectedRace] = raceData;
				races.save();
			}
			else
			{
				// A loss returns the same counts but saves nothing.
				returnValue.Add("win", "n");
				List<Reward> rewardList_ = new List<Reward>();
				
				List<Reward> coins_ = new List<Reward>();
				List<Reward> stars_ = new List<Reward>();
				
				rewardList_ = rewards[myPlayer.Id];
				
				foreach(Reward i in rewardList_)
				{
					if(i.MyRevard == RewardsOnField.COINS)
					{
						coins_.Add(i);
					}
					else
					{
						stars_.Add(i);	
					}
				}	
				returnValue.Add("stars", stars_.Count.ToString());
				returnValue.Add("coins", coins_.Count.ToString());
			}
			
			Dictionary<string, string> customData = new Dictionary<string, string>();
			// Tournament 1 logs the summary under a per-race event name, while tournaments 2 to 4
			// log only the race number. TapJoy actions fire for races 1 and 4 of tournament 1 and
			// for race 8 of tournament 2.
			switch(TournamentControl.getInstance().SelectedTournament)
			{
				case 1:
					switch(TournamentControl.getInstance().SelectedRace)
					{
						case 1:
							FlurryLogger.LogEvent("lvl_1_end", returnValue);
							TapJoyManager.Instance.ActionComplete (TapJoyActionIDs.Instance.tour1Lvl1Completed);
						break;
						case 2:
							FlurryLogger.LogEvent("lvl_2_end", returnValue);
						break;
						case 3:
							FlurryLogger.LogEvent("lvl_3_end", returnValue);
						break;
						case 4:
							FlurryLogger.LogEvent("lvl_4_end", returnValue);
							TapJoyManager.Instance.ActionComplete (TapJoyActionIDs.Instance.tour1Lvl4Completed);
						break;
						default:
							break;
					}
					
				break;
				case 2:
				
					customData.Add("raceNumber", TournamentControl.getInstance().SelectedRace.ToString());
					FlurryLogger.LogEvent("lvl_end_rimy_pines_"+TournamentControl.getInstance().SelectedRace, customData);
					if(TournamentControl.getInstance().SelectedRace == 8){
						TapJoyManager.Instance.ActionComplete(TapJoyActionIDs.Instance.tour2Lvl8Completed);
					}
				break;
				case 3:
					customData.Add("raceNumber", TournamentControl.getInstance().SelectedRace.ToString());
					FlurryLogger.LogEvent("lvl_end_halloween", customData);
				break;
				case 4:
					customData.Add("raceNumber", TournamentControl.getInstance().SelectedRace.ToString());
					FlurryLogger.LogEvent("lvl_end_desert_run", customData);
				break;
			}
			return returnValue;
		}
		
		/// <summary>
		/// Logs every collected reward and then each player's coin and star totals, with the
		/// counters reset for each player.
		/// </summary>
		public void printReward()
		{
			int count_star = 0;
			int count_coin = 0;
			foreach(KeyValuePair<int, List<Reward>> i in rewards)
			{
				count_star = 0;
				count_coin = 0;
				foreach(Reward j in i.Value)
				{
					UnityEngine.Debug.Log ("Player"+i.Key.ToString()+" reward: "+j.MyRevard.ToString());
					if(j.MyRevard == RewardsOnField.COINS)
					{
						count_coin++;
					}
					else
					{
						count_star++;	
					}
				}	
				UnityEngine.Debug.Log ("Player"+i.Key.ToString()+" Ă¶sszes coin: "+count_coin.ToString());
				UnityEngine.Debug.Log ("Player"+i.Key.ToString()+" Ă¶sszes star: "+count_star.ToString());
			}
		}
		
		/// <summary>
		/// Throws for an id with no entry, such as before the first checkReward call.
		/// </summary>
		public List<Reward> playerRewardsByID(int id)
		{
			return rewards[id];
		}
		public static RewardHandler getGlobalReference()
		{
			return global_RewardHandler_reference;
		}
	}
}
