/*
 * Tests small scene scripts as time passes and as the camera moves: texture scrollers, water light
 * direction, rotating, bobbing and following props, billboards, paper placed at a screen point,
 * particle warm-up, delayed audio, hide-at-start helpers, animation event handlers and link
 * buttons. Each test builds bare objects, runs time or steps, and compares the results with
 * expected numbers within 0.001.
 */
using UnityEngine;
using Xunit;

public class SceneHelperTests : GameTest
{
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f);
	static Material Mat(GameObject go) => go.GetComponent<Renderer>().sharedMaterial;

	// As a level runs: scrolling textures, the light on the water, turning and bobbing props.
	[Fact]
	public void TheSceneMovesWithTime()
	{
		var sand = Make("Sand", typeof(Renderer), typeof(UVScroller_simple));
		var sea = Make("Sea", typeof(Renderer), typeof(UVScroller_water), typeof(WaterShaderHelper));
		var falls = Make("Falls", typeof(Renderer), typeof(UVScroller_waterfall));
		var sun = Make("Sun").transform;
		sun.rotation = Quaternion.Euler(45, 0, 0);
		var lake = Make("Lake", typeof(Renderer));
		lake.AddComponent<WaterShaderHelper>().lightDir = sun;
		var fan = Make("Fan", typeof(RotateGO)).transform;
		var buoy = Make("Buoy", typeof(V_PositionCycler)).transform;
		buoy.position = new Vector3(1, 5, 2);
		buoy.rotation = Quaternion.Euler(0, 90, 0);
		var gull = new GameObject("Gull").AddComponent<FollowTransform>();
		gull.targetTransform = buoy;
		gull.faceForward = true;
		Run(2.5f);
		// 2.5 seconds give 0.25/3, about 0.083, so the sand scrolls 1/30 per second on each axis,
		// down on v.
		Near(new Vector3(0.25f / 3, -0.25f / 3), Mat(sand).GetTextureOffset("_MainTex"));
		// Sea foam moves 0.025 per second on u and 0.1 on v; the falls move 0.025 and 0.2.
		Near(new Vector3(0.0625f, 0.25f), Mat(sea).GetTextureOffset("_FoamTex"));
		Near(new Vector3(0.0625f, 0.5f), Mat(falls).GetTextureOffset("_FoamTex"));
		// With no light transform set, the sea gets this fixed direction.
		Near(new Vector3(0.7f, 0.7f, 0), Mat(sea).GetVector("_WorldLightDir"));
		Near(sun.forward, Mat(lake).GetVector("_WorldLightDir"));
		Near(new Vector3(0, 0, 335), fan.eulerAngles);
		Near(new Vector3(1, 4, 2), gull.transform.position);
		// faceForward copies the buoy's facing, 90 degrees about y, so the gull looks along +x.
		Near(Vector3.right, gull.transform.forward);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FacingAndPlacedObjectsFollowTheCamera()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		var cam = Make("Player", typeof(Camera)).transform;
		cam.tag = "MainCamera";
		var sign = Make("Sign").transform;
		sign.localScale = new Vector3(2, 2, 2);
		var label = Make("Label", typeof(CameraFacingBillboard)).transform;
		label.parent = sign;
		var face = Make("Face", typeof(FaceCamera)).transform;
		face.position = new Vector3(0, 0, 10);
		var paper = Make("Paper", typeof(Cloth));
		var cloth = paper.GetComponent<Cloth>();
		cloth.coefficients = new ClothSkinningCoefficient[121];
		paper.AddComponent<NewspaperBlow>().cloth = cloth;
		Engine.Step();
		Near(Vector3.one, label.localScale);
		// The face sits at z 10 and turns to the camera at the origin, so it looks along -z.
		Near(Vector3.back, face.forward);
		// Screen point (1570.9, 317.6) at depth 1.3 with a 60 degree view.
		float h = 1.3f * (float)System.Math.Tan(System.Math.PI / 6);
		// Screen x 1570.9 over half-width 960 gives about 0.636 from centre, scaled by h and the
		// 16:9 aspect. Screen y 317.6 over 540 gives about -0.412, scaled by h.
		Near(new Vector3((1570.909f / 960 - 1) * h * 16 / 9, (317.647f / 540 - 1) * h, 1.3f), paper.transform.position);
		Assert.Equal(0, cloth.coefficients[120].maxDistance);
		cam.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Step();
		// The billboard now faces along the camera's turned forward, +x.
		Near(Vector3.right, label.forward);
		// Turning the camera does not move it, so the face keeps the same direction.
		Near(Vector3.back, face.forward);
	}

	// Event methods are called as animation events and buttons call them.
	[Fact]
	public void HelpersWarmUpWaitHideAndAnswerEvents()
	{
		var dust = new GameObject("Dust").AddComponent<ParticleEmitter>();
		var smoke = new GameObject("Smoke").AddComponent<SimulateParticles>();
		smoke.emitters = new[] { dust, dust };
		smoke.warmupTime = 2.5f;
		var radio = new GameObject("Radio").AddComponent<AudioSource>();
		radio.gameObject.AddComponent<DelayAudioPlayOnAwake>().delayTime = 2;
		var hidden = Make("Hidden", typeof(ActiveToStartThenDisable));
		var parked = new GameObject("Parked");
		parked.AddComponent<ActiveToStartThenDisable>().hasChildren = true;
		var gun = new GameObject("Gun").AddComponent<AudioSource>();
		var shot = gun.gameObject.AddComponent<PlayAudioFromAnimation>();
		shot.sfx2 = new AudioClip();
		var a = new GameObject("Anim").AddComponent<AnimationActivateDeactivate>();
		a.go = Make("Door", typeof(AudioSource));
		a.go2 = Make("Bell", typeof(AudioSource));
		var links = new GameObject("Links").AddComponent<SocialWebsiteLinks>();
		Run(1.9f);
		Assert.Equal(6, dust.simulated);
		// At 1.9 seconds the two-second audio delay has not run out yet, and Hidden is already
		// off.
		Assert.False(radio.isPlaying || hidden.activeSelf);
		Assert.Equal(new Vector3(-300, -300, -300), parked.transform.position);
		Run(0.2f);
		// Past two seconds the radio plays and Parked has been made active again.
		Assert.True(radio.isPlaying && parked.activeSelf);
		shot.PlaySoundFX2();
		Assert.Same(shot.sfx2, gun.lastOneShot);
		a.SetGODeactive();
		Assert.False(a.go.activeSelf);
		a.SetGOActive();
		a.PlayAudio2();
		// PlayAudio2 plays only go2's source.
		Assert.True(a.go.activeSelf && a.go2.GetComponent<AudioSource>().isPlaying && !a.go.GetComponent<AudioSource>().isPlaying);
		links.OpenFacebook();
		links.OtherApps();
		// Engine.openedURLs records each opened link in call order.
		Assert.Equal(new[] { "http://facebook.com/examplestudio", "https://play.google.com/store/apps/developer?id=Example+Studio" }, Engine.openedURLs);
	}
}
