/*
 * Checks the level's props and effects around a racing car: boxes that sleep, wake and break,
 * capped debris, endless pickups, recycled background tiles, the cameras and the end movie's timed
 * steps. Most tests move the car by setting its position and then run a frame, since the props
 * react to where the car is. Hit fakes a physics contact by sending the collision message with a
 * chosen speed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests {
	static void Hit(GameObject box, GameObject by, float speed) {
		box.SendMessage("OnCollisionStay2D", new Collision2D { relativeVelocity = new Vector2(speed, 0), gameObject = by });
	}

	[Fact]
	public void BoxesWakeInOrderNearTheCarAndBreakOnHardImpacts() {
		GameRunCtrl run = Play.Race();
		// The found boxes are reordered so the indices follow the wake order the test expects.
		GameObject[] found = GameObject.FindGameObjectsWithTag("Box"), boxes = { found[1], found[0], found[2] };
		Engine.Frame();
		Assert.True(boxes[0].activeSelf);
		Assert.False(boxes[1].activeSelf);
		run.car.transform.position = new Vector3(11, 0, 0);
		Play.Frames(2);
		Assert.True(boxes[1].GetComponent<Box>().isActive);
		Assert.False(boxes[2].activeSelf);
		// An impact of 9.9 leaves the box whole; 10 breaks it into four light pieces around x 30,
		// slows time to 0.2 and plays the break sound.
		Hit(boxes[0], run.car.gameObject, 9.9f);
		Engine.Frame();
		Assert.True(boxes[0]);
		Hit(boxes[0], run.car.gameObject, 10f);
		Engine.Frame();
		Assert.False(boxes[0]);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Equal(4, run.breakBoxlist.Count);
		Assert.All(run.breakBoxlist, p => Assert.Equal(0.025f, p.rigidbody2D.mass, 5));
		Assert.All(run.breakBoxlist, p => Assert.InRange(p.transform.position.x, 29f, 31f));
		Assert.True(AudioController.IsPlaying("boxbreak"));
		// Explode adds four more pieces, each flung at a speed of 5 to 14.
		boxes[1].GetComponent<Box>().Explode(new Vector2(0, 2), 5);
		Assert.Equal(8, run.breakBoxlist.Count);
		Assert.All(run.breakBoxlist.GetRange(4, 4), p => Assert.InRange(p.rigidbody2D.velocity.magnitude, 4.99f, 14.01f));
		// Once the car is far ahead, at 200, a box left behind is destroyed.
		run.car.transform.position = new Vector3(200, 0, 0);
		Play.Frames(3);
		Assert.False(boxes[2]);
	}

	[Fact]
	public void AnAwakeBoxSleepsWhileFarAhead() {
		GameRunCtrl run = Play.Race();
		Box box = GameObject.FindGameObjectsWithTag("Box")[0].GetComponent<Box>();
		Engine.Frame();
		// Forcing a far box awake does not last: the next frame puts it back to sleep and stops
		// it, and moving the car to 10 wakes it.
		box.gameObject.SetActive(true);
		box.rigidbody2D.velocity = new Vector2(1, 0);
		Engine.Frame();
		Assert.False(box.isActive);
		Assert.Equal(0f, box.rigidbody2D.velocity.x);
		run.car.transform.position = new Vector3(10, 0, 0);
		Engine.Frame();
		Assert.True(box.isActive);
	}

	[Fact]
	public void DebrisOverTheLimitFadesAndFarPiecesGo() {
		GameRunCtrl run = Play.Race();
		// With a limit of 2, two of the four pieces stay listed; the other two lose their
		// colliders, fade and are gone after 60 frames, and moving the car to 100 clears the rest.
		run.breakBoxLimite = 2;
		GameObject box = GameObject.FindGameObjectsWithTag("Box")[1];
		Engine.Frame();
		Hit(box, run.car.gameObject, 20);
		List<GameObject> pieces = new List<GameObject>(run.breakBoxlist);
		Engine.Frame();
		Assert.Equal(2, run.breakBoxlist.Count);
		Assert.Equal(2, pieces.FindAll(p => p.GetComponent<BreakBoxPice>() && !p.collider2D.enabled).Count);
		Play.Frames(60);
		Assert.Equal(2, pieces.FindAll(p => !p).Count);
		run.car.transform.position = new Vector3(100, 0, 0);
		Play.Frames(3);
		Assert.Empty(run.breakBoxlist);
		Assert.Equal(4, pieces.FindAll(p => !p).Count);
	}

	[Fact]
	public void EndlessPickupsRefillOnceOnLayer8DuringARun() {
		GameRunCtrl run = Play.Race(Main.ENDLESS, level: Scenes.EndlessLevel);
		CarCtrl car = run.car;
		RunnerCtrl runner = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>();
		// Pickups refill fuel to 10 and nitro to 3.
		Assert.Equal(10f, runner.carmaxfuel);
		Assert.Equal(3f, runner.carmaxboost);
		GameObject fuel = GameObject.Find("item_fuel"), nos = GameObject.Find("item_nos");
		Play.Frames(10);
		// The fuel item floats upward before anything touches it.
		Assert.True(fuel.transform.position.y > 1.1f);
		Collider2D wheel = car.wheelBodyList[0].collider2D;
		car.fuel = 2;
		// It ignores a wheel before the run starts and the car body during the run; only a layer-8
		// wheel body in a run refills, and after that the item gives nothing more.
		fuel.SendMessage("OnTriggerEnter2D", wheel);
		Assert.Equal(2f, car.fuel);
		run.gameRunUi.accelerateButton.Down();
		fuel.SendMessage("OnTriggerEnter2D", car.collider2D);
		Assert.Equal(2f, car.fuel);
		fuel.SendMessage("OnTriggerEnter2D", wheel);
		Assert.Equal(10f, car.fuel);
		Assert.True(AudioController.IsPlaying("eat"));
		car.fuel = 2;
		fuel.SendMessage("OnTriggerEnter2D", wheel);
		Assert.Equal(2f, car.fuel);
		car.boostTime = 0;
		nos.SendMessage("OnTriggerEnter2D", wheel);
		Assert.Equal(3f, car.boostTime);
		// The taken item fades over 55 frames and is gone once the car is at 151, while the nos
		// item is still there.
		Play.Frames(55);
		Assert.Equal(0f, fuel.GetComponent<tk2dSprite>().color.a, 3);
		car.transform.position = new Vector3(151, 0, 0);
		Engine.Frame();
		Assert.False(fuel);
		Assert.True(nos);
	}

	[Fact]
	public void BackgroundTilesLeapfrogBothWaysAndReshuffle() {
		GameRunCtrl run = Play.Race();
		BgManager bg = GameObject.Find("BgManager").GetComponent<BgManager>();
		Transform tile = bg.bgLeftList[0];
		// At x 70 the leftmost tile jumps ahead to 80 and joins the right list, reshuffling its
		// two items to separate spots with item1 to item4 sprites at a scale of 1 to 2, possibly
		// mirrored; back at 10 it returns to 0.
		run.car.transform.position = new Vector3(70, 0, 0);
		Engine.Frame();
		Assert.Equal(80f, tile.position.x, 3);
		Assert.Same(tile, bg.bgRightList[0]);
		tk2dSprite[] items = tile.GetComponent<BgItemsCtrl>().itemList;
		Assert.Equal(2, tile.GetComponent<BgItemsCtrl>().positionList.Count);
		Assert.NotEqual(items[0].transform.localPosition.x, items[1].transform.localPosition.x);
		Assert.All(items, i => Assert.Matches("^item[1-4]$", i.spriteName));
		Assert.All(items, i => Assert.InRange(Mathf.Abs(i.scale.x), 1f, 2f));
		run.car.transform.position = new Vector3(10, 0, 0);
		Engine.Frame();
		Assert.Equal(0f, tile.position.x, 3);
		Assert.Same(tile, bg.bgLeftList[0]);
	}

	[Fact]
	public void CamerasFollowWithADeadZoneShakeAndSetTheirLook() {
		GameRunCtrl run = Play.Race();
		CameraFollow follow = run.carCamera;
		// The follow camera starts at x 3 with the car at 5; moving the car to 4 and up to 0.5
		// stays inside the dead zone, while a height of 3 pulls the camera to 2.
		Assert.Equal(3f, follow.transform.position.x, 3);
		Assert.Equal(-10f, follow.transform.position.z);
		run.car.transform.position = new Vector3(4, 0.5f, 0);
		Engine.Frame();
		Assert.Equal(3f, follow.transform.position.x, 3);
		Assert.Equal(0f, follow.transform.position.y, 3);
		run.car.transform.position = new Vector3(4, 3, 0);
		Engine.Frame();
		Assert.Equal(2f, follow.transform.position.y, 3);
		// A shake moves the inner camera off centre and settles it back to 0 within 20 frames.
		follow.ShakeCamera();
		Engine.Frame();
		Assert.NotEqual(0f, follow.tkcamera.transform.localPosition.x);
		Play.Frames(20);
		Assert.Equal(0f, follow.tkcamera.transform.localPosition.x);
		Assert.Equal(1.6666f, follow.tkcamera.camera.aspect);
		follow.tkcamera.GetComponent<CameraColor>().ChangeColor();
		Assert.Equal(0.4f, follow.tkcamera.camera.backgroundColor.g);
		// The chase camera takes the car's height of 3 at once and keeps z at -10.
		CameraFollowCar chase = Scenes.Add<CameraFollowCar>("chase");
		chase.target = run.car.transform;
		Engine.Frame();
		Assert.Equal(-10f, chase.transform.position.z);
		Assert.Equal(3f, chase.transform.position.y, 3);
	}

	[Fact]
	public void ExplosionEffectGoesWhenItsClipEnds() {
		Play.NewGame();
		tk2dSpriteAnimator animator = Scenes.Add<tk2dSpriteAnimator>("explosion");
		animator.Play("explo");
		// The effect lives while its clip plays and destroys its object once the animator stops.
		animator.gameObject.AddComponent<EffectCtrl>().effect = animator;
		Play.Frames(2);
		Assert.True(animator.gameObject);
		animator.Stop();
		Engine.Frame();
		Assert.False(animator.gameObject);
	}

	[Fact]
	public void EndMovieShakesPlaysItsSoundsAndLoadsTheStart() {
		Play.NewGame();
		GameObject movie = Scenes.Add<EndMovie>("movie").gameObject;
		// The first frame starts the shake sound, an analytics hit and a tween. By 5 s the shake
		// ends at x 0, the start scene loads between 7.9 s and 8.1 s with the monster sound, and
		// the end sound follows within one more second.
		Engine.Frame();
		Assert.True(AudioController.IsPlaying("shake"));
		Assert.Contains("StoryEnded", Analytics.gua.hits);
		Assert.NotNull(movie.GetComponent<iTween>());
		Engine.Run(5f);
		Assert.False(AudioController.IsPlaying("shake"));
		Assert.Null(movie.GetComponent<iTween>());
		Assert.Equal(0f, movie.transform.position.x);
		Engine.Run(2.9f);
		Assert.False(AudioController.IsPlaying("showmonstor"));
		Assert.Equal("", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.True(AudioController.IsPlaying("showmonstor"));
		Assert.Equal("gamestart", Application.loadedLevelName);
		Assert.False(AudioController.IsPlaying("end"));
		Engine.Run(1f);
		Assert.True(AudioController.IsPlaying("end"));
	}
}
