/*
 * Tests the effect scripts placed in the Effects scene: colour changers, a flicker, a dimming
 * light, a muzzle flash, debris, spinners, sprite animators, image effects, a scope, a camera
 * feed, delayed calls, an activator menu, timed objects, a smooth follower, a bob and the AR
 * targets. Effects loads the scene and runs the given number of frames, after which each test
 * steps further with Run and compares the objects with values computed from Time. Wave recomputes
 * a colour changer's channel, MaterialOf reads an image effect's private material by reflection,
 * and Frames samples the sprite an animator shows on each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

namespace Game.Tests
{
    public class EffectsTests : Play
    {
        void Effects(int frames = 1) { Load("Effects"); Run("tick " + frames); }
        /// <summary>
        /// Gives |sin(t * rate + offset)| at the current time since load, so it must be compared
        /// with a colour set in the same frame, with no tick in between.
        /// </summary>
        static float Wave(float rate, float offset) { return Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * rate + offset)); }
        static Material MaterialOf(ImageEffectBase e) { return (Material)typeof(ImageEffectBase).GetField("m_Material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e); }

        // the sprite names shown over the next frames, repeats dropped
        List<string> Frames(string path, int frames)
        {
            var seen = new List<string>();
            for (int i = 0; i < frames; i++)
            {
                string name = Get<Image>(path).sprite.name;
                // Drops a name equal to the one before it: f0, f0, f1, f1, f2 gives f0, f1, f2.
                if (seen.Count == 0 || seen[seen.Count - 1] != name) seen.Add(name);
                Run("tick");
            }
            return seen;
        }

        [Fact]
        public void ColourChangersColourTheMeshAndEachVertexByDistanceFromTheTimeSinceLoad()
        {
            Effects(30);
            var whole = Get<MeshFilter>("ColorCube").mesh.colors;
            // Every vertex of the whole-mesh changer shares one offset, |(-3, 0, 10)| / 3 = √109 /
            // 3 ≈ 3.48.
            float offset = new Vector3(-3, 0, 10).magnitude / 3;
            Assert.Equal(8, whole.Length);
            // Red, green and blue run at rates 1, 0.45 and 1.2, and are checked to 4 decimals.
            Assert.All(whole, c => { Assert.Equal(Wave(1, offset), c.r, 4); Assert.Equal(Wave(0.45f, offset), c.g, 4); Assert.Equal(Wave(1.2f, offset), c.b, 4); });
            var mesh = Get<MeshFilter>("ColorVertex").mesh;
            // The per-vertex changer uses each vertex's distance from the mesh origin as its
            // offset, and its eight vertices give four different reds.
            for (int i = 0; i < 8; i++) Assert.Equal(Wave(1, mesh.vertices[i].magnitude), mesh.colors[i].r, 4);
            Assert.Equal(4, mesh.colors.Select(c => c.r).Distinct().Count());
        }

        [Fact]
        public void FlickerDimAndMuzzleFlash()
        {
            Effects(25);
            var flicker = Get<MeshRenderer>("Flicker").material;
            Assert.Contains("_EMISSION", flicker.keywords);
            // The emission red swings as sin(3t) / 10 + 0.1, between 0 and 0.2.
            Assert.Equal(Mathf.Sin(Time.time * 3) / 10 + 0.1f, ((Color)flicker.properties["_EmissionColor"]).r, 4);
            // The light is still near 3 after 25 frames and has dimmed to 0 after 0.6 s more.
            Assert.Equal(3f, Get<Light>("LightDim").intensity, 2);
            Run("wait 0.6");
            Assert.Equal(0f, Get<Light>("LightDim").intensity);
            var shown = new HashSet<bool>();
            for (int i = 0; i < 6; i++)
            {
                Run("tick");
                shown.Add(Get<MeshRenderer>("Gun/Muzzle").enabled);
                Assert.True(Vector3.Distance(Obj("Gun/Muzzle").transform.localPosition, new Vector3(0, 0, 0.5f)) < 0.09f);
            }
            // Over 6 ticks the muzzle is both shown and hidden, while staying within 0.09 of (0,
            // 0, 0.5).
            Assert.Equal(2, shown.Count);
        }

        [Fact]
        public void DebrisSettlesAndGoesSpinnersTurnAndSpritesLoopOrMirror()
        {
            Effects(3);
            Assert.NotNull(Get<Rigidbody>("Debris"));
            Run("tick 2");
            var debris = Obj("Debris");
            // After 5 frames the debris has lost its Rigidbody, so it stays where it came to rest.
            Assert.Null(debris.GetComponent<Rigidbody>());
            var at = debris.transform.position;
            Assert.True(at.y < 5);
            Run("wait 1");
            Assert.Equal(at, debris.transform.position);
            // The spinner turns at -200 degrees per second; 360 - 200t matches the wrapped angle
            // only while t is under 1.8 s.
            Assert.Equal(360 - 200 * Time.time, Obj("Spinner").transform.eulerAngles.z, 1);
            // Anim loops f0 f1 f2 f0, while AnimMirror steps back through f1 before going forward
            // again.
            Assert.Equal(new[] { "f0", "f1", "f2", "f0", "f1", "f2" }, Frames("EffectsUI/Anim", 30).SkipWhile(f => f != "f0").Take(6));
            Assert.Equal(new[] { "f0", "f1", "f2", "f1", "f0", "f1" }, Frames("EffectsUI/AnimMirror", 30).SkipWhile(f => f != "f0").Take(6));
            // hidden while it steps back, it starts forward again when shown
            var mirror = Obj("EffectsUI/AnimMirror");
            // Ticks until AnimMirror shows f2, for at most 30 frames, so that it is about to step
            // back.
            for (int i = 0; i < 30 && Get<Image>("EffectsUI/AnimMirror").sprite.name != "f2"; i++) Run("tick");
            mirror.SetActive(false);
            mirror.SetActive(true);
            Assert.Equal(new[] { "f0", "f1", "f2", "f1", "f0" }, Frames("EffectsUI/AnimMirror", 25).Take(5));
            Run("wait 3");
            // A destroyed object converts to false.
            Assert.False(debris);
        }

        [Fact]
        public void ImageEffectsSetTheirMaterialAndBlitOrTurnOffWithoutAShader()
        {
            Effects();
            int blits = Graphics.blits;
            Run("tick 2");
            // Two frames give six blits, three per frame from the three effects on Camrea.
            Assert.Equal(blits + 6, Graphics.blits);
            var cam = Obj("Camrea");
            Assert.Equal("ramp", ((Texture)MaterialOf(cam.GetComponent<ColorCorrectionEffect>()).properties["_RampTex"]).name);
            Assert.Equal(0.04f, (float)MaterialOf(cam.GetComponent<EdgeDetectEffect>()).properties["_Treshold"], 5);
            Assert.Equal(0.1f, MaterialOf(cam.GetComponent<GrayscaleEffect>()).properties["_RampOffset"]);
            // Without a shader these effects turn themselves off instead of blitting.
            Assert.False(Get<EdgeDetectEffect>("NoEffects").enabled);
            Assert.False(Get<GrayscaleEffect>("NoEffects").enabled);
        }

        [Fact]
        public void TheScopeCoversTheScreenWithItsSquareAndBlackBars()
        {
            Effects();
            var gui = Run("gui");
            // A 1080 square is centred on the 1920-wide screen at x = (1920 - 1080) / 2 = 420, and
            // the bars fill x from 0 to 420 and from 1500 = 420 + 1080.
            Assert.Contains("Texture (420, 0, 1080, 1080) alpha 1.00: CrossFire", gui);
            Assert.Contains("Texture (0, 0, 420, 1080) alpha 1.00: CrossFireBlack", gui);
            Assert.Contains("Texture (1500, 0, 1920, 1080) alpha 1.00: CrossFireBlack", gui);
        }

        [Fact]
        public void WithoutABackCameraTheFeedStaysEmptyAndADesktopImageIsNotTurned()
        {
            Load("Effects");
            Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
            Obj("EffectsUI/CamFeed").transform.localScale = new Vector3(-1, -1, 1);
            Run("tick");
            // With no back camera the feed gets no texture, and the flipped scale is reset to one
            // even in landscape-left orientation.
            Assert.Null(Get<RawImage>("EffectsUI/CamFeed").texture);
            Assert.Equal(Vector3.one, Obj("EffectsUI/CamFeed").transform.localScale);
        }

        [Fact]
        public void AnalyticsGetStartPauseResumeAndQuitFromTheLobby()
        {
            Umeng.Analytics.Calls.Clear();
            Load("Main");
            Run("tick");
            Run("scene Effects");
            Engine.SendToAll("OnApplicationPause", true);
            Engine.SendToAll("OnApplicationPause", false);
            Engine.SendToAll("OnApplicationQuit");
            // The app starts analytics and turns logging off, then pause, resume and quit reach it
            // in that order.
            Assert.Equal(new[] { "StartWithAppKeyAndChannelId(YOUR_UMENG_APP_KEY, App Store)", "SetLogEnabled(False)", "onPause()", "onResume()", "onKillProcess()" }, Umeng.Analytics.Calls);
        }

        [Fact]
        public void DelayedCallsWaitsTimerMessagesAndChildTools()
        {
            Effects();
            var calls = new List<string>();
            bool ready = false;
            DelayInvoke.InvokeCall(0.5f, () => calls.Add("delay"));
            DelayInvoke.WaitForFunc(() => ready, () => calls.Add("ready"));
            DelayInvoke.ShowTimerMsg(2, () => calls.Add("timer"));
            Run("wait 0.4");
            // The 0.5 s delay has not fired at 0.4 s.
            Assert.Empty(calls);
            Run("wait 0.2");
            ready = true;
            Run("tick 2");
            // By 0.6 s the delay has fired, and WaitForFunc fires within two ticks of its
            // condition turning true.
            Assert.Equal(new[] { "delay", "ready" }, calls);
            Run("wait 1.5");
            Assert.Contains("Label (0, 0, 1920, 1080) size 50 alpha 1.00: 2", Run("gui"));
            Run("wait 1");
            // The timer shows 2 and then 1 in a size-50 label, then calls back once the count is
            // done.
            Assert.Contains("size 50 alpha 1.00: 1", Run("gui"));
            Run("wait 1");
            Assert.Equal("timer", calls.Last());

            var cams = Obj("Cams");
            Assert.Equal("Cam2", cams.GetChild(1).name);
            var first = cams.GetChild(0);
            cams.transform.DestroyChildren();
            // DestroyChildren detaches the children at once, but the old child is destroyed only
            // on the next frame.
            Assert.Equal(0, cams.transform.childCount);
            Run("tick");
            Assert.False(first);
        }

        [Fact]
        public void ActivatorMenuAndTimedObjects()
        {
            Effects();
            var menu = Get<SimpleActivatorMenu>("EffectsUI/CamSwitch");
            Assert.Equal("Cam1", menu.camSwitchButton.text);
            foreach (var active in new[] { "Cam2", "Cam3", "Cam1" })
            {
                // Each click activates the next object (Cam2, Cam3, then back to Cam1) and shows
                // its name on the button, with only that one active.
                Run("click EffectsUI/CamSwitch");
                Assert.Equal(active, menu.camSwitchButton.text);
                Assert.Equal(new[] { active }, menu.objects.Where(o => o.activeSelf).Select(o => o.name));
            }
            Run("wait 1");
            Assert.True(Obj("Timers/On").activeSelf);
            Run("wait 1");
            Assert.False(Obj("Timers/Off").activeSelf);
            Run("wait 1");
            Assert.Equal(2, Obj("Timers").transform.childCount);
            Run("wait 2");
            // Obj throws ArgumentException when no object has the name, so this shows that
            // Destructor is gone.
            Assert.Throws<ArgumentException>(() => Obj("Destructor"));
            // Kept has been moved to the root rather than destroyed with its parent.
            Assert.Null(Obj("Kept").transform.parent);
            Run("wait 25.1");
            Assert.False(Obj("Timers/On").activeSelf);
            // 25.1 s later, On has been turned off and an object named Destructor exists again.
            Assert.True(Obj("Destructor"));
        }

        [Fact]
        public void SmoothFollowKeepsItsDistanceAndABobCyclesUpAndBack()
        {
            Effects(100);
            var follower = Obj("Follower").transform;
            var target = Obj("Orbiter").transform.position;
            var flat = follower.position - target;
            flat.y = 0;
            // Measured on the ground plane, the follower keeps 10 units from the orbiter, 4 to 5
            // units above it.
            Assert.Equal(10f, flat.magnitude, 3);
            Assert.InRange(follower.position.y, 4f, 5f);

            var bob = new LerpControlledBob { BobDuration = 0.25f, BobAmount = 1 };
            var offsets = new List<float>();
            // The bob's coroutine runs on the SmoothFollow component. Within 30 ticks its offset
            // rises to between 0.9 and 1, then returns to 0.
            Obj("Follower").GetComponent<SmoothFollow>().StartCoroutine(bob.DoBobCycle());
            for (int i = 0; i < 30; i++) { offsets.Add(bob.Offset()); Run("tick"); }
            Assert.InRange(offsets.Max(), 0.9f, 1f);
            Assert.Equal(0f, bob.Offset());
        }

        [Fact]
        public void ArTargetsCircleTheViewAttackAndShowTheirMarkInTheMiddle()
        {
            Effects(2);
            var orbiter = Obj("Orbiter").transform;
            var start = orbiter.position;
            Assert.True(Get<ParticleSystem>("Orbiter/Mark").isPlaying);
            Run("wait 4");
            // The orbiter stays on a circle of radius 10 around the origin and has moved more than
            // 5 units, and its mark stops when it is not aimed at.
            Assert.Equal(10f, orbiter.position.magnitude, 3);
            Assert.True(Vector3.Distance(start, orbiter.position) > 5);
            Assert.False(Get<ParticleSystem>("Orbiter/Mark").isPlaying);
            Run("aim Orbiter");
            Run("tick");
            Assert.True(Get<ParticleSystem>("Orbiter/Mark").isPlaying);
            // Aimed at from 10 units, the mark has size 1.5, matching the 1.5 * distance / 10 that
            // the attacker's shoot point follows.
            Assert.Equal(1.5f, Get<ParticleSystem>("Orbiter/Mark").startSize, 3);
            // targets set off to the side of the view head the way they circle too, either way round
            var sides = Enumerable.Range(0, 10).Select(i => new GameObject("Side")).ToArray();
            foreach (var side in sides) { side.transform.position = new Vector3(10, 0, 0); side.AddComponent<BelmeDor.TargetMoveAround>(); }
            Run("tick");
            // After one tick, each target placed at (10, 0, 0) has moved in the direction it
            // faces.
            Assert.All(sides, side => Assert.True(Vector3.Dot(side.transform.forward, side.transform.position - new Vector3(10, 0, 0)) > 0));

            var attacker = Obj("Attacker").transform;
            Assert.InRange(Get<ParticleSystem>("Attacker/ShootPoint").startSize - 1.5f * attacker.position.magnitude / 10, -0.05f, 0.05f);
            Run("key Mouse2");
            Run("key Mouse2");
            // The two presses log the flag as False and then True.
            Assert.Equal(new[] { "Shoot!!!!!False", "Shoot!!!!!True" }, Logs.Where(l => l.StartsWith("Shoot!!!!!F") || l.StartsWith("Shoot!!!!!T")));
        }

        [Fact]
        public void ACirclingTargetTakesFiveHitsAndGoesAtTheSixth()
        {
            Effects();
            var orbiter = Obj("Orbiter");
            var bullet = new GameObject("Bullet") { tag = "Bullet" };
            bullet.AddComponent<SphereCollider>();
            // Each pass puts the bullet on the orbiter for a tick, then moves it away for a tick,
            // so every pass is a fresh hit; the orbiter stays active through five and goes at the
            // sixth.
            for (int i = 0; i < 6; i++)
            {
                Assert.True(orbiter.activeSelf);
                bullet.transform.position = orbiter.transform.position;
                Run("tick");
                bullet.transform.position = Vector3.zero;
                Run("tick");
            }
            Assert.False(orbiter.activeSelf);
        }
    }
}
