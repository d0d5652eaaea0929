/*
 * Xunit tests that drive the game only through Host.Run commands and check the text those commands
 * print. The constructor points WWW_ROOT at the promo folder beside the build output, so fetches
 * read files, and it captures the console before building the host. Run clears that capture first
 * and returns just what its own commands printed. Hold and Park bundle the input for one frame of
 * holding a touch, and for parking on level 1 with a chosen timer.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test runs commands through a new host with empty PlayerPrefs, one test after another:
// they share the engine stand-in's statics.
public class Jobs {
	StringWriter output = new StringWriter();
	Host host;

	public Jobs() {
		Environment.SetEnvironmentVariable("WWW_ROOT", Path.Combine(AppContext.BaseDirectory, "promo"));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		Console.SetOut(output);
		// Built last, because the menu's Start already fetches and logs, so the variables and the
		// capture must be in place first.
		host = new Host();
	}

	string Run(params string[] commands) {
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			host.Run(command);
		return output.ToString();
	}

	static int Count(string text, string part) {
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	string Hold(int x, int rpm) {
		// An rpm command with one value sets all four wheels. Touches last only one frames
		// command, so each call queues a new one.
		return Run("rpm " + rpm, "touch Stationary " + x + " 100", "frames 1");
	}

	string Park(float timer) {
		Run("level 1");
		host.car.timer = timer;
		return Run("enter c1", "enter c2", "enter c3", "enter c4", "frames 1");
	}

	[Fact]
	public void TouchDriving() {
		Run("button PlayButton", "level 1");
		// Touches are cleared after each frames command, so every check queues its own. The touch
		// at 1200, 450 switches the later held touch from motor 12 to -9.
		Assert.Contains("motor=12 ", Run("touch Stationary 1200 100", "frames 1"));
		Assert.Contains(",gaz,vitesR,", Run("touch Began 1200 450", "frames 1"));
		Assert.Contains("motor=-9 ", Run("touch Stationary 1200 100", "frames 1"));
		Assert.Contains("motor=0 ", Run("touch Ended 1200 100", "frames 1"));
		Assert.Contains("brake=6 ", Run("touch Stationary 900 100", "frames 1"));
		string lifted = Run("touch Ended 900 100", "frames 1", "show");
		Assert.Contains("brake=0 ", lifted);
		Assert.Contains("stop lights right=off left=off", lifted);
	}

	[Fact]
	public void BrakeTorqueByGearAndSpeed() {
		Run("level 1");
		// Brake torque follows rpm: 24 at 100 and 6 at 0. After the switch at 1200, 450, it is 15
		// for both -50 and 100.
		Assert.Contains("brake=24 ", Hold(900, 100));
		Assert.Contains("brake=6 ", Hold(900, 0));
		Run("touch Began 1200 450", "frames 1");
		Assert.Contains("brake=15 ", Hold(900, -50));
		Assert.Contains("brake=15 ", Hold(900, 100));
		Assert.Contains("brake=6 ", Hold(900, 0));
	}

	[Fact]
	public void DriveCutsOutAtSpeedLimits() {
		Run("level 1");
		// The drive cuts out somewhere between rpm 179 and 186 forward, and between -93 and -100
		// after the switch.
		Assert.Contains("motor=12 ", Hold(1200, 179));
		Assert.Contains("motor=0 ", Hold(1200, 186));
		Run("touch Began 1200 450", "frames 1");
		Assert.Contains("motor=-9 ", Hold(1200, -93));
		Assert.Contains("motor=0 ", Hold(1200, -100));
	}

	[Fact]
	public void SteeringWheel() {
		// The Moved at the Began point comes first; the move to 170, 340 then reads as wheel=55.
		// Steer follows at a tenth of the wheel angle, both at 55 and at 3 after 20 frames with no
		// touch.
		Run("level 1", "touch Began 100 300", "frames 1", "touch Moved 100 300", "frames 1");
		Assert.Contains("wheel=55 ", Run("touch Moved 170 340", "frames 1"));
		Assert.Contains("steer=5.5 wheel=55 ", Run("touch Ended 170 340", "frames 1"));
		Assert.Contains("steer=0.3 wheel=3 ", Run("frames 20"));
	}

	[Fact]
	public void SteeringWheelClampsAt360() {
		Run("level 1");
		// No frame runs between these, so all seven touches arrive in one frame's Input.touches.
		string[] path = { "Began 10 190", "Moved 10 190", "Moved 170 350", "Moved 190 350", "Moved 350 190", "Moved 350 170", "Moved 190 10" };
		foreach (string touch in path)
			Run("touch " + touch);
		Assert.Contains("wheel=360 ", Run("frames 1"));
	}

	[Fact]
	public void WheelMeshesSpinWithTheirOwnRpmAndFollowTheSteering() {
		Run("level 1", "touch Began 100 300", "frames 1", "touch Moved 100 300", "frames 1", "touch Moved 170 340", "frames 1");
		// The mesh x angles match rpm over one 0.02 s frame: 100 rpm is 600 degrees a second,
		// giving 12, and 50 rpm gives 6. Height 0.4 is the ground at 0 plus the 0.4 radius.
		string shown = Run("rpm 100 100 50 0", "frames 1", "show");
		Assert.Contains("FL steer=5.5 motor=0 brake=0 rpm=100 position=-0.8,0.4,1.2 angles=12,5.5,0", shown);
		Assert.Contains("FR steer=5.5 motor=0 brake=0 rpm=100 position=0.8,0.4,1.2 angles=12,5.5,0", shown);
		Assert.Contains("RL steer=0 motor=0 brake=0 rpm=50 position=-0.8,0.4,-1.2 angles=6,0,0", shown);
		Assert.Contains("RR steer=0 motor=0 brake=0 rpm=0 position=0.8,0.4,-1.2 angles=0,0,0", shown);
	}

	[Fact]
	public void SuspensionHangsAtFullTravelWhenTheRayMisses() {
		Run("level 1");
		host.car.wheelFL.transform.position = new Vector3(-0.8f, 2, 1.2f);
		string shown = Run("frames 1", "show");
		// 1.8 is the raised wheel's 2 less its 0.2 suspension distance. The other wheels keep 0.4.
		Assert.Contains("position=-0.8,1.8,1.2", shown);
		Assert.Contains("position=0.8,0.4,1.2", shown);
	}

	[Fact]
	public void Countdown() {
		Run("level 1");
		// The timer text stays empty until the first held touch. After that, 100 frames of 0.02 s
		// take 2 s off, and 550 more run it out.
		Assert.Contains("timer= ", Run("frames 1"));
		Assert.Contains("timer=0:11 ", Run("touch Stationary 1200 100", "frames 1"));
		Assert.Contains("timer=0:09 ", Run("frames 100"));
		Assert.Contains("timeScale=0 timer=0:00 ", Run("frames 550"));
		Assert.Contains(",pause,timeIsUp,restart,levels", Run("frames 1"));
		Assert.Contains("LoadLevel 1", Run("click 500 300", "frames 1"));
	}

	[Fact]
	public void TimerShowsMinutesAndPaddedSeconds() {
		Run("level 1");
		// 65.3 seconds shows as 1:05.
		host.car.timer = 65.3f;
		Assert.Contains("timer=1:05 ", Run("touch Stationary 1200 100", "frames 1"));
	}

	[Fact]
	public void Parking() {
		// After all four enters, exiting c4 leaves the car driving, as the gaz draw shows.
		// Entering c4 again then stops time at 0:10.
		Run("level 1", "touch Stationary 1200 100", "frames 50", "enter c1", "enter c2", "enter c3", "enter c4", "exit c4");
		Assert.Contains(",gaz,", Run("frames 1"));
		Assert.Contains("timeScale=0 timer=0:10 ", Run("enter c4", "frames 1"));
		Assert.Contains("tick,restart,next,myStar,myStar,myStar", Run("frames 1"));
		// PlayerPrefs lists keys in ordinal order, one per line.
		Assert.Contains("1_completed=1\n1_star_1=1\n1_star_2=1\n1_star_3=1", Run("prefs"));
		Assert.Contains("LoadLevel 1", Run("click 500 600", "frames 1"));
		// Park's output comes before the click's, whose status line shows the next level.
		Assert.Contains("level=2 ", Park(12) + Run("click 700 600", "frames 1"));
		Run("level 4", "enter c1", "enter c2", "enter c3", "enter c4", "frames 1");
		// Level 4 is the last listed, and the scene asked for after it builds nothing, so only its
		// name is printed.
		Assert.Contains("scene=Game Finished", Run("click 700 600", "frames 1"));
	}

	[Fact]
	public void StarsByTimeLeft() {
		Assert.Contains("myStar,myStar,myStar", Park(10));
		Assert.Contains("myStar,myStar,blankStar", Park(6));
		Assert.Contains("myStar,blankStar,blankStar", Park(3));
		Assert.Contains("myStar,blankStar,blankStar", Park(12));
	}

	[Fact]
	public void Crash() {
		Run("level 1");
		// Untagged is the default tag of a new object. A Hold trigger asks for a reload at once,
		// with no frame run.
		Assert.Contains(",pause,crash,restart,levels", Run("enter Untagged", "frames 1"));
		Assert.Contains("LoadLevel Level Select Scene", Run("click 700 300", "frames 1"));
		Run("level 1");
		Assert.Contains("LoadLevel 1", Run("enter Hold"));
	}

	[Fact]
	public void Pause() {
		Run("level 1");
		Assert.Contains("timeScale=0 ", Run("click 1200 60", "frames 1"));
		Assert.Contains(",box,restart,levels,pause", Run("frames 1"));
		Assert.Contains("timeScale=1 ", Run("click 1200 60", "frames 1"));
	}

	[Fact]
	public void TutorialOnlyOnTheVeryFirstLevel() {
		Assert.Contains("gui=box,cam_Gesture,", Run("level 1", "frames 1"));
		// Two frames are needed because the click reaches only the first; the second frame's draws
		// are the ones printed.
		Assert.Contains("gui=gaz,", Run("click 600 300", "frames 2"));
		Assert.DoesNotContain("cam_Gesture", Run("level 2", "frames 1"));
	}

	[Fact]
	public void Ads() {
		// Read before any Run has cleared it, so this output comes from the menu the constructor
		// built.
		Assert.Contains("Banner shown at Bottom", output.ToString());
		string level = Run("level 1");
		Assert.Contains("Banner hidden", level);
		Assert.Contains("Interstitial loaded", level);
		Assert.Equal(1, Count(Park(12) + Run("frames 3"), "Interstitial shown"));
		Run("level 1");
		Assert.Equal(1, Count(Run("click 1200 60", "frames 3"), "Interstitial shown"));
		Assert.Contains("Banner destroyed", Run("level Menu"));
	}

	[Fact]
	public void RatingReachesAnalyticsOnceAfterRestarts() {
		// Each enter Hold reloads level 1 before the next command, so the prompt follows two
		// restarts.
		Run("level 1", "enter Hold", "enter Hold");
		string answered = Run("rate decline");
		Assert.Equal(1, Count(answered, "Analytics Popup / PromptedForRating"));
		Assert.Equal(1, Count(answered, "Analytics Button / UserDeclinedToRate"));
	}

	[Fact]
	public void AtTheBeginFollowsPauseAndQuit() {
		Assert.Contains("AtTheBegin=1", Run("pause", "prefs"));
		Assert.Contains("AtTheBegin=0", Run("resume", "prefs"));
		Run("level 1");
		Assert.Contains("AtTheBegin=1", Run("pause", "prefs"));
		Assert.Contains("AtTheBegin=0", Run("resume", "prefs"));
		host.End();
		Assert.Contains("AtTheBegin=1", Run("prefs"));
	}

	[Fact]
	public void MenuButtons() {
		Assert.Contains("OpenURL market://details?id=", Run("button RateButton"));
		Assert.Contains("Quit", Run("button QuitButton"));
		// The quit stays asked, so frames 1 runs no frame. PlayButton's load still happens after
		// its command, and the printed line shows it.
		Assert.True(Application.quitRequested);
		Assert.Contains("scene=Level Select Scene", Run("button PlayButton", "frames 1"));
	}

	[Fact]
	public void PromoFramesOnFirstAndLaterLaunches() {
		string file = Path.GetTempFileName();
		// Set before the new host, whose constructor reloads PlayerPrefs, so the host reads this
		// file. The second host reads what the first one wrote, as a later launch would.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
		host = new Host();
		string promo0 = "https://www.lorvanor.example/promo0.png";
		Assert.Contains("adImage=on:" + promo0 + " adImageSmall=on:" + promo0, Run("frames 1"));
		string accepted = Run("button AcceptJsonAd", "frames 1");
		Assert.Contains("OpenURL market://details?id=example.promo.zero", accepted);
		Assert.Contains("Analytics Json Clicks / market://details?id=example.promo.zero", accepted);
		Assert.Contains("adImage=off", accepted);
		Assert.Contains("Analytics Json Clicks(Small Frame) / market://details?id=example.promo.zero", Run("button JsonAdSmallFrame"));
		Assert.Contains("Analytics Json Clicks / Rejected", Run("button RejectJsonAd"));
		host.End();
		host = new Host();
		Assert.Matches("adImage=on:https://www.lorvanor.example/promo[0-2].png adImageSmall=on:" + promo0, Run("frames 1"));
		File.Delete(file);
	}

	[Fact]
	public void PromoHiddenWhereInvisibleInNamesThisGame() {
		string root = Directory.CreateTempSubdirectory().FullName;
		foreach (string source in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "promo")))
			File.Copy(source, Path.Combine(root, Path.GetFileName(source)));
		string feed = Path.Combine(root, "LandscapeAndroid2.json");
		// The feed now names the value BuildMenu gives Menu.thisgame.
		File.WriteAllText(feed, File.ReadAllText(feed).Replace("othergame", "thisgame"));
		Environment.SetEnvironmentVariable("WWW_ROOT", root);
		host = new Host();
		Assert.Contains("isReady: True", output.ToString());
		Assert.Contains("adImage=off:", Run("frames 1"));
		Directory.Delete(root, true);
	}

	[Fact]
	public void SwipeTurnsTheCamera() {
		Assert.Contains("camera=10,-70 ", Run("level 1", "touch Moved 600 400 10 5", "frames 1"));
		Assert.Contains("camera=-60,-70 ", Run("touch Moved 600 400 0 -50", "frames 1"));
		// The same swipe on level 4 ends at yaw 20 rather than -70.
		Assert.Contains("camera=10,20 ", Run("level 4", "touch Moved 600 400 10 5", "frames 1"));
	}
}
