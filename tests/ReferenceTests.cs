/*
 * Checks the reference data the game reads: part codes and prices, skill codes, and the tournament
 * and race definitions. Snail builds the preview snail hierarchy of named body, shell and bone
 * objects; this file's preview test drives SetSnailPartsScript on it, and the tuning shop scene in
 * ShopTests reuses it.
 */
using System.Linq;
using AssemblyCSharp.Game;
using AssemblyCSharp.Reference;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ReferenceTests : GameTest
	{
		[Fact]
		public void ThePartCatalogueRoundTripsAndPricesByTheShippedEdition()
		{
			Assert.Equal(GameConfiguration.BusinessModel.Free, GameConfiguration.Instance.businessModel);
			// A body code survives encoding and decoding: body 4 comes back as the part named
			// Grumpy at price 0 in the free business model.
			SnailParts grumpy = BodypartLoader.DecodeFromCode(BodypartLoader.CodeFromBodyPart(SelectedPartMode.BODY, 4));
			Assert.Equal("Grumpy", grumpy.name);
			Assert.Equal(0, grumpy.price);
			Assert.Equal(new[] { 50, 3000, 15000 }, new[] { 1, 2, 3 }.Select(t => BodypartLoader.DecodeFromCode(BodypartLoader.CodeFromBodyPart(SelectedPartMode.EXTENSION, t)).price));
			Assert.Equal(8, BodypartLoader.GetAllPartCodeByPartType(SelectedPartMode.ADORNMENT).Length);
			// A part number with no code, here body 5, encodes as -1.
			Assert.Equal(-1, BodypartLoader.CodeFromBodyPart(SelectedPartMode.BODY, 5));
		}

		[Fact]
		public void ASkillDecodesToANewSkillWithItsLevelsCharge()
		{
			SkillBase bomb = SkillCode.Decode(1, 2);
			Assert.Equal(5, bomb.SkillCharge);
			// Each Decode builds a new object, so callers never share one skill instance.
			Assert.NotSame(bomb, SkillCode.Decode(1, 2));
			Assert.Equal(3, SkillCode.Decode(1, 9).Level);
			// Skill code 5 at level 1 decodes with charge -1, the same charge the skills screen
			// test saves for it.
			Assert.Equal(-1, SkillCode.Decode(5, 1).SkillCharge);
			Assert.Equal(8, SkillCode.allSkillCode.Length);
		}

		[Fact]
		public void ARacesPlayersTrackRewardsAndFixedRewardsComeFromTheFile()
		{
			TournamentControl tc = TournamentControl.getInstance();
			Assert.Equal(new[] { 1, 2, 3, 4 }, tc.Tournaments.Keys.OrderBy(k => k));
			Assert.Equal("Rimy Pines", tc.Tournaments[2].Name);
			Assert.Equal(8, tc.Tournaments[2].Races.Count);

			// Race 2 of tournament 1 has an AI player 1 at speed 3, a human player 2, three stars
			// on the track and a single skin reward for adornment 4.
			RaceInfo second = tc.Tournaments[1].Races[2];
			Assert.Equal(PlayerControl.AI, second.Players[1].ControlledBy);
			Assert.Equal(PlayerControl.Human, second.Players[2].ControlledBy);
			Assert.Equal(3, second.Players[1].AiInfo.Speed);
			Assert.Equal(3, second.OnField.Count(r => r.Key == RewardsOnField.STAR));
			RewardInfo skin = second.Rewards.Single();
			Assert.Equal(RewardType.SKIN, skin.RewardType);
			Assert.Equal(SelectedPartMode.ADORNMENT, skin.Conv.PartType);
			Assert.Equal(4, skin.Conv.ValueToSet);

			// The boss race's stored time starts at -1 and its fixed rewards come in the order
			// skill level, then coins.
			RaceInfo boss = tc.Tournaments[1].Races[4];
			Assert.True(boss.Players[1].AiInfo.IsBoss);
			Assert.Equal(new[] { RewardType.SET_SKILL_LEVEL, RewardType.COINS }, boss.Rewards.Select(r => r.RewardType));
			Assert.Equal(-1, boss.RaceTime);
			Assert.Equal(1, boss.StartNameFadeTime);
		}

		/// <summary>
		/// Builds the preview snail under an object from Inactive, so a caller can add
		/// SetSnailPartsScript before any Awake runs: one body per NUMBER_OF_BODIES with its own
		/// Diffuse material, and under Bone029 the shells, the tier-2 shell variant and Bone034,
		/// which receives the adornment.
		/// </summary>
		internal static GameObject Snail()
		{
			GameObject root = Inactive("snail");
			for (int i = 1; i <= SetSnailPartsScript.NUMBER_OF_BODIES; i++) {
				// D2 pads the index to two digits, so i = 2 names body_02.
				GameObject body = new GameObject(string.Format("body_{0:D2}", i), typeof(MeshRenderer));
				body.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
				body.transform.parent = root.transform;
			}
			GameObject shells = new GameObject("Bone029");
			shells.transform.parent = root.transform;
			new GameObject("Bone030").transform.parent = shells.transform;
			for (int i = 1; i <= SetSnailPartsScript.NUMBER_OF_SHELLS; i++) {
				new GameObject(string.Format("shell_{0:D2}", i), typeof(MeshRenderer)).transform.parent = shells.transform;
			}
			new GameObject("shell_01_tier_02", typeof(MeshRenderer)).transform.parent = shells.transform;
			new GameObject("Bone034").transform.parent = shells.transform;
			return root;
		}

		[Fact]
		public void TheSnailShowsOneBodyOneShellAndItsAdornmentWithItsOffsets()
		{
			GameObject root = Snail();
			SetSnailPartsScript parts = root.AddComponent<SetSnailPartsScript>();
			root.SetActive(true);
			root.transform.position = new Vector3(5, 0, 0);
			// With head 2, extension 2 and adornment 3, only body_02 renders, the one visible
			// shell is shell_01_tier_02, and the adornment clone sits under Bone034 at fixed
			// offsets, while the root keeps its own position.
			parts.head = 2;
			parts.extension = 2;
			parts.adornment = 3;

			Assert.Equal(new[] { "body_02" }, root.transform.Cast<Transform>().Where(t => t.name.StartsWith("body") && t.renderer.enabled).Select(t => t.name));
			Transform shells = root.transform.Find("Bone029");
			Assert.Equal(new[] { "shell_01_tier_02" }, shells.Cast<Transform>().Where(t => t.renderer != null && t.renderer.enabled).Select(t => t.name));
			Transform adornment = shells.Find("Bone034").GetChild(0);
			Assert.Equal("snail_props_head_03(Clone)", adornment.name);
			Assert.Equal(new Vector3(0f, -0.07f, 0.01f), adornment.localPosition);
			Assert.Equal(new Vector3(0.55f, 0.55f, 0.55f), adornment.localScale);
			Assert.Equal(new Vector3(5, 0, 0), root.transform.position);

			// Setting the head to 1 moves the same adornment to y -0.04, so its offset depends on
			// the body.
			parts.head = 1;
			parts.adornment = 3;
			Assert.Equal(-0.04f, shells.Find("Bone034").GetChild(0).localPosition.y, 4);

			// Hiding turns the body off; showing again brings it back.
			parts.Hidden = true;
			Assert.False(root.transform.Find("body_01").renderer.enabled);
			parts.Hidden = false;
			Assert.True(root.transform.Find("body_01").renderer.enabled);

			// Turning on the blend puts the custom texture in the body material's _TexMat2 slot
			// and raises MaterialBlendFinished within 1.6 seconds.
			bool blended = false;
			parts.MaterialBlendFinished += p => blended = true;
			Material skin = new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(4, 4) };
			parts.CustomMaterial = skin;
			parts.UseCustomMaterial = true;
			parts.UseMaterialBlend = true;
			Material blend = root.transform.Find("body_01").renderer.material;
			Assert.Same(skin.mainTexture, blend.GetTexture("_TexMat2"));
			EngineHost.Run(1.6f);
			Assert.True(blended);

			// With head and shell 7, the special ability must make the emitter named
			// dragos_fireflame_01 under the snail emit.
			ParticleEmitter flame = new GameObject("dragos_fireflame_01", typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
			flame.transform.parent = root.transform;
			parts.head = 7;
			parts.shell = 7;
			parts.HandleUseSpecialAbility(SelectedPartMode.SKIN, 7);
			Assert.True(flame.particleCount > 0);

			GameObject tool = new GameObject("tool");
			ExtractSnailParts extract = tool.AddComponent<ExtractSnailParts>();
			Scenes.Set(extract, "snail", root.transform);
			// asd acts on its fields: with extractShell and execute set and shell 4, one frame
			// later it reports the extraction and an object named shell_04 exists.
			asd trigger = tool.AddComponent<asd>();
			trigger.ess = extract;
			trigger.extractShell = trigger.execute = true;
			trigger.shell = 4;
			Frames(1);
			Assert.Equal("shell extracted", trigger.message);
			Assert.NotNull(GameObject.Find("shell_04"));
		}
	}
}
