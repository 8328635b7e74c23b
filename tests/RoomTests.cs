// The room: taps on the floor and on room objects, the owned toys, the room's textures.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests room behaviour on the scene built by MainScene.Build, with each test adding its own room
/// objects through the build callback. Floor taps and toy taps are driven by sending FingerEnd
/// messages or calling a detector directly, and room textures by changing the player's shop
/// experience. The tests then check pet state, game state, scene objects, textures and analytics
/// events.
/// </summary>
public class RoomTests
{
	[Fact]
	public void FloorTapSendsTheFreePetThereWithAPointerThatGoesAway()
	{
		TouchTarget floor = null;
		MainScene s = MainScene.Build(null, x =>
		{
			floor = Host.Child(x.root, "Floor", typeof(TouchTarget)).GetComponent<TouchTarget>();
			// The pointer prefab is cloned on each valid floor tap and lasts one second, the value
			// destoryTime is set to.
			floor.pointerObj = Host.Prefab(null, "pointer");
			floor.destoryTime = 1f;
		});
		Assert.True(MainScene.PetIdle());
		Vector3 spot = new Vector3(1f, 0f, -1f);
		floor.SendMessage("FingerEnd", new FingerTouch(spot, Vector2.zero));   // the pet is in the player's hands
		Assert.Null(GameObject.Find("pointer(Clone)"));

		// Leaving game mode frees the pet, so the next floor tap sends it to the spot.
		MainScene.Press(s, GameViewBtnType.LeaveGameMode);
		floor.SendMessage("FingerEnd", new FingerTouch(spot, Vector2.zero));
		Assert.Equal(PetOwnBehaviourState.MoveToTarget, s.pet.currentPetOwnBehaviourState);
		Assert.Equal(spot, GameObject.Find("pointer(Clone)").transform.position);
		floor.SendMessage("FingerEnd", new FingerTouch(spot * 2f, Vector2.zero));   // one pointer at a time, the last target counts
		// Exactly one clone, at the second spot, shows that the first pointer is removed when a
		// new target is set.
		GameObject[] pointers = System.Array.FindAll((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), g => g.name == "pointer(Clone)");
		Assert.Equal(spot * 2f, Assert.Single(pointers).transform.position);
		// The pet heads there at once, or keeps it for when its clip lets it move.
		object pending = typeof(PetBehaviourController).GetField("_toTargetPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s.pet);
		Assert.True(s.pet.agent.destination == spot * 2f || (Vector3)pending == spot * 2f);
		// 1.1 seconds is just past destoryTime.
		Engine.RunSeconds(1.1f);
		Assert.Null(GameObject.Find("pointer(Clone)"));
	}

	[Fact]
	public void OwnedToysShowInTheRoomAndATapPlaysThePetsClipWithACooldown()
	{
		MainScene s = MainScene.Build(null, x =>
		{
			var env = Host.Child(x.root, "Env", typeof(BundledAnimationsObject)).GetComponent<BundledAnimationsObject>();
			env.animationObj = new List<GameObject>();
			// Each toy gets a 5-second idle clip and a detector, and starts inactive. Only owned
			// toys are expected to show: the ball and mouse, not the scratch post.
			foreach (string toy in new[] { "toy_scratchPost", "toy_ball", "toy_mouse" })
			{
				GameObject t = Host.Child(env.gameObject, toy, typeof(Animation));
				t.GetComponent<Animation>().AddClip(new AnimationClip { length = 5f }, "idle");
				Host.Child(t, "detector", typeof(EnvInteractiveDetector));
				t.active = false;
				env.animationObj.Add(t);
			}
			Host.Child(x.root, "GenEnv", typeof(GenEnvController)).GetComponent<GenEnvController>().bundledAnimationsObj = env;
			Host.Child(x.root, "EnvInteractive", typeof(EnvInteractiveController)).GetComponent<EnvInteractiveController>().petBehaviourController = x.pet;
		});
		GameObject ball = GameObject.Find("toy_ball");
		Assert.NotNull(GameObject.Find("toy_mouse"));
		Assert.Null(GameObject.Find("toy_scratchPost"));
		Assert.True(ball.animation.isPlaying);
		var detector = ball.GetComponentInChildren<EnvInteractiveDetector>();
		// The ball's detector maps to the shop item Toys_6, whose animation data the pet's clip is
		// looked up by.
		Assert.Equal("Toys_6", GameData.GetFullName(detector.itemType, detector.itemIndex));

		Assert.True(MainScene.PetIdle());
		// The detector is called directly with null touch data.
		detector.FingerEnd(null);
		Assert.Equal(GameState.InInteractive, MainSceneController.CurrentGameState);
		Assert.Contains(GameData.ShopAnimationDatas["Toys_6"], s.anim.currentPlayingClips);
		// Each interaction logs one "Environment Interactive" event.
		int played = FlurryController.Events.FindAll(e => e.Name == "Environment Interactive").Count;
		Assert.Equal(1, played);

		Assert.True(MainScene.PetIdle());
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		detector.FingerEnd(null);   // still cooling down
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		// After 1.1 seconds the cooldown has passed and a tap starts the interaction again.
		Engine.RunSeconds(1.1f);
		detector.FingerEnd(null);
		Assert.Equal(GameState.InInteractive, MainSceneController.CurrentGameState);
	}

	[Fact]
	public void RoomTexturesFollowThePlayersLevelForwardOnly()
	{
		Host.Boot();
		var room = new GameObject("Room");
		room.active = false;
		var env = MainScene.Fill(room.AddComponent<EnviromentTextureController>());
		var tex = new Dictionary<string, Texture>();
		// Five textures per set are registered under path + "scene_" + i and kept in tex under
		// path + i for reference comparison.
		foreach (EnviromentTextureData d in GameData.EnviromentTextureDatas)
			for (int i = 0; i < 5; i++)
				Resources.Add(d.texturePath + "scene_" + i, tex[d.texturePath + i] = new Texture2D(4, 4));
		string set0 = GameData.EnviromentTextureDatas[0].texturePath, set1 = GameData.EnviromentTextureDatas[1].texturePath;
		room.active = true;
		Engine.Step();
		Assert.Same(tex[set0 + 0], env.wallRen.material.mainTexture);

		// Setting shop exp to the amount needed at set 1's unlock level brings the player to that
		// level. The floor then shows set 1's texture 0 and the table its texture 3.
		GameController.SetShopExp(GameData.ShopLevelUpDatas[GameData.EnviromentTextureDatas[1].unlockLv].levelUpExpNeed);
		Assert.Equal(GameData.EnviromentTextureDatas[1].unlockLv, GameData.CurrentPlayerData.playerLv);
		Assert.Same(tex[set1 + 0], env.floorRen.material.mainTexture);
		Assert.Same(tex[set1 + 3], env.tableRen.material.mainTexture);
	}
}
