/*
 * Sets up the Effects scene, one object per component on show. These are the Camrea camera with
 * three image effects, a second camera whose effects lack a usable shader, mesh colour changers, a
 * light, particles, a spinner, two AR targets, standard utilities and a UI canvas. Objects that
 * depend on each other are wired as they are made: the mark gets the Camrea camera, the follower
 * tracks the orbiter, and the switch button cycles the three Cams children.
 */
using System.Linq;
using BelmeDor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Host.Build;
using Entry = UnityStandardAssets.Utility.TimedObjectActivator.Entry;
using Act = UnityStandardAssets.Utility.TimedObjectActivator.Action;

namespace Host
{
    /// <summary>
    /// The effects and utilities that no game scene holds: the AR view "Camrea" with the image effects,
    /// colour changers, flicker, light dim, muzzle flash, debris, spinner, sprite animations, the sniper
    /// scope, the camera feed, the standard utilities and the AR targets circling and attacking the view.
    /// </summary>
    public static class EffectsScene
    {
        [Scene("Effects")]
        public static void Build()
        {
            // One 256x1 ramp texture is shared by the colour correction and grayscale effects.
            var ramp = new Texture2D(256, 1) { name = "ramp" };
            var cam = Obj("Camrea");
            cam.tag = "MainCamera";
            var view = cam.AddComponent<Camera>();
            cam.Add<ColorCorrectionEffect>(e => { e.shader = new Shader("Hidden/ColorCorrectionEffect", true); e.textureRamp = ramp; });
            cam.Add<EdgeDetectEffect>(e => e.shader = new Shader("Hidden/EdgeDetectEffect", true));
            cam.Add<GrayscaleEffect>(e => { e.shader = new Shader("Hidden/GrayscaleEffect", true); e.textureRamp = ramp; e.rampOffset = 0.1f; });
            // no shader, and a shader the card cannot run: both effects turn themselves off
            var off = Obj("NoEffects");
            off.AddComponent<Camera>();
            off.AddComponent<EdgeDetectEffect>();
            off.Add<GrayscaleEffect>(e => e.shader = new Shader("Hidden/GrayscaleEffect", false));

            // a unit cube with a corner at its origin: its vertices lie 0, 1, 1.4 and 1.7 from it
            var mesh = new Mesh { name = "Cube", vertices = Enumerable.Range(0, 8).Select(i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1)).ToArray() };
            // Both colour changers share this one mesh and are placed 3 units left and right of
            // centre at depth 10.
            Obj("ColorCube", null, new Vector3(-3, 0, 10)).Add<MeshFilter>(f => f.sharedMesh = mesh).gameObject.AddComponent<ColorChanger>();
            Obj("ColorVertex", null, new Vector3(3, 0, 10)).Add<MeshFilter>(f => f.sharedMesh = mesh).gameObject.AddComponent<ColorChangerVertex>();
            var flicker = Obj("Flicker", null, new Vector3(0, -3, 10));
            flicker.AddComponent<MeshRenderer>();
            flicker.AddComponent<flikering>();
            var dim = Obj("LightDim", null, new Vector3(0, 3, 5));
            dim.AddComponent<Light>();
            dim.AddComponent<light_dim>();
            // Muzzle is a child of Gun, so it moves with the Gun object placed at (1, -1, 2).
            var muzzle = Obj("Muzzle", Obj("Gun", null, new Vector3(1, -1, 2)));
            muzzle.AddComponent<MeshRenderer>();
            muzzle.AddComponent<MuzzleFireEffect>();
            var debris = Obj("Debris", null, new Vector3(0, 5, 10));
            debris.AddComponent<Rigidbody>();
            debris.AddComponent<BoxCollider>();
            debris.AddComponent<Cube>();
            Obj("Spinner", null, new Vector3(0, -1.5f, 5)).AddComponent<selfRotation>();

            // AR targets: one circles the view (its mark plays while it is in the middle), one attacks and roams
            var orbiter = Obj("Orbiter", null, new Vector3(0, 0, 10));
            orbiter.Collider<BoxCollider>(Vector3.one, true);
            orbiter.AddComponent<TargetMoveAround>();
            var mark = Obj("Mark", orbiter);
            mark.AddComponent<ParticleSystem>();
            mark.Add<ShootMark>(m => m.Cam = view);
            var attacker = Obj("Attacker", null, new Vector3(0, 5, 30));
            attacker.Collider<BoxCollider>(Vector3.one, true);
            attacker.AddComponent<TargetMoveForward>();
            Obj("ShootPoint", attacker).AddComponent<ParticleSystem>();

            // standard utilities
            Obj("Follower").AddComponent<SmoothFollow>().Set("target", orbiter.transform).Set("rotationDamping", 3f).Set("heightDamping", 2f);
            var cams = Obj("Cams");
            var views = new[] { Obj("Cam1", cams), Obj("Cam2", cams), Obj("Cam3", cams) };
            // Only Cam1 stays active at start; the switch menu below holds all three.
            views[1].SetActive(false);
            views[2].SetActive(false);
            var timers = Obj("Timers");
            var on = Obj("On", timers);
            // On starts inactive so its Activate entry after 1 second has something to change. Off
            // is deactivated at 2, Gone destroyed at 3, and the last entry, with no target,
            // reloads the level after 30.
            on.SetActive(false);
            timers.Add<TimedObjectActivator>(t => t.entries.entries = new[]
            {
                new Entry { target = on, action = Act.Activate, delay = 1 },
                new Entry { target = Obj("Off", timers), action = Act.Deactivate, delay = 2 },
                new Entry { target = Obj("Gone", timers), action = Act.Destroy, delay = 3 },
                new Entry { action = Act.ReloadLevel, delay = 30 },
            });
            var destructor = Obj("Destructor");
            Obj("Kept", destructor);
            // Kept is Destructor's only child, so with m_DetachChildren true it is detached before
            // Destructor is destroyed after 5 seconds.
            destructor.AddComponent<TimedObjectDestructor>().Set("m_TimeOut", 5f).Set("m_DetachChildren", true);

            // overlays
            Obj("Scope").Add<SnaiperRifle_AimControl>(s => { s.CrossFire = new Texture2D(512, 512) { name = "CrossFire" }; s.CrossFireBlack = new Texture2D(4, 4) { name = "CrossFireBlack" }; });
            var ui = Ui("EffectsUI", null);
            ui.AddComponent<Canvas>();
            Img("Anim", ui).gameObject.Add<TAnimation>(a => { a.KeyframRate = 20; a.Path = "Effects/Frames"; });
            // Both animations read frames from Effects/Frames at rate 20; only the second has
            // MirrorLoop set.
            Img("AnimMirror", ui).gameObject.Add<TAnimation>(a => { a.KeyframRate = 20; a.Path = "Effects/Frames"; a.MirrorLoop = true; });
            Ui("CamFeed", ui).AddComponent<RawImage>().gameObject.AddComponent<ShowCamTexture>();
            var camSwitch = Btn("CamSwitch", ui);
            // The button carries both the GUIText the menu uses and the menu itself, which holds
            // the three Cams children; its click calls NextCamera on that menu.
            var menu = camSwitch.gameObject.Add<SimpleActivatorMenu>(m => { m.camSwitchButton = camSwitch.gameObject.AddComponent<GUIText>(); m.objects = views; });
            camSwitch.onClick.AddPersistentListener(menu, "NextCamera");
        }
    }
}
