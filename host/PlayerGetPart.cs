/*
 * Registers the PlayerGet scene builder, a `present` command and a `show` describer with the host
 * shell. Build creates the scene's objects and puts each in the PlayerGetScene field that names
 * it. Present needs that scene loaded: it looks up the owned footballer and the user's uniform for
 * its position, then hands both to StartAction. Describe reports what `show` prints for
 * animations, avatar and camera positions, and the fade's alpha.
 */
using System.Linq;
using PlayerAvatar;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The new-player presentation: the PlayerGet scene as its scene file holds it (PlayerGetScene with
	/// the objects its fields name, the iTweenPath paths, the trigger points Trigger1–5 on the player's
	/// run, "Main Camera" and "GetMessageShine" with ActionPlayer). `present OWNED_ID` starts it for one
	/// of the user's footballers in the user's uniform for its position, as the gacha would after a draw.
	/// </summary>
	public class PlayerGetPart : IHostPart
	{
		public void Register()
		{
			Engine.Scenes["PlayerGet"] = Build;
			// long.Parse throws on a missing or non-numeric id; Shell.Execute catches that and
			// prints it as an error.
			Shell.Commands["present"] = a => Present(long.Parse(a[0]));
			Shell.Describers.Add(Describe);
		}

		static string Describe(Component c)
		{
			switch (c) {
			case Animation anim:
				// Picks the first AnimationId other than Kind whose label is playing.
				// FirstOrDefault falls back to the enum's default value when none plays, so the
				// next line checks again before reporting.
				var id = System.Enum.GetValues(typeof(AnimationId)).Cast<AnimationId>().FirstOrDefault(i => i != AnimationId.Kind && anim.IsPlaying(i.GetLabel()));
				return anim.IsPlaying(id.GetLabel()) ? "plays " + id.GetLabel() : null;
			case AvatarController _:
			case Camera _:
				return "at " + c.transform.position;
			case ScreenFadeInOut fade:
				// Alpha is printed to two decimals, so 0.5 shows as "0.50".
				return "fade alpha " + fade.renderer.material.color.a.ToString("0.00");
			default:
				return null;
			}
		}

		static GameObject Child(GameObject parent, string name, float x, float y, float z)
		{
			GameObject go = Make.Child(parent, name);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static void Path(GameObject parent, string name, params float[] xyz)
		{
			var path = Make.Child(parent, name).AddComponent<iTweenPath>();
			// The path is registered under the same name as its object, so it can be looked up by
			// that name.
			path.pathName = name;
			// Reads the floats as x,y,z triples; a trailing one or two leftovers are dropped
			// because i + 2 must stay inside the array. Nine floats give three nodes, seven give
			// two.
			for (int i = 0; i + 2 < xyz.Length; i += 3) path.nodes.Add(new Vector3(xyz[i], xyz[i + 1], xyz[i + 2]));
		}

		static void Build()
		{
			var root = new GameObject("PlayerGetScene");
			PlayerGetScene scene = root.AddComponent<PlayerGetScene>();
			new GameObject("field_ground0");

			// The player runs along z: PPath1–4 end to end, each trigger just before its path's end.
			var paths = new GameObject("Paths");
			Path(paths, "PPath1", 0, 0, 0, 0, 0, 8);
			Path(paths, "PPath2", 0, 0, 8, 0, 0, 16);
			Path(paths, "PPath3", 0, 0, 16, 0, 0, 24);
			Path(paths, "PPath4", 0, 0, 24, 0, 0, 32);
			// PPath5 spans z 30 to 32, overlapping the last stretch of PPath4.
			Path(paths, "PPath5", 0, 0, 30, 0, 0, 32);
			Path(paths, "BPath1", 1, 0, 24, 0.5f, 1, 34);
			Path(paths, "CPath4", -4, 1.5f, 28, -4, 1.5f, 28);
			Path(paths, "CPath6", -4, 1.5f, 28, -3, 1.5f, 33, 0, 1.5f, 36);
			Path(paths, "CPath7", 0, 1.5f, 36, 0, 1.5f, 36);
			Path(paths, "WPath1", -700, 0, 0, 0, 0, 0);
			Path(paths, "WPath2", -700, 0, 0, 0, 0, 0);
			Path(paths, "MPath1", -700, -200, 0, 0, -200, 0);
			Path(paths, "MPath2", -700, -200, 0, 0, -200, 0);
			Path(paths, "SPath1", 0, 640, 0, 0, -640, 0);
			// Trigger4 at z 27 lies midway on PPath4, and Trigger5 at z 31 sits one unit before
			// PPath4 and PPath5 end at 32.
			float[] triggerZ = { 7, 15, 23, 27, 31 };
			for (int i = 0; i < triggerZ.Length; i++) {
				GameObject trigger = Child(null, "Trigger" + (i + 1), 0, 0, triggerZ[i]);
				// As a trigger, its collider lets the player's collider pass through and raises
				// trigger events instead of blocking it.
				trigger.AddComponent<Collider>().isTrigger = true;
				trigger.AddComponent<ActionTrigger>();
			}

			GameObject player = new GameObject("Player");
			scene.playerObject = player.AddComponent<PlayerAvatarController>();
			player.AddComponent<Collider>();
			// Both camera anchors are children of the player, 2 up and 5 behind or ahead, so they
			// follow the run.
			scene.cameraPos1 = Child(player, "CameraPos1", 0, 2, -5);
			scene.cameraPos2 = Child(player, "CameraPos2", 0, 2, 5);
			scene.ballObject = new GameObject("Ball");

			GameObject camera = new GameObject("Main Camera");
			scene.playerCamera = camera.AddComponent<Camera>();
			camera.AddComponent<ActionPlayer>();

			GameObject info = new GameObject("PlayerInfo");
			scene.playerInfoView = info;
			scene.positionIcon = Make.Child(info, "PositionIcon");
			scene.positionIcon.AddComponent<Renderer>();
			scene.countryIcon = Make.Child(info, "CountryIcon");
			scene.countryIcon.AddComponent<Renderer>();
			scene.starPos = Make.Child(info, "Stars");
			scene.labelName = Make.Label(info, "Name");
			scene.labelYear = Make.Label(info, "Year");
			scene.starPrefab = Engine.Prefab("Star", go => go.AddComponent<PackedSprite>().width = 40).GetComponent<PackedSprite>();

			scene.messageView = new GameObject("GetMessage");
			Make.Label(scene.messageView, "Text").text = "New player!";
			scene.maskView = new GameObject("Mask");
			scene.shineView = new GameObject("GetMessageShine");
			scene.shineView.AddComponent<ActionPlayer>();
			scene.touchMessage = new GameObject("TouchMessage");
			Make.Label(scene.touchMessage, "Text").text = "Touch the screen";

			GameObject fade = new GameObject("Fade");
			// The fade starts as opaque black (alpha 1), so the scene is covered until
			// ScreenFadeInOut lowers the alpha.
			fade.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 1);
			scene.fadeScreen = fade.AddComponent<ScreenFadeInOut>();

			scene.particles = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				scene.particles[i] = new GameObject("Particle" + i);
				Make.Child(scene.particles[i], "Emitter");
			}
			// Each press is routed to the scene method of that name: SkipAction for Skip,
			// OnClickScreenButton for a tap anywhere.
			scene.skipButton = Make.Button(null, "SkipButton", "Skip", scene, "SkipAction");
			scene.screenButton = Make.Button(null, "ScreenButton", "", scene, "OnClickScreenButton");
		}

		/// <summary>Starts the presentation as the gacha would after drawing this owned footballer.</summary>
		static string Present(long ownedId)
		{
			var scene = Object.FindObjectOfType<PlayerGetScene>();
			// Returns a message instead of throwing, so the shell prints it as ordinary output.
			if (scene == null) return "the PlayerGet scene is not loaded";
			var owned = GameStateManager.OwnedFootballerData.Value;
			OwnedFootballerData footballer = null;
			// TryGetValue leaves footballer null when the id is not owned.
			if (owned != null) owned.TryGetValue(ownedId, out footballer);
			CommonFootballerData data = footballer == null ? null : footballer.commonData;
			UserData user = GameStateManager.UserData.Value;
			// A goalkeeper gets keeper_uniform and any other position field_uniform; the uniform
			// stays null when the footballer or the user is missing.
			UniformAvatarInfomation uniform = data == null || user == null ? null
				: data.position_id == FootballerPositionType.GK ? user.keeper_uniform : user.field_uniform;
			bool started = scene.StartAction(data, uniform, (s, result) => Debug.Log("presentation ended with " + result));
			// The name is read only after StartAction reports that it started.
			return started ? "presenting " + data.name : "nothing to present";
		}
	}
}
