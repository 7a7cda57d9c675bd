/*
 * Covers the overlays: the coin counter and its icon, the camera fade, chained title cards, the
 * cave title, the tutorial panel and the frames-per-second readout. Tests move time with Run and
 * read what GUI drew through Engine.drawn; Cover gives the alpha of the first DrawTexture in the
 * last frame, or null when nothing covered the screen. Title makes a GUIText with FadeGUIInOut,
 * with thisOne marking the card that starts the chain and cave the single cave card.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OverlayTests : GameTest
{
	static TextMesh CoinText() => Make("CoinText", typeof(TextMesh)).GetComponent<TextMesh>();

	static float? Cover() => Engine.drawn.Where(d => d.kind == "DrawTexture").Select(d => (float?)d.color.a).FirstOrDefault();

	static GUIText Title(string name, bool thisOne = false, bool cave = false)
	{
		var f = Make(name, typeof(GUIText), typeof(FadeGUIInOut)).GetComponent<FadeGUIInOut>();
		(f.thisOne, f.cave) = (thisOne, cave);
		return f.GetComponent<GUIText>();
	}

	[Fact]
	public void TappedCoinCountsOnTheCoinText()
	{
		CollectableCoins.coinTotal = 3;
		// ProfileTests.Level supplies the player, HUD and InventoryCamera that the coin tap goes
		// through.
		ProfileTests.Level("m");
		var text = CoinText();
		var icon = Make("CollectableCoinIcon", typeof(CollectableCoins));
		var coin = Ahead("CollectableCoin", 2, typeof(DoSomethingScript), typeof(Conversation), typeof(AudioSource));
		coin.tag = "NoMsgDoSomething";
		coin.GetComponent<Conversation>().line1 = "m|Another coin!";
		Run(0.1f);
		// The counter reads total out of 10: 3/10 before the tap, 4/10 after.
		Assert.Equal("3/10", text.text);
		TapCenter();
		Assert.Equal("4/10", text.text);
		// The coin is parked off-scene while the icon stays at the origin.
		Assert.True(coin.transform.position == new Vector3(-300, -300, -300));
		Assert.True(icon.transform.position == Vector3.zero);
		Run(0.1f);
		Assert.Contains("Another coin!", Drawn());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NarrowScreenMovesOnlyTheCoinIcon()
	{
		// At width 960 only the object named CollectableCoinIcon moves; the same script on another
		// object stays put.
		Screen.width = 960;
		CoinText();
		var icon = Make("CollectableCoinIcon", typeof(CollectableCoins));
		var other = Make("CoinCounter", typeof(CollectableCoins));
		Engine.Step();
		Assert.True(icon.transform.position == new Vector3(-4.1108f, 0, 6.34473f));
		Assert.True(other.transform.position == Vector3.zero);
	}

	[Fact]
	public void LevelFadeInClearsAndReleasesTouches()
	{
		var cam = Make("Main Camera", typeof(Camera), typeof(FadeInOut));
		var tex = new Texture2D(1, 1);
		cam.GetComponent<FadeInOut>().fadeOutTexture = tex;
		// Halfway through, the fade texture covers the whole 1280 by 720 screen at about half
		// alpha with touches stopped; by 2.1 s nothing is drawn and touches are back.
		Run(1f);
		Assert.True(CameraMatch.miscStopTouches);
		var d = Engine.drawn.Single(x => x.kind == "DrawTexture");
		Assert.Same(tex, d.image);
		Assert.Equal(new Rect(0, 0, 1280, 720), d.position);
		Assert.InRange(d.color.a, 0.48f, 0.52f);
		Run(1.1f);
		Assert.Null(Cover());
		Assert.False(CameraMatch.miscStopTouches);
	}

	[Fact]
	public void DelayedFadeInWaitsAndFadeOutStaysCovering()
	{
		var f = Make("Main Camera", typeof(FadeInOut)).GetComponent<FadeInOut>();
		(f.delayedFadeIn, f.timeDelayed, f.dontStopStoppingMiscTouchesAfterFade) = (true, 1, true);
		Run(0.9f);
		Assert.Equal(1f, Cover());
		Run(2.3f);
		Assert.Null(Cover());
		Assert.True(CameraMatch.miscStopTouches);
		// fadeOut leaves the screen fully covered 3 s later.
		f.SendMessage("fadeOut");
		Run(3f);
		Assert.Equal(1f, Cover());
	}

	[Fact]
	public void TitleCardsChainWithTheHudOff()
	{
		Player();
		var title = Title("_Title", thisOne: true);
		var by = Title("_AGameBy");
		var me = Title("_Me");
		var scroll = Make("Scroll");
		scroll.SetActive(false);
		title.GetComponent<FadeGUIInOut>().scroll = scroll;
		// The thisOne card starts the chain with touches off and the HUD textures disabled.
		Run(0.1f);
		Assert.True(LevelStartCutscene.disableTouches);
		Assert.DoesNotContain(new[] { "iMenu", "iCompass", "iGUI", "iProfile" }, n => GameObject.Find(n).GetComponent<GUITexture>().enabled);
		Run(2.9f);
		Assert.InRange(title.color.a, 0.2f, 0.4f);
		Assert.Equal(0.5f, by.color.a);
		// The scroll becomes active between 9 s and 9.2 s.
		Run(6f);
		Assert.False(scroll.activeSelf);
		Run(0.2f);
		Assert.True(scroll.activeSelf);
		Assert.InRange(me.color.a, 0.8f, 0.99f);
		Run(2f);
		Assert.False(title.enabled);
		Assert.True(me.enabled);
		Run(4f);
		Assert.False(me.enabled || by.enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CaveCardRisesHoldsAndHides()
	{
		var t = Title("_Cave", cave: true);
		// The card holds at 0.99 alpha from 3.4 s to 5.3 s, is about half at 7.1 s and disabled by
		// 8.9 s.
		Run(3.4f);
		Assert.Equal(0.99f, t.color.a, 3);
		Run(1.9f);
		Assert.Equal(0.99f, t.color.a, 3);
		Run(1.8f);
		Assert.InRange(t.color.a, 0.4f, 0.6f);
		Run(1.8f);
		Assert.False(t.enabled);
	}

	[Fact]
	public void TutorialClosesOnATapAfterOneSecond()
	{
		Player();
		var blocker = Make("Blocker");
		var tut = Gui("Tutorial", new Rect(100, 100, 200, 200));
		tut.AddComponent<Tutorial>().blocker = blocker;
		Tutorial.TutorialIsOn = CameraMatch.miscStopTouches = true;
		Run(0.1f);
		// A tap on the panel at 0.1 s and a tap off it after 1 s do nothing; the panel tap after 1
		// s hides it, and the flags, blocker and object clear 0.25 s later.
		Tap(tut);
		Run(1f);
		TapCenter();
		Assert.True(tut.GetComponent<GUITexture>().enabled);
		Tap(tut);
		Assert.False(tut.GetComponent<GUITexture>().enabled);
		Assert.True(Tutorial.TutorialIsOn);
		Run(0.25f);
		Assert.False(Tutorial.TutorialIsOn || CameraMatch.miscStopTouches || blocker.activeSelf || tut.activeSelf);
	}

	[Fact]
	public void FramesPerSecondShowsTheAverageEveryInterval()
	{
		// At 60 frames a second nothing is shown at 0.45 s; by 0.55 s the first average reads
		// 60.00.
		Engine.frameTime = 1 / 60f;
		var fps = Make("FPS", typeof(GUIText), typeof(FramesPerSecond)).GetComponent<GUIText>();
		Run(0.45f);
		Assert.Equal("", fps.text);
		Run(0.1f);
		Assert.Equal("60.00", fps.text);
	}
}
