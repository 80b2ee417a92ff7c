// Stand-in for the game's two Unity scenes (the scene files are not written): builds the objects, components and placeholder assets the game's scripts expect.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene entirely in code; Player hands Load to Engine.LoadScene, so every scene change
/// goes through here.
/// </summary>
public static class Scenes
{
	// Clips the pet's Animation holds: name, seconds, loops.
	static readonly (string, float, bool)[] pet_clips =
	{
		("normal_stand_01", 2, true), ("happy_stand_01", 2, true), ("angry_stand_01", 2, true),
		("normal_idle_01", 3, false), ("normal_idle_02", 3, false), ("happy_idle_01", 3, false), ("happy_idle_02", 3, false), ("angry_idle_01", 3, false), ("hungry_01", 2, false),
		("body_rub_01", 1.5f, true), ("body_rub_02", 1.5f, true), ("body_hit_01", 1, false),
		("leftfoot_hit_01", 1, false), ("rightfoot_hit_01", 1, false), ("foot_swipe_01", 1.2f, false),
		("lefthand_hit_01", 1, false), ("righthand_hit_01", 1, false), ("lefteye_hit_01", 1, false), ("righteye_hit_01", 1, false),
		("head_hit_01", 0.5f, false), ("head_hit_02", 4, false), ("leftface_hit_01", 1, false), ("rightface_hit_01", 1, false),
		("mouth_talk_small_02_copy", 2, false), ("object_carrot_01", 2.8f, false),
		("trampoline_jump_idle", 1, true), ("trampoline_jumpup", 0.8f, false), ("trampoline_jumpup_02", 0.8f, false), ("trampoline_jumpup_03", 0.8f, false), ("trampoline_jumpup_04", 0.8f, false),
		("jumprope_stand_01", 1, true), ("jumprope_jump_01", 0.37f, false),
		("dance_01", 2, true), ("dance_02", 2, false), ("dance_03", 2, false), ("dance_04", 2, false), ("zombie_dance", 2, true),
		("random_obj_01", 4.5f, false), ("random_obj_02", 5, false), ("random_obj_03", 5.5f, false), ("random_obj_04", 5, false), ("random_obj_05", 5, false),
		("ear_hold", 0.5f, false), ("ear_hold_idle", 1, true), ("ear_lift_idle", 1, true), ("ear_lift_idle_02", 1, true), ("ear_release_idle", 1, true),
		("ear_release_land", 1.5f, false), ("ear_hear", 1, true),
		("apear_left_01", 1.5f, false), ("apear_left_02", 1.5f, false), ("apear_right_01", 1.5f, false), ("apear_right_02", 1.5f, false),
	};

	// Placeholder texture sizes by a part of their path; anything else is 64x64.
	static readonly (string, int, int)[] texture_sizes =
	{
		("SplashScreen", 640, 960), ("btnShop_Back", 67, 69), ("btnShop_Buy", 228, 75), ("btnShop_Item.tex_equiped", 32, 32), ("btnShop_Item", 120, 140),
		("tex_base", 560, 120), ("tex_noads", 60, 60), ("tex_money_icons", 80, 80), ("tex_bar", 95, 117), ("btn", 96, 96),
		("shop_coinbar", 620, 80), ("coin", 60, 60), ("freecash_notif", 400, 300), ("score_window", 300, 300), ("paidshop_board", 640, 960),
		("select", 130, 150), ("tilt_texture", 200, 200), ("help_texture", 200, 200), ("icon_loading", 48, 48), ("trampoline_carrot", 48, 48),
	};

	/// <summary>
	/// LoadPet picks each item's slot from the start of its name: hat, glasses, nose, then left;
	/// any other name, such as "righthand_lollipop", gets the right-hand slot.
	/// </summary>
	static readonly string[] costume_items = { "hat_cowboy", "hat_crown", "hat_santa", "glasses_sun", "glasses_round", "nose_clown", "lefthand_flower", "righthand_lollipop", "hat_wizard" };

	/// <summary>
	/// Level 0 builds the splash scene; every other number, negative ones included, builds the pet
	/// scene.
	/// </summary>
	public static void Load(int level)
	{
		if (level == 0) LoadSplash();
		else LoadPet();
	}

	static void LoadSplash()
	{
		// The @2x texture is twice the plain one's size, 640x960 against 320x480, which is the
		// "@2x" naming that FileUtils.MakeHDFilePath produces.
		Resources.assets["SplashScreen/Default"] = Blank("SplashScreen/Default", 320, 480);
		Resources.assets["SplashScreen/Default@2x"] = Blank("SplashScreen/Default@2x", 640, 960);
		// The path "Startup" makes each blank asset on this component carry a name such as
		// "Startup.<field>".
		Fill(new GameObject("Startup").AddComponent<Startup>(), "Startup");
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent; a root
	/// object takes them as scene coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Fills the new component with its type name as path, so a texture field named "btn_x" on
	/// MainUI becomes "MainUI.btn_x" and, since that contains "btn", gets 96x96.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Fill(c, typeof(T).Name);
		return c;
	}

