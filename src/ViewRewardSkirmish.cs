/*
 * Animates and sounds a reward on the field when its Reward reports being executed by a player.
 * Assigning MyReward subscribes the handler, which removes the glow child of a star reward, plays
 * a fly-off clip toward the collecting player's side, and stops then replays the matching effect
 * clip.
 */
using System;
using AssemblyCSharp;
using AssemblyCSharp.Debug.LogInterface;
using AssemblyCSharp.Game;
using UnityEngine;

public class ViewRewardSkirmish : MonoBehaviour
{
	private Reward myReward;

	public Reward MyReward
	{
		get
		{
			return this.myReward;
		}
		set
		{
			this.myReward = value;
			this.myReward.IAmExecuted += new Reward.executed(this.HandleMyRewardhandleIAmExecuted);
		}
	}

	private void HandleMyRewardhandleIAmExecuted(Player p)
	{
		AudioClipRepository audioRepository = AudioClipRepository.getInstance();
		if (this.myReward.MyRevard == RewardsOnField.STAR)
		{
			UnityEngine.Object.Destroy(base.gameObject.transform.Find("coinshell_glow").gameObject);
		}
		// Player id 1 flies left; any other id flies right.
		if (p.Id == 1)
		{
			base.gameObject.animation.Play("flyleft");
		}
		else
		{
			base.gameObject.animation.Play("flyright");
		}
		if (this.myReward.MyRevard == RewardsOnField.STAR)
		{
			audioRepository.stopAllAudioSources(audioRepository.race_Shell);
			audioRepository.playAudioSource(audioRepository.race_Shell, false, AudioType.EFFECTS);
		}
		else
		{
			audioRepository.stopAllAudioSources(audioRepository.race_Coin);
			audioRepository.playAudioSource(audioRepository.race_Coin, false, AudioType.EFFECTS);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
