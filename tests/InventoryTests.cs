using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
	/// <summary>
	/// Counts DoSomething messages, so tests can assert from done whether a tapped object was acted
	/// on.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public int done;
		void DoSomething() => done++;
	}

	static GameObject Find(string name) => GameObject.Find(name);
	static GUITexture Hud(string name) => Find(name).GetComponent<GUITexture>();
	/// <summary>
	/// The kept object's invMyles string is what the pickup tests compare, such as "Key," after one
	/// pickup or "" when nothing was taken.
	/// </summary>
	static DontDestroyOnLoad Keep() => Find("DONTDESTROY").GetComponent<DontDestroyOnLoad>();
	static Camera PlayerCam() => Find("Player").GetComponent<Camera>();
	/// <summary>
	/// Screen point used to tap the Thing placed at world x: x = 0.8 gives 640 + 166.28 = 806.28, x
	/// = -0.8 gives 473.72, and y stays at the screen's middle row.
	/// </summary>
	static Vector2 At(float x) => new Vector2(640 + x * 207.85f, 360);

	/// <summary>The player with the HUD and the inventory camera; Myles already holds the given items.</summary>
	static Camera Level(params string[] items)
	{
		Player();
		Find("iProfile").AddComponent<Profile>();
		Hud("iInvX").enabled = false;
		Hud("iGUIx").enabled = false;
		Find("iGUIx").AddComponent<InvXGUI>().iGUIx = Hud("iGUIx");
		var keep = Engine.Prefab("DontDestroy");
		// Each name gets a trailing comma, so ("Key", "Map") becomes "Key,Map," and no items give
		// "", the same format the tests read back.
		keep.AddComponent<DontDestroyOnLoad>().invMyles = string.Concat(System.Array.ConvertAll(items, i => i + ","));
		// One object holds the three inventory scripts and the camera they share; the camera
		// starts disabled so the player camera is the live view until iGUI is tapped.
		var go = Make("InventoryCamera", typeof(Camera), typeof(GetItem), typeof(Inventory), typeof(ItemSelect));
		go.transform.position = new Vector3(-2.63f, -97.5f, 0);  // looking at the first slot
		var cam = go.GetComponent<Camera>();
		cam.enabled = false;
		var get = go.GetComponent<GetItem>();
		get.dontDestroy = keep;
		get.iMenu = Hud("iMenu");
		get.iInv = Hud("iGUI");
		get.fxGotItem = new AudioClip();
		go.GetComponent<Inventory>().cameraInventory = cam;
		go.GetComponent<Inventory>().iGUI = Hud("iGUI");
		go.GetComponent<ItemSelect>().cameraInventory = cam;
		// Each model is named "<item>_Inv", tagged Item and parked at x 50; opening the inventory
		// is expected to move it into a slot, and itemName ties it to the name in the list.
		foreach (var item in new[] { "Key", "Map", "Rope", "Lamp" }) {
			var inv = Make(item + "_Inv", typeof(BoxCollider), typeof(InventoryItemDescription));
			inv.tag = "Item";
			inv.transform.position = new Vector3(50, 0, 0);
			inv.GetComponent<InventoryItemDescription>().itemName = item;
		}
		// One frame lets the scripts start before the timed read-back below.
		Engine.Step();
		Run(1.1f);  // the saved inventory is read back after 1 s
		return cam;
	}

	/// <summary>
	/// Texts "&lt;name&gt; desc" and "&lt;name&gt; done" let a test tell from the drawn caption
	/// which one objectSuccess chose; the Probe counts whether the object was acted on.
	/// </summary>
	static GameObject Thing(string name, string tag, float x, bool success = false)
	{
		// Ahead puts the object at x 0, z 3; the position is then reset to the given x with the
		// same depth.
		var go = Ahead(name, 3, typeof(ObjectDescription), typeof(Probe));
		go.tag = tag;
		go.transform.position = new Vector3(x, 0, 3);
		var d = go.GetComponent<ObjectDescription>();
		d.objectDescription = name + " desc";
		d.objectSuccessDescription = name + " done";
		d.objectSuccess = success;
		return go;
	}

	[Fact]
	public void TappingAnItemPicksItUp()
	{
		Level();
		var key = Thing("Key", "Item", 0);
		string text = new string('k', 70);  // 3 s + 70 / 20 - 1.5 = 5 s
		key.GetComponent<ObjectDescription>().objectDescription = text;
		Engine.Step();
		TapCenter();
		Assert.Equal("Key,", Keep().invMyles);
		// A picked-up object is moved to (-300, -300, -300) rather than removed.
		Assert.Equal(new Vector3(-300, -300, -300), key.transform.position);
		Assert.Same(Find("InventoryCamera").GetComponent<GetItem>().fxGotItem, Find("Player").GetComponent<AudioSource>().lastOneShot);
		// 4.8 s is still inside the 5 s caption time worked out above; 0.3 s more (5.1 s) is past
		// it.
		Run(4.8f);
		Assert.Contains(text, Drawn());
		Run(0.3f);
		Assert.DoesNotContain(text, Drawn());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ButtonTapsQuickTapsAndFarItemsAreIgnored()
	{
		Level();
		var wall = Thing("Wall", "Item", 0);
		wall.transform.localScale = new Vector3(20, 20, 1);  // behind every button
		var box = Thing("Box", "Item", 0);
		// The wall at z 3 hides the box; once the wall is taken, the centre ray reaches the box at
		// z 4.6, which is not picked up until it is moved to z 3.
		box.transform.position = new Vector3(0, 0, 4.6f);
		Engine.Step();
		// The iMenu button lies in front of the wall, and tapping it must not pick the wall up.
		Tap(Find("iMenu"));
		Assert.Equal("", Keep().invMyles);
		TapCenter();
		TapCenter();
		Assert.Equal("Wall,", Keep().invMyles);
		Run(0.3f);
		TapCenter();
		Assert.Equal("Wall,", Keep().invMyles);
		box.transform.position = new Vector3(0, 0, 3);
		TapCenter();
		Assert.Equal("Wall,Box,", Keep().invMyles);
	}

	[Fact]
	public void ANewCaptionIsNotCutShortAndPauseHidesIt()
	{
		Level();
		Thing("Cup", "Item", -0.8f);
		Thing("Pen", "Item", 0.8f);
		Engine.Step();
		// The Pen caption starts 2 s after the Cup caption, so when the first timer ends the
		// second must still be showing.
		Engine.Tap(At(-0.8f));
		Run(2);
		Engine.Tap(At(0.8f));
		Run(2);  // the first caption's timer has run out
		Assert.Contains("Pen desc", Drawn());
		// One paused frame and then one unpaused frame: nothing is drawn afterwards, so the pause
		// removed the caption for good.
		ToggleMenu.paused = true;
		Engine.Step();
		ToggleMenu.paused = false;
		Engine.Step();
		Assert.Empty(Drawn());
	}

	[Fact]
	public void UseAndActionObjectsShowTextAndAct()
	{
		Level();
		// Per object, shown gives the expected caption and done the DoSomething count: ItemUse
		// with success shows the done text without acting, ActionObject acts only when
		// objectSuccess is false (Lever 1, Gate 0) and NoMsgDoSomething acts with no caption.
		var things = new[] { Thing("Safe", "ItemUse", -2.4f, true), Thing("Lever", "ActionObject", -0.8f), Thing("Gate", "ActionObject", 0.8f, true), Thing("Bell", "NoMsgDoSomething", 2.4f) };
		string[] shown = { "Safe done", "Lever desc", "Gate done", null };
		int[] done = { 0, 1, 0, 1 };
		Engine.Step();
		for (int i = 0; i < 4; i++) {
			Engine.Tap(At(things[i].transform.position.x));
			if (shown[i] != null) Assert.Contains(shown[i], Drawn());
			Assert.Equal(done[i], things[i].GetComponent<Probe>().done);
			Run(0.3f);
		}
		// None of these tags adds anything to the list.
		Assert.Equal("", Keep().invMyles);
	}

	[Fact]
	public void InventoryButtonLaysOutItemsAndCloseReturns()
	{
		var cam = Level("Key", "Map", "Rope", "Lamp");
		Tap(Find("iGUI"));
		Assert.True(cam.enabled);
		Assert.False(PlayerCam().enabled);
		Assert.True(Hud("iInvX").enabled);
		Assert.True(Find("iGUI").GetComponent<AudioSource>().isPlaying);
		// Slots take the camera's x and y at z 8.2: the first item sits there, the third 5 units
		// lower, the fourth at x 0 back on the first row.
		Assert.Equal(new Vector3(-2.63f, -97.5f, 8.2f), Find("Key_Inv").transform.position);
		Assert.Equal(new Vector3(-2.63f, -102.5f, 8.2f), Find("Rope_Inv").transform.position);
		Assert.Equal(new Vector3(0, -97.5f, 8.2f), Find("Lamp_Inv").transform.position);
		// The close tap waits 0.4 s after opening, and the check waits 0.2 s after it.
		Run(0.4f);
		Tap(Find("iInvX"));
		Run(0.2f);
		Assert.True(PlayerCam().enabled);
		Assert.False(cam.enabled);
		Assert.False(Hud("iInvX").enabled);
		Assert.False(Inventory.inventoryToggled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheOpeningTapNeverSelectsAnItem()
	{
		var cam = Level("Key");
		cam.transform.position = new Vector3(2.98f, -100.87f, 1.2f);  // the first slot lies under the button
		// Done twice, so opening again after a close is also checked.
		for (int i = 0; i < 2; i++) {
			Tap(Find("iGUI"));
			Assert.False(ItemSelect.showItemName);
			Assert.True(cam.enabled);
			Run(0.4f);
			Tap(Find("iInvX"));
			Run(0.4f);
		}
	}

	/// <summary>
	/// The centre tap lands on the first slot the inventory camera looks at; afterwards that item
	/// is selected and the player view is back, as the use tests assert.
	/// </summary>
	static void Select()
	{
		Tap(Find("iGUI"));
		Run(0.4f);
		TapCenter();
		Run(0.4f);
	}

	[Fact]
	public void UsingAnItemOnItsTargetSucceeds()
	{
		Level("Key");
		var d = Find("Key_Inv").GetComponent<InventoryItemDescription>();
		var door = Thing("Door", "ActionObject", 0);
		d.useItemSuccess = "Door";
		d.useItemSuccessDescription = "The door creaks open";
		// addToInv and removeFromInv turn the list "Key," into "Map,".
		d.addToInv = "Map";
		d.removeFromInv = "Key";
		d.specialCode = d.isAnimated = true;
		d.animatedObject = door;
		door.AddComponent<Animation>();
		d.animationName = new AnimationClip { name = "Open" };
		d.fxSuccess = new AudioClip();
		// The success sound waits audioSuccessDelay, so at the tap nothing has played and by 0.6 s
		// it is the last one-shot.
		d.audioSuccessDelay = 0.5f;
		Select();
		Assert.Contains("Key", Drawn());
		Assert.True(PlayerCam().enabled);
		Assert.True(Hud("iGUIx").enabled);
		TapCenter();
		Assert.Contains("The door creaks open", Drawn());
		Assert.True(door.GetComponent<Animation>().IsPlaying("Open"));
		Assert.Equal(1, door.GetComponent<Probe>().done);
		Assert.Equal("Map,", Keep().invMyles);
		Assert.Equal(new Vector3(-300, -300, -300), d.transform.position);
		Assert.Null(Find("Player").GetComponent<AudioSource>().lastOneShot);
		Run(0.6f);
		Assert.Same(d.fxSuccess, Find("Player").GetComponent<AudioSource>().lastOneShot);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WrongTargetsFailAndCloseDropsTheSelection()
	{
		Level("Key");
		var d = Find("Key_Inv").GetComponent<InventoryItemDescription>();
		d.useItemSuccess = "Door";
		d.useItemSpecialFail2 = "Window";
		d.useItemSpecialFailDescription2 = "Too small";
		d.useItemFailDescription = "Nothing happens";
		d.fxFail = new AudioClip();
		var window = Thing("Window", "ItemUse", -0.8f);
		Thing("Crate", "ItemUse", 0.8f);
		Select();
		// The window matches useItemSpecialFail2 and shows its own text; the crate matches no name
		// and gets useItemFailDescription.
		Engine.Tap(At(-0.8f));
		Assert.Contains("Too small", Drawn());
		// The fail sound is checked one frame after the tap.
		Engine.Step();
		Assert.Same(d.fxFail, Find("Player").GetComponent<AudioSource>().lastOneShot);
		Assert.Equal(0, window.GetComponent<Probe>().done);
		// 3.1 s later the special-fail text is gone and iMenu is shown again.
		Run(3.1f);
		Assert.DoesNotContain("Too small", Drawn());
		Assert.True(Hud("iMenu").enabled);
		// Each attempt drops the selection, so the item is selected again before the next tap.
		Select();
		Engine.Tap(At(0.8f));
		Assert.Contains("Nothing happens", Drawn());
		Run(3.5f);
		Select();
		// Tapping iGUIx cancels the selection: the crate tap then shows no fail text and the key
		// stays in the list.
		Tap(Find("iGUIx"));
		Assert.False(ItemSelect.showItemName);
		Assert.False(Hud("iGUIx").enabled);
		Assert.True(Hud("iGUI").enabled);
		Engine.Tap(At(0.8f));
		Assert.DoesNotContain("Nothing happens", Drawn());
		Assert.Equal("Key,", Keep().invMyles);
	}

	[Fact]
	public void LongPressShowsTheDescriptionWithoutSelecting()
	{
		Level("Key");
		Find("Key_Inv").GetComponent<InventoryItemDescription>().itemDescription = "Old and rusty";
		Tap(Find("iGUI"));
		// A 1 s hold on the first slot shows its description without selecting it; the text is
		// still there 2.5 s later and gone after 0.3 s more.
		Engine.Hold(center, 1);
		Assert.Contains("Old and rusty", Drawn());
		Assert.False(ItemSelect.showItemName);
		Run(2.5f);
		Assert.Contains("Old and rusty", Drawn());
		Run(0.3f);
		Assert.DoesNotContain("Old and rusty", Drawn());
	}
}