	/// <summary>
	/// Each collider gets a child object of its own at the given offset; sx, sy and sz are the
	/// box's full size.
	/// </summary>
	static BoxCollider Box(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz)
	{
		BoxCollider box = Make(name, parent, x, y, z).AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		return box;
	}

	/// <summary>
	/// A MeshRenderer is what makes an active object show in Player.Screen, which lists only
	/// objects with an enabled renderer.
	/// </summary>
	static GameObject Shown(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = Make(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// A true flag gives a WrapMode.Loop clip and false gives Once; the first clip added becomes
	/// the one Play() without a name plays.
	/// </summary>
	static Animation Clips(GameObject go, params (string, float, bool)[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach ((string name, float length, bool loop) in clips) a.AddClip(new AnimationClip(name, length, loop), name);
		return a;
	}

	/// <summary>
	/// The order matters: eltator_mesh has to exist before the skins look it up with
	/// GameObject.Find, and the body, head and ear boxes before the bones are found at the end.
	/// </summary>
	static void LoadPet()
	{
		// With a yaw of 180 the camera looks along -z, toward the pet about two units off at the
		// same x.
		GameObject cam = Make("Main Camera", null, -10.7f, 2.65586f, -0.2588831f);
		cam.transform.rotation = Quaternion.Euler(-16, 180, 0);
		cam.AddComponent<Camera>();
		Add<WWWUtil>(cam);
		Add<Camera_Effect>(cam);
		Add<EltatorUI>(cam);

		// The pet faces the camera; the README lists where its body parts stand on the screen.
		GameObject pet = Make("eltator", null, -10.7f, 2.75f, -2.25f);
		Clips(pet, pet_clips);
		pet.AddComponent<AudioSource>();
		pet.AddComponent<Rigidbody>().isKinematic = true;
		Add<EltatorSound>(pet);
		// Added without Add, so Fill leaves it alone; its fields are assigned one by one below.
		EltatorControl control = pet.AddComponent<EltatorControl>();
		// The feet, like the hands and eyes below, mirror each other at the same distance on
		// either side of x = 0.
		control.lfoot_collider = Box("lfoot", pet, 0.12f, 0.05f, 0, 0.14f, 0.1f, 0.2f);
		control.rfoot_collider = Box("rfoot", pet, -0.12f, 0.05f, 0, 0.14f, 0.1f, 0.2f);
		// The body runs back from the chest as a sitting rabbit's does: the trampoline's carrots and balls, thrown up from in front, meet it behind the chest.
		control.body_collider = Box("body", pet, 0, 0.3f, -0.3f, 0.32f, 0.36f, 0.9f);
		control.lhand_collider = Box("lhand", pet, 0.25f, 0.32f, 0.05f, 0.14f, 0.14f, 0.14f);
		control.rhand_collider = Box("rhand", pet, -0.25f, 0.32f, 0.05f, 0.14f, 0.14f, 0.14f);
		control.head_collider = Box("head", pet, 0, 0.65f, 0, 0.42f, 0.32f, 0.3f);
		control.leye_collider = Box("leye", pet, 0.09f, 0.68f, 0.17f, 0.09f, 0.07f, 0.04f);
		control.reye_collider = Box("reye", pet, -0.09f, 0.68f, 0.17f, 0.09f, 0.07f, 0.04f);
		control.ear_collider = Box("ear", pet, 0, 0.96f, 0, 0.16f, 0.28f, 0.1f);
		// The ear handle stands apart from the pet; while the ear is held the pet hangs from it by the ear.
		control.ear_control = Make("ear_control", null, -10.7f, 3.71f, -2.25f);
		control.ear_control.AddComponent<Rigidbody>().isKinematic = true;
		FixedJoint hang = pet.AddComponent<FixedJoint>();
		hang.connectedBody = control.ear_control.rigidbody;
		hang.anchor = new Vector3(0, 0.96f, 0);
		// It has to come before the skins, whose targets are found by this name.
		Shown("eltator_mesh", pet, 0, 0.5f, 0);

		// Costume items: one base item, the catalogue's items by name, and the zombie skin.
		CostumeItem base_hat = Shown("base_hat", pet, 0, 0.85f, 0).AddComponent<CostumeItem>();
		// A base item fills its slot while nothing else is worn there: base_hat for Hat, base_skin
		// for BodySkin.
		base_hat.base_item = true;
		base_hat.occupy_slots = new[] { OccupySlotType.Hat };
		foreach (string item in costume_items)
		{
			CostumeItem c = Shown(item, pet, 0, 0.8f, 0).AddComponent<CostumeItem>();
			c.occupy_slots = new[] { item.StartsWith("hat") ? OccupySlotType.Hat : item.StartsWith("glasses") ? OccupySlotType.Glasses : item.StartsWith("nose") ? OccupySlotType.Nose : item.StartsWith("left") ? OccupySlotType.LeftHand : OccupySlotType.RightHand };
		}
		// Made without a renderer, so neither skin appears in the Screen listing; they act only
		// through their material target.
		CostumeItem zombie = Make("skin_zombie", pet, 0, 0, 0).AddComponent<CostumeItem>();
		zombie.costume_name = "skin_zombie";
		zombie.skin_material = true;
		zombie.occupy_slots = new[] { OccupySlotType.BodySkin };
		zombie.skin_targets = new[] { new MaterialTargets { target = GameObject.Find("eltator_mesh"), material = new Material { name = "zombie_skin" } } };
		CostumeItem base_skin = Make("base_skin", pet, 0, 0, 0).AddComponent<CostumeItem>();
		base_skin.base_item = true;
		base_skin.skin_material = true;
		base_skin.occupy_slots = new[] { OccupySlotType.BodySkin };
		base_skin.skin_targets = new[] { new MaterialTargets { target = GameObject.Find("eltator_mesh"), material = new Material { name = "rabbit_skin" } } };

		// Props.
		GameObject trampoline = Make("trampoline", null, -10.7f, 2.7f, -2.25f);
		Clips(trampoline, ("trampoline_bounce", 0.5f, false), ("trampoline_idle", 1, true));
		// The bouncing surface is a flat 1 by 0.6 box on the trampoline's Mesh child.
		Shown("Mesh", trampoline, 0, 0, 0).AddComponent<BoxCollider>().size = new Vector3(1, 0.05f, 0.6f);
		control.object_trampoline = trampoline;
		GameObject rope = Make("jumprope", null, -10.7f, 2.75f, -2.25f);
		Clips(rope, ("jumprope", 1, true));
		Shown("Mesh1", rope, 0, 0.5f, 0);
		control.object_jumprope = rope;
		control.object_carrot = Shown("object_carrot", pet, 0.2f, 0.4f, 0.1f);
		Clips(control.object_carrot, ("object_carrot", 2.8f, false));
		control.object_ball = GameObject.Prefab("ball");
		control.object_ball.AddComponent<MeshRenderer>();
		Clips(control.object_ball, ("ball_spin", 1, true));
		control.object_ball_carrot = GameObject.Prefab("ball_carrot");
		control.object_ball_carrot.AddComponent<MeshRenderer>();
		Clips(control.object_ball_carrot, ("carrot_spin", 1, true));
		control.object_ball_material = new PhysicMaterial { name = "ball_bounce" };
		control.object_random_skateboard = Shown("skateboard", null, -10.7f, 2.75f, -2.1f);
		control.object_random_eltator_ball_small = Shown("eltator_ball_small", null, -10.5f, 2.8f, -2.1f);
		control.object_random_eltator_ball_small_01 = Shown("eltator_ball_small_01", null, -10.4f, 2.8f, -2.1f);
		control.object_random_eltator_ball_small_02 = Shown("eltator_ball_small_02", null, -10.9f, 2.8f, -2.1f);
		control.object_random_eltator_ball_small_03 = Shown("eltator_ball_small_03", null, -11, 2.8f, -2.1f);
		control.object_random_eltator_ball_small_04 = Shown("eltator_ball_small_04", null, -10.6f, 2.8f, -2.1f);
		control.object_random_10t = Shown("10t", null, -10.7f, 3.9f, -2.25f);
		control.object_shop = Shown("shop", null, -10.7f, 2.75f, -2.6f);
		control.object_background = Shown("background", null, -10.7f, 2.75f, -3.5f);
		// The ground picture stands 1 unit further along z than the background root.
		Shown("eltator@bg_ground", control.object_background, 0, 0, 1);
		// The ground's top lies near the pet's feet: a 0.1-thick box centred at y 2.65 reaches up
		// to 2.70.
		control.ground_collider = Box("ground", null, -10.7f, 2.65f, -2.25f, 3, 0.1f, 3);
		control.ground_collider.enabled = false; // the trampoline turns it on for its play only
		// The stars sit 1.1 above the pet, over its head box, which reaches up to 0.81.
		control.effect_star = Effect<Effect_Star>("effect_star", pet, 0, 1.1f);
		// The two crash effects stand 0.5 to each side of the pet at height 3.2.
		control.effect_crash_left = Effect<Effect_Crash>("effect_crash_left", null, -10.2f, 3.2f);
		control.effect_crash_right = Effect<Effect_Crash>("effect_crash_right", null, -11.2f, 3.2f);
		// Shared with carrot_spawn below, so both refer to the same root.
		control.planted_carrot_root = Make("planted_carrot_root", null, 0, 0, 0);

		Make("FaceGuide", pet, 0, 0.62f, 0.2f);
		// The spawner stands 0.35 in front of the pet; extend is 0.45 in x and 0.05 in z.
		carrot_spawn spawn = Make("carrot_spawn", null, -10.7f, 2.75f, -1.9f).AddComponent<carrot_spawn>();
		spawn.carrot_root = control.planted_carrot_root;
		spawn.extend = new Vector3(0.45f, 0, 0.05f);
		GameObject planted = GameObject.Prefab("planted_carrot");
		planted.AddComponent<MeshRenderer>();
		planted.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.16f, 0.12f);
		Clips(planted, ("pc_idle", 1.5f, false), ("pc_spawn", 1, false), ("pc_stand", 1, true));
		Fill(planted.AddComponent<planted_carrot>(), "planted_carrot");
		// Registered under this Resources path, so loading "Update/planted_carrot" yields this
		// prefab.
		Resources.assets["Update/planted_carrot"] = planted;

		Add<MainUI>(Make("MainUI", null, 0, 0, 0)).eltator = pet;
		GameObject skinned = Make("skinned_mesh", pet, 0, 0, 0);
		skinned.AddComponent<SkinnedMeshRenderer>();
		// Transform.Find looks up these names among the pet's direct children, which the Box calls
		// made.
		skinned.AddComponent<Test>().bones = new[] { pet.transform.Find("body"), pet.transform.Find("head"), pet.transform.Find("ear") };
	}

	/// <summary>
	/// The constraint admits Effect_Star because it derives from Effect_Crash; a root effect goes
	/// to z -2.25, the pet's depth, and a child stays at its parent's depth; its only clip has the
	/// object's name, lasts 1 second and does not loop.
	/// </summary>
	static T Effect<T>(string name, GameObject parent, float x, float y) where T : Effect_Crash
	{
		GameObject go = Shown(name, parent, x, y, parent == null ? -2.25f : 0);
		Clips(go, (name, 1, false));
		return go.AddComponent<T>();
	}

	static Texture2D Blank(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>Fills a component's empty inspector fields (textures, fonts, sounds, materials and their arrays, and the serializable objects that hold them) with blank placeholders named by their path.</summary>
	public static void Fill(object target, string path)
	{
		// Walks from the component's own type up to but not into MonoBehaviour, and DeclaredOnly
		// takes each level's fields once.
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				string name = path + "." + f.Name;
				object value = f.GetValue(target);
				Type ft = f.FieldType;
				// Placeholder is called here only to test whether the element type has a blank
				// form; for a texture the blank it makes is thrown away.
				if (value == null && ft.IsArray && Placeholder(ft.GetElementType(), name) != null)
				{
					// Arrays get 6 entries, or 5 where the path holds "money_icons"; a null array
					// named "X.tex_money_icons" becomes X.tex_money_icons_0 to _4, each 80x80 from
					// texture_sizes.
					IList array = System.Array.CreateInstance(ft.GetElementType(), name.Contains("money_icons") ? 5 : 6);
					for (int i = 0; i < array.Count; i++) array[i] = Placeholder(ft.GetElementType(), name + "_" + i);
					f.SetValue(target, array);
				}
				else if (value == null) f.SetValue(target, Placeholder(ft, name));
				else if (ft.IsClass && ft.Assembly == typeof(EltatorUI).Assembly && ft.IsDefined(typeof(SerializableAttribute), false) && !(value is Component)) Fill(value, name);
			}
	}

	static object Placeholder(Type type, string name)
	{
		// The text after the last dot, "MainUI.snd_tap" giving "snd_tap", names the audio clips.
		string short_name = name.Substring(name.LastIndexOf('.') + 1);
		if (typeof(Texture).IsAssignableFrom(type))
		{
			(string, int, int) size = texture_sizes.FirstOrDefault(s => name.Contains(s.Item1));
			return Blank(name, size.Item1 == null ? 64 : size.Item2, size.Item1 == null ? 64 : size.Item3);
		}
		if (type == typeof(Font)) return new Font { name = name };
		if (type == typeof(Material)) return new Material { name = name };
		if (type == typeof(AudioClip)) return new AudioClip(short_name, 1);
		if (type == typeof(EltatorAudioClip)) return new EltatorAudioClip { clip = new AudioClip(short_name, 1) };
		// Any other type gets null and its field stays empty.
		return null;
	}
}
